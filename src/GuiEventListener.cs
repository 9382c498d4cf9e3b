using UnityEngine;

public class GuiEventListener : MonoBehaviour
{
    // The persistent object carrying AdManager and the notification scripts.
    public GameObject ScriptGameObjectGameCenter;
}
