/*
 * Draws a demo GUI for the Chartboost agent. One button initialises it with an app id and
 * signature, and the others check for a cached interstitial, show interstitials or show the
 * more-games view. The cache check result goes into the label.
 */
using UnityEngine;
using System;

public class chartboostdemoscript : MonoBehaviour {
	private const string APPID				= "YOUR_CHARTBOOST_APP_ID"; //add your id appid
	private const string APPSIGN			= "YOUR_CHARTBOOST_APP_SIGNATURE"; //app sign
		
	protected string		m_msg			= string.Empty;
		
	// Use this for initialization
	private void Start() {
		Application.targetFrameRate = 60;
		CBAgent.createInstanceIfNeed();
	}
		
	private void OnGUI() {
		GUILayout.BeginArea (new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(m_msg);
		if(GUILayout.Button("init Banner", GUILayout.Height(30))) {
			CBAgent.Instance.initChartboost(APPID, APPSIGN);
		}
		if(GUILayout.Button("has cached interstitials", GUILayout.Height(30))) {
			// isInterstitialCached returns false without asking the plugin off Android, so the
			// label then reads False.
			m_msg = String.Format("is Cached: {0}", CBAgent.Instance.isInterstitialCached());
		}
			
		if(GUILayout.Button("show interstitials", GUILayout.Height(30))) {
			CBAgent.Instance.showInterstitials();
		}
			
		if(GUILayout.Button("show moregames", GUILayout.Height(30))) {
			CBAgent.Instance.showMoreGames();
		}
		
		if(GUILayout.Button("Quit", GUILayout.Height(30))) {
			Application.Quit();
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}		
}
