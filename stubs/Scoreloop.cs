// Stand-in for the Scoreloop plugin's leaderboard screen (the scene leaderboardList): its service can't be had here, and nothing submits a score.
using UnityEngine;

public class ScoreloopLeaderboard : MonoBehaviour
{
	void OnGUI()
	{
		GUI.Label(new Rect((Screen.width/10)*3.5f, (Screen.height/10)*2f, Screen.width*0.31f, Screen.height*0.1f), "Scoreloop leaderboard");
		GUI.Label(new Rect((Screen.width/10)*3.5f, (Screen.height/10)*4f, Screen.width*0.31f, Screen.height*0.1f), "No scores");
		if (GUI.Button(new Rect((Screen.width/10)*5.8f, (Screen.height/10)*8.2f, Screen.width*0.31f, Screen.height*0.1f), "Back"))
		{
			Application.LoadLevel("Scena_menu");
		}
	}
}
