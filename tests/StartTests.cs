/*
 * Checks where the built game starts: a player without the tutorial flag goes straight to
 * LevelLoader in tutorial mode, while a returning player's saved gems and best score show on Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void NewPlayerIsSentToTheTutorialGame()
	{
		Start(tutorialPlayed: false);
		Assert.Equal("LevelLoader", SceneManager.GetActiveScene().name);
		Assert.True(GameData.SingleInstance.TutorialMode);
	}

	[Fact]
	public void ReturningPlayerStaysHomeAndPlayLoadsLevelLoader()
	{
		Save(p => { p.TutorialPlayed = true; p.Gems = 42; p.UserHighScore = 1234; });
		Start();
		string screen = Run("screen");
		Assert.Contains("Scene: Home", screen);
		Assert.Contains("txtGems: 42", screen);
		Assert.Contains("txtHighScore: Best Score: 1234", screen);
		Run("Home BtnPlay_Clicked");
		Assert.Equal("LevelLoader", SceneManager.GetActiveScene().name);
		Run("quit");
		Assert.True(EngineHost.QuitRequested);
	}
}
