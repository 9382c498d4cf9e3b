/// <summary>
/// Global game-state flags, kept in one static shared instance.
/// </summary>
public class GameLogic
{
    public static GameLogic SingleInstance = new GameLogic();

    public bool isRevival;
    public bool? levelOver;
}
