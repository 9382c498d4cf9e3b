using UnityEngine;

// The in-game controller (only in the game scene).
public class Main : MonoBehaviour
{
    public GameObject FingerGesturesScript;
    public bool GameIdle;
}
