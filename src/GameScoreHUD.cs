/*
 * Shows the current run's score; UpdateScore reads it, and Commit applies the new text to the
 * mesh.
 */
using UnityEngine;

public class GameScoreHUD : MonoBehaviour 
{
	public tk2dTextMesh m_scoreText;

	// Use this for initialization
	void Start () 
	{
		UpdateScore();
	}
	
	public void UpdateScore()
	{
		m_scoreText.text = GameDataManager.DataCurrentGame.GameScoreCurrentGame.ToString();
		
		m_scoreText.Commit();
	}
}
