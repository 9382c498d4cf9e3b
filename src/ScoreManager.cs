/// <summary>
/// Returns the saved high score of the active theme: the winter score for "winter", otherwise the
/// general one.
/// </summary>
public class ScoreManager
{
    public static ScoreManager SingleInstance = new ScoreManager();

    public int GetHighScoreOfTheme()
    {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        return pref.CurrentActiveTheme == "winter" ? pref.UserHighScore_Winter : pref.UserHighScore;
    }
}
