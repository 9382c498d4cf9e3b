/*
 * Keeps the player's preferences and the game in progress as XML files in Unity's persistent data
 * folder, using XmlSerializer for both. A missing preferences file gives a fresh UserPref with its
 * defaults, and a missing game file gives null.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// Reads and writes the save files under Application.persistentDataPath; failures throw.
public class IOManager
{
    public static IOManager SingleInstance = new IOManager();

    const string UserPrefFile = "UserPref.xml";
    const string GameInProgressFile = "GameInProgress.xml";

    string PathOf(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    public void SaveUserPref(UserPref pref)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(UserPref)).Serialize(writer, pref);
        // The folder is created first so that the write does not fail on a missing directory.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(UserPrefFile), writer.ToString());
    }

    public UserPref LoadUserPref()
    {
        string path = PathOf(UserPrefFile);
        if (!File.Exists(path)) return new UserPref();
        return (UserPref)new XmlSerializer(typeof(UserPref)).Deserialize(new StringReader(File.ReadAllText(path)));
    }

    public SavedGame LoadGameInProgress()
    {
        string path = PathOf(GameInProgressFile);
        if (!File.Exists(path)) return null;
        return (SavedGame)new XmlSerializer(typeof(SavedGame)).Deserialize(new StringReader(File.ReadAllText(path)));
    }

    public void ResetGameInProgress()
    {
        // File.Delete does nothing when the file is absent, so a second reset is harmless.
        File.Delete(PathOf(GameInProgressFile));
    }
}
