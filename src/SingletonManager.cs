/*
 * Gives scripts one static entry point to scene components. Awake stores the instance that woke
 * last, and each property searches the loaded scenes again on every read.
 */
using UnityEngine;

// On the persistent object; each member is the current scene's component of that type, or null.
public class SingletonManager : MonoBehaviour
{
    public static SingletonManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// FindObjectOfType scans the scene on each call, so a caller that reads a property often
    /// should keep the result. With several objects of one type, which one comes back is not fixed.
    /// </summary>
    public SoundTrigger SoundTrigger { get { return FindObjectOfType<SoundTrigger>(); } }
    public BackButtonAction BackButtonAction { get { return FindObjectOfType<BackButtonAction>(); } }
    public GuiEventListener GuiEventListener { get { return FindObjectOfType<GuiEventListener>(); } }
    public ThemeOrganizerHome ThemeOrganizerHome { get { return FindObjectOfType<ThemeOrganizerHome>(); } }
    public SkinManager SkinManager { get { return FindObjectOfType<SkinManager>(); } }
    public Main Main { get { return FindObjectOfType<Main>(); } }
    public CanvasManager CanvasManager { get { return FindObjectOfType<CanvasManager>(); } }
    public IphoneXFixer IphoneXFixer { get { return FindObjectOfType<IphoneXFixer>(); } }
}
