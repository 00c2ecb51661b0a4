/*
 * Fills a results panel from the best stats held on Soccer_MainController.instance each time the
 * panel is enabled, and sType picks one of three layouts. The multiplayer layout writes both
 * players' name, score, powerups, accuracy and time and crowns the higher scorer. The
 * single-player layout shows one player's stats in the player 1 labels. The World Cup layout sets
 * only the name.
 */
using UnityEngine;

public class MultiplayerHighScorePanel : MonoBehaviour
{
	public enum ScreenType
	{
        WorldCupWin=0, Multiplayer, SinglePlayer
	};
	public ScreenType sType = ScreenType.Multiplayer;

	public UILabel player1Name; // Multiplayer Screen Only
	public UILabel player1Score;
	public UILabel player1Powerups;
	public UILabel player1Accuracy;
	public UILabel player1Time;
	public UISprite player1Crown;
	
	public UILabel player2Name;
	public UILabel player2Score;
	public UILabel player2Powerups;
	public UILabel player2Accuracy;
	public UILabel player2Time;
	public UISprite player2Crown;
	
	/// <summary>
	/// Runs on every enable, so reopening the panel re-reads the stats instead of keeping values
	/// shown earlier.
	/// </summary>
	void OnEnable()
	{
		if (sType == ScreenType.Multiplayer)
			SyncMutiplayerStats();
		if (sType == ScreenType.SinglePlayer)
			SyncSinglePlayerStats();
        if (sType == ScreenType.WorldCupWin)
			SyncWorldCupStats();
	}
	
	void SyncMutiplayerStats()
	{
		player1Name.text = Soccer_MainController.instance.player1Name;
		// F0 prints the value with no decimal places.
		player1Score.text = Soccer_MainController.instance.player1BestScore.ToString("F0");
		player1Powerups.text = Soccer_MainController.instance.player1BestPowerups.ToString("F0");
		player1Accuracy.text = Soccer_MainController.instance.player1BestAccuracy.ToString("F0")+"%";
		// Time is split into minutes and seconds, each padded to two digits: 125 gives
		// Floor(125/60)=2 and 125%60=5, shown as 02:05.
		player1Time.text = Mathf.Floor(Soccer_MainController.instance.player1BestTime/60).ToString("00")
			+":"+(Soccer_MainController.instance.player1BestTime%60).ToString("00");
		
		player2Name.text = Soccer_MainController.instance.player2Name;
		player2Score.text = Soccer_MainController.instance.player2BestScore.ToString("F0");
		player2Powerups.text = Soccer_MainController.instance.player2BestPowerups.ToString("F0");
		player2Accuracy.text = Soccer_MainController.instance.player2BestAccuracy.ToString("F0")+"%";
		player2Time.text = Mathf.Floor(Soccer_MainController.instance.player2BestTime/60).ToString("00")
			+":"+(Soccer_MainController.instance.player2BestTime%60).ToString("00");
		
		// Both crowns are cleared first so a crown lit on an earlier showing does not stay on; a
		// tie lights both.
		player1Crown.enabled=false;
		player2Crown.enabled=false;
		if (Soccer_MainController.instance.player1BestScore > Soccer_MainController.instance.player2BestScore)
			player1Crown.enabled=true;
		else if (Soccer_MainController.instance.player1BestScore < Soccer_MainController.instance.player2BestScore)
			player2Crown.enabled=true;
		else
		{
			player1Crown.enabled=true;
			player2Crown.enabled=true;
		}
	}
	
	void SyncSinglePlayerStats()
	{
		// When player 1 still has the name "Player 1", player 2's stats are shown instead, still
		// in the player 1 labels.
		if (Soccer_MainController.instance.player1Name!="Player 1")
		{
			player1Name.text = "Great job, "+Soccer_MainController.instance.player1Name+"!";
			player1Score.text = Soccer_MainController.instance.player1BestScore.ToString("F0");
			player1Powerups.text = Soccer_MainController.instance.player1BestPowerups.ToString("F0");
			player1Accuracy.text = Soccer_MainController.instance.player1BestAccuracy.ToString("F0")+"%";
			player1Time.text = Mathf.Floor(Soccer_MainController.instance.player1BestTime/60).ToString("00")
				+":"+(Soccer_MainController.instance.player1BestTime%60).ToString("00");
		}
		else
		{
			player1Name.text = "Great job, "+Soccer_MainController.instance.player2Name+"!";
			player1Score.text = Soccer_MainController.instance.player2BestScore.ToString("F0");
			player1Powerups.text = Soccer_MainController.instance.player2BestPowerups.ToString("F0");
			player1Accuracy.text = Soccer_MainController.instance.player2BestAccuracy.ToString("F0")+"%";
			player1Time.text = Mathf.Floor(Soccer_MainController.instance.player2BestTime/60).ToString("00")
				+":"+(Soccer_MainController.instance.player2BestTime%60).ToString("00");
		}
	}
	
	void SyncWorldCupStats()
	{
		// Only the name label is written in this layout.
		player1Name.text = Soccer_MainController.instance.player1Name;
	}
}
