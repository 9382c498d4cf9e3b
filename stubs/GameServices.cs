// Stand-in for the game-services plug-in's singleton and manager: the sign-in is not connected.
namespace SA.Common.Pattern
{
	public class Singleton<T> where T : new()
	{
		public static T Instance { get; } = new T();
	}
}

public class UM_GameServiceManager
{
	public bool IsConnected;
}
