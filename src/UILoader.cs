using UnityEngine;

public class UILoader : MonoBehaviour
{
    public static UILoader Instance;

    void Awake()
    {
        Instance = this;
    }

    // Puts a copy of the prefab at that Resources path on top of the scene's UI; null when there is none.
    public GameObject PushDialog(string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null) return null;
        return Instantiate(prefab);
    }
}
