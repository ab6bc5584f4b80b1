/*
 * Controls a coin and gem panel. Start snaps it to local y 0 and routes clicks on the gem and coin
 * objects to their shop openers. TweenIn slides the panel to local y -2.7 over 0.3 s, and TweenOut
 * returns it to 0 after a delay.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlayerGameInfoUI : Singleton<PlayerGameInfoUI> {
	public Transform m_coinUI;
	public Transform m_gemUI;
	public GameObject m_main;
	public GameObject m_mainBG;
	private float m_moveToY = -2.7f;
	
	public PlayerLevelToolkit m_playerLevelToolkit;
	// Use this for initialization
	void Start () {
		m_mainBG.SetActive(true);
		MoveOut();
		InitGemGoldClickListener();
	}
	
	private void InitGemGoldClickListener(){
		tk2dUIItem uiItem = null;
		uiItem = m_gemUI.GetComponent<tk2dUIItem>();
		uiItem.OnClick += GemToolkit.ToShop;
		uiItem = m_coinUI.GetComponent<tk2dUIItem>();
		uiItem.OnClick += GoldBankToolkit.ToShop;
	}
	
	/// <summary>
	/// Enables or disables both colliders together, which turns clicks on both icons on or off.
	/// </summary>
	public void SetEnabledClick(bool v){
		m_gemUI.GetComponent<Collider>().enabled = v;
		m_coinUI.GetComponent<Collider>().enabled = v;
	}
	
	public void TweenIn(){
	   HOTween.To( m_main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f , m_moveToY ,0f)));
	}
	
	public void TweenOut(float delay = 1f){
	   HOTween.To( m_main.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Delay(delay));
	}
	
	public void MoveOut(){
		m_main.transform.SetLocalY(0f);
	}
	
	public PlayerLevelToolkit GetPlayerLevelToolkit(){
		return m_playerLevelToolkit;
	}
}
