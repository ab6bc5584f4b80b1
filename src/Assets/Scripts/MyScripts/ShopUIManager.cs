/*
 * Runs the shop scene's tab bar. m_buttons, m_scrollListObjs and m_scrollListItems are parallel
 * arrays indexed by page; Start treats 0 as weapon, 1 as utility and 2 as premium. Start makes
 * sure store products are requested, hooks each button's click, and shows the page chosen in
 * GameSystem.ShopSelectionPaging without animation. Later clicks use HOTween to slide the old page
 * out and the new page in, and m_prevClick tracks which page is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class ShopUIManager : MonoSingleton<ShopUIManager> {
	public List<tk2dUIItem> m_buttons;
	public GameObject[] m_scrollListObjs;
	public ShopListScrollItemBase[] m_scrollListItems;
	public ShopListScrollItemPremiumTab m_premiumTab;

	/// <summary>
	/// -1 means no page has been shown yet.
	/// </summary>
	protected int m_prevClick;
	protected bool m_fromBoost = false;

	public void Home() {
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);

		// m_fromBoost is set when the shop opened on a coin or gem page; in that case Home goes
		// back toward the boost menu instead of the map.
		if(m_fromBoost || GameSystem.Instance.PreviousScene == GlobalDefination.GameScene.BOOST_MENU) {
			GameSystem.Instance.MenuState = MainMenuState.MAP_TO_BOOST;
		} else {
			GameSystem.Instance.MenuState = MainMenuState.MAP;
		}

		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.MAIN_MENU, true);
		GameSystem.ShopSelectionPaging = GlobalDefination.ShopSelectionPage.NONE;
	}
	
	private void GoToCoin() {
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_GOTO_SHOP_PREMIUM);

		// Goes through the real click handler so the slide animation plays, then scrolls the
		// premium list to the coin section (0); GoToGem uses 1.
		SimulateClickOnIndex(2, true);
		m_scrollListItems[2].SetScrollPosition(0);
	}

	private void GoToGem() {
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_GOTO_SHOP_PREMIUM);

		SimulateClickOnIndex(2, true);
		m_scrollListItems[2].SetScrollPosition(1);
	}

	private void Start () {
		MonoSingleton<ShopSystem>.Instance.checkShopIAPStatus();
		
		foreach (tk2dUIItem button in m_buttons) {
			button.OnClickUIItem += HandleOnClickUIItem;
		}
		
		m_prevClick = -1;
		m_fromBoost = false;
		
		switch(GameSystem.ShopSelectionPaging) {
		case GlobalDefination.ShopSelectionPage.COIN:
			m_fromBoost = true;
			SimulateClickOnIndex(2, false);
			break;
		case GlobalDefination.ShopSelectionPage.GEM:
			m_fromBoost = true;
			SimulateClickOnIndex(2, false);
			m_scrollListItems[2].SetScrollPosition(1);
			break;
		case GlobalDefination.ShopSelectionPage.UTILITY:
			SimulateClickOnIndex(1, false);
			break;
		case GlobalDefination.ShopSelectionPage.WEAPON:
		default:
			SimulateClickOnIndex(0, false);
			break;
		}

		MonoSingleton<AudioManager>.Instance.ChangeBGM(Music.MUSIC_1);
	}
	
	// HELPERS
	// ~Lamp
	private void SetButtonState(bool lightOn, GameObject obj) {
		if(lightOn) {
			obj.GetComponent<tk2dToggleUI>().ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
			obj.transform.FindChild("btn").FindChild("lamp").FindChild("img").gameObject.GetComponent<tk2dSprite>().SetSprite("ui_lamp_02_on");
		} else {
			obj.GetComponent<tk2dToggleUI>().ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
			obj.transform.FindChild("btn").FindChild("lamp").FindChild("img").gameObject.GetComponent<tk2dSprite>().SetSprite("ui_lamp_02_off");
		}
	}

	// ~Navigation
	public void SimulateClickOnIndex(int _index, bool _animation) {
		if(_animation) {
			m_buttons[_index].SimulateClick();
		} else {
			if(m_prevClick != -1) {
				SetButtonState(false, m_buttons[m_prevClick].gameObject);
				m_scrollListItems[m_prevClick].transform.SetLocalX(-50);
			}
		
			SetButtonState(true, m_buttons[_index].gameObject);
			m_scrollListObjs[_index].transform.SetLocalX(-10);
			m_scrollListItems[_index].OnShow();
			
			m_prevClick = _index;
		}
	}
	
	public void updatePriceOfPremiumTab() {
		m_premiumTab.updatePrice();
	}

	private void HandleOnClickUIItem (tk2dUIItem obj) {
		int index = m_buttons.IndexOf(obj);

		// Clicking the page already shown does nothing, and no sound plays.
		if(m_prevClick == index) {
			return;
		}

		if(m_prevClick == -1) {
			SetButtonState(true, obj.gameObject);
			
			MovePageIn(m_scrollListObjs[index], true, 0.5f);
			m_scrollListItems[index].OnShow();
		} else {
			SetButtonState(false, m_buttons[m_prevClick].gameObject);
			
			// Moving to a higher index sends the old page left and brings the new one from the
			// right. For example, going from 0 to 2 moves page 0 to x -50, while page 2 starts at
			// x 50 and tweens to -10.
			MovePageOut(m_scrollListObjs[m_prevClick], index > m_prevClick, 0.5f);
			
			SetButtonState(true, m_buttons[index].gameObject);
			MovePageIn(m_scrollListObjs[index], index < m_prevClick, 0.5f);
			m_scrollListItems[index].OnShow();
		}
		
		m_prevClick = index;
		
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
	}

	/// <summary>
	/// The page is placed off to one side at x -50 or 50 first, then tweened to the shown position
	/// -10; y and z keep their values.
	/// </summary>
	private void MovePageIn(GameObject _page, bool _fromLeft, float _duration) {
		Vector3 _vect3 = _page.transform.localPosition;
		
		if(_fromLeft) {
			_page.transform.SetLocalX(-50);
		} else {
			_page.transform.SetLocalX(50);
		}
		
		_vect3.x = -10;
		HOTween.To(_page.transform, _duration, "localPosition", _vect3);
	}

	private void MovePageOut(GameObject _page, bool _toLeft, float _duration) {
		Vector3 _vect3 = _page.transform.localPosition;
		
		if(_toLeft) {
			_vect3.x = -50;
		} else {
			_vect3.x = 50;
		}
		
		HOTween.To(_page.transform, _duration, "localPosition", _vect3);
	}
}
