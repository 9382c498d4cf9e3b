using UnityEngine;

// The in-game canvas; the revival message shows for 2 s.
public class CanvasManager : MonoBehaviour
{
    public GameObject revivalMessage;

    public void ShowRevivalMessage()
    {
        revivalMessage.SetActive(true);
        DelayExecute.ExecuteAfter(() => revivalMessage.SetActive(false), 2f);
    }
}
