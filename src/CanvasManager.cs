using UnityEngine;

// The in-game canvas.
public class CanvasManager : MonoBehaviour
{
    public GameObject revivalMessage;

    public void ShowRevivalMessage()
    {
        revivalMessage.SetActive(true);
    }
}
