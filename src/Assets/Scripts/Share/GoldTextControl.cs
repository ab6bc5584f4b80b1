/*
 * Counts a gold readout from zero toward the amount given to SetGold, writing one character per
 * text mesh, with index 0 as the ones place.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldTextControl : MonoBehaviour {
	public List<tk2dTextMesh> m_digit;
	private float m_goldCounter;
	private float m_gold;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		m_goldCounter = iTween.FloatUpdate(m_goldCounter, m_gold, 5f);
		SetString( ((int)Mathf.Ceil(m_goldCounter)).ToString()	);
	}
	
	private void SetString(string text){
		for(int i = 0 ; i < m_digit.Count ; i++){
			// Mesh i takes the i-th character from the right, and meshes past the string's length
			// are blanked. "305" on four meshes gives 5, 0, 3 and empty.
			m_digit[i].text = i < text.Length ? text.Substring(text.Length-i-1,1) : "";
			m_digit[i].Commit();
		}
	}
	
	public void SetGold(int gold){
		m_gold = gold;
		// Resets the counter so every new amount counts up from zero.
		m_goldCounter = 0;
	}
}
