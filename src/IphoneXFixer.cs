using UnityEngine;

public class IphoneXFixer : MonoBehaviour
{
    // A tall (notched) screen.
    public bool IsIphoneX()
    {
        return Screen.height / (float)Screen.width >= 2.1f;
    }
}
