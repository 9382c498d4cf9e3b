using UnityEngine;

/// <summary>
/// Stands in for the game board, which is not among the scripts: a game runs from the moment the scene loads, and
/// LevelOver(score) is the level-over moment that opens the revival offer.
/// </summary>
public class GameBoard : MonoBehaviour
{
	void Awake()
	{
		GameData.SingleInstance.RevivalsUsedInThisGame = 0;
		GameData.SingleInstance.GameCanRun = true;
		GUIManager.SingleInstance.WriteBoostersGemsToGUI();
	}

	public void LevelOver(int score)
	{
		GameData.SingleInstance.GameCanRun = false;
		GameData.SingleInstance.CurrentScore = score;
		GUIManager.SingleInstance.ShowRevivalPopup();
	}
}
