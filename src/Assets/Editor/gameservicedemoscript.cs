/*
 * Draws a demo GUI for the game-service agent covering sign-in, leaderboards, achievements and one
 * cloud save slot. OnEnable and OnDisable add and remove this object's handlers on the agent's
 * callback events. Each handler writes a status line into m_message, which OnGUI shows above the
 * buttons. Each action button clears m_message first, so the label shows only the result of the
 * latest action once its callback arrives.
 */
using UnityEngine;
using System;

public class gameservicedemoscript : MonoBehaviour {
	private const string LEADERBOARD_ID		= "YOUR_LEADERBOARD_ID";
	private const string ACHIVEMENT01_ID	= "YOUR_ACHIEVEMENT01_ID";
	private const string ACHIVEMENT02_ID	= "YOUR_ACHIEVEMENT02_ID";
	
	protected string 		m_score;
	protected string		m_saveData;
	protected string		m_message;
	
	private void Start() {
		m_message			= string.Empty;
		GameAgent.createInstanceIfNeed();
		GameAgent.Instance.setupClient(true, true, true, 1);			
		// Random.Range with int arguments excludes the upper bound, so each field starts as text
		// for a value from 0 to 9998.
		m_score				= UnityEngine.Random.Range(0, 9999).ToString();
		m_saveData			= UnityEngine.Random.Range(0, 9999).ToString();
	}
		
	private void OnGUI() {
		GUILayout.BeginArea (new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();
		if(!string.IsNullOrEmpty(m_message)) {
			GUILayout.Label(m_message);
		}
		if(GUILayout.Button("signIn", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.connect();
		}
			
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("showDefaultLeaderboard", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.showDefaultLeaderBoardUI();
		}
		if(GUILayout.Button("showTest01Leaderboard", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.showLeaderBoardUI(LEADERBOARD_ID);
		}
		GUILayout.EndHorizontal();
			
		if(GUILayout.Button("showAchievementBoard", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.showAchievementUI();
		}
			
		GUILayout.BeginHorizontal();		
		// Capped at 9 characters, so any all-digit entry fits in a long; non-numeric text fails
		// TryParse and nothing is submitted.
		m_score	= GUILayout.TextField(m_score, 9, GUILayout.Height(40));
		if(GUILayout.Button("Submit Score", GUILayout.Height(40))) {
			m_message	= string.Empty;
			long score;
			if(long.TryParse(m_score, out score)) {
				GameAgent.Instance.submitScore(LEADERBOARD_ID, score);
			}
		}
		GUILayout.EndHorizontal();
			
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("unlock Achievement1", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.submitAchievement(ACHIVEMENT01_ID);
		}
		if(GUILayout.Button("increment Achivement2", GUILayout.Height(40))) {
			m_message	= string.Empty;
			// Passes an increment of 5 on each click.
			GameAgent.Instance.submitIncrementAchievement(ACHIVEMENT02_ID, 5);
		}
		GUILayout.EndHorizontal();
		if(GUILayout.Button("reset Achivement", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.resetAchievement();
		}

		GUILayout.BeginHorizontal();
		m_saveData	= GUILayout.TextField(m_saveData, 9, GUILayout.Height(40));
		if(GUILayout.Button("Set Slot1 Data", GUILayout.Height(40))) {
			m_message	= string.Empty;
			// Slot index 0 is what the labels call Slot1; saving and loading must use the same
			// index.
			GameAgent.Instance.saveCloudData(0, m_saveData);
		}
		GUILayout.EndHorizontal();

		if(GUILayout.Button("Get Slot1 Data", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.loadCloudData(0);
		}

		if(GUILayout.Button("Sign Out", GUILayout.Height(40))) {
			m_message	= string.Empty;
			GameAgent.Instance.logout();
		}
			
		if(GUILayout.Button("Quit", GUILayout.Height(30))) {
			Application.Quit();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	
	/// <summary>
	/// Paired with the matching removals in OnDisable, so the agent's events stop calling this
	/// object once it is disabled.
	/// </summary>
	private void OnEnable () {
		GameAgent.Instance.m_loginCallback 			+= LoginProgress;
		GameAgent.Instance.m_scoreCallback			+= onScoreSubmissionCallback;
		GameAgent.Instance.m_achievementCallback	+= onAchievementSubmissionCallback;
		GameAgent.Instance.m_onCloudReturn			+= onCloudDataReturn;
	}
	
	private void OnDisable () {
		GameAgent.Instance.m_loginCallback 			-= LoginProgress;
		GameAgent.Instance.m_scoreCallback			-= onScoreSubmissionCallback;
		GameAgent.Instance.m_achievementCallback	-= onAchievementSubmissionCallback;
		GameAgent.Instance.m_onCloudReturn			-= onCloudDataReturn;
	}

	private void LoginProgress(bool _done) {
		m_message	= "Login : " + _done;
		Debug.Log(m_message);
	}

	private void onScoreSubmissionCallback(bool _result, string _id, long _score) {
		m_message	= "Submmiting Score: " + _score + " to Leaderboard Id: " + _id + " is " + _result;
		Debug.Log(m_message);
	}

	private void onAchievementSubmissionCallback(bool _result, string _id) {
		m_message 	=  "Submitting Achievement to Id: " + _id + " is " + _result;
		Debug.Log(m_message);
	}
		
	/// <summary>
	/// The data is appended only when _result is true.
	/// </summary>
	private void onCloudDataReturn(bool _result, int _slotId, string _data) {
		m_message	= "Get Data from Cloud for Id: " + _slotId + ", status : " + _result;
		if(_result) {
			m_message	+= ", data: " + _data;
		}
		Debug.Log(m_message);
	}
}
