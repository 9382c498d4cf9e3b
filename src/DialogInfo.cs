/*
 * A dialog whose SetText writes the message into its txtMessage label.
 */
using UnityEngine.UI;

public class DialogInfo : Dialog
{
    public Text txtMessage;

    public void SetText(string text)
    {
        txtMessage.text = text;
    }
}
