using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The popup, unlock and mission systems with the objects a menu or zone scene holds, built by hand.
public class PopupTests : GameTest
{
	private GameObject m_uiCamera;

	public PopupTests()
	{
		NewMainCamera();
		m_uiCamera = new GameObject("UI Camera");
		m_uiCamera.tag = LayerManager.tk2dUICameraTag;
	}

	private static UnlockIAP UnlockIAPPrefab()
	{
		UnlockIAP _pop = PopupPrefab<UnlockIAP>(null);
		_pop.m_text = Child(_pop.m_popMain, "text").AddComponent<tk2dTextMesh>();
		return _pop;
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsOpensTheNotEnoughPopup()
	{
		PopupSystem _popupSystem = new GameObject("PopupSystem").AddComponent<PopupSystem>();
		_popupSystem.m_popupBuyCoin = PopupPrefab<PopUpNoEnough>(null);
		_popupSystem.m_popupBuyCoin.m_consumableButtons = new List<tk2dUIItem>();
		GameDataManager.initGoldBank(100);

		Assert.False(GameSystem.BuyItemWithGameCoin(500));
		PlayerLoop.Run(1f);

		Assert.Equal(100, GameDataManager.GoldEarnBank);
		Assert.True(PopupSystem.Instance.HasAnyPopAppear());
		Assert.Equal(1, m_uiCamera.transform.childCount);
		GameObject _shown = m_uiCamera.transform.GetChild(0).gameObject;
		Assert.NotNull(_shown.GetComponent<PopUpNoEnough>());
		Assert.True(_shown.activeSelf);
	}

	[Fact]
	public void QueuedPopupsAppearOneAfterTheOther()
	{
		new GameObject("PopupSystem").AddComponent<PopupSystem>();
		UnlockSystem _unlockSystem = new GameObject("UnlockSystem").AddComponent<UnlockSystem>();
		_unlockSystem.m_unlockIAPMoney = UnlockIAPPrefab();
		bool _finished = false;
		_unlockSystem.m_popUpFinishRunEvent += () => _finished = true;

		UnlockIAP _first = _unlockSystem.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
		_first.setMoney(GlobalDefination.MissionRewardType.COIN, 300);
		UnlockIAP _second = _unlockSystem.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
		_second.setMoney(GlobalDefination.MissionRewardType.GEM, 5);
		PlayerLoop.Run(0.5f);

		Assert.True(_first.gameObject.activeSelf);
		Assert.False(_second.gameObject.activeSelf);

		_unlockSystem.CloseFirstPopUp();
		PlayerLoop.Run(0.5f);

		Assert.True(_first == null);
		Assert.True(_second.gameObject.activeSelf);
		Assert.Equal("5", _second.m_text.text);
		Assert.False(_finished);

		_unlockSystem.CloseFirstPopUp();
		PlayerLoop.Run(0.5f);

		Assert.True(_second == null);
		Assert.False(_unlockSystem.HasPopStack());
		Assert.True(_finished);
	}

	[Fact]
	public void MissionRewardWindowOpensTheAllowedDrawersAndBanksThem()
	{
		GameSystem _gameSystem = new GameObject("GameSystem").AddComponent<GameSystem>();
		_gameSystem.m_fishZoneDatas = new tk2dSpriteCollectionData[4];
		for (int i = 0; i < 4; i++)
			_gameSystem.m_fishZoneDatas[i] = new GameObject("FishZoneData").AddComponent<tk2dSpriteCollectionData>();

		MissionFishKill _prefab = PopupPrefab<MissionFishKill>(null);
		GameObject _main = _prefab.m_popMain;
		_prefab.m_fishCards = new MissionFishCard[] { Child(_main, "card").AddComponent<MissionFishCard>() };
		_prefab.m_fishCards[0].m_fishSprite = _prefab.m_fishCards[0].gameObject.AddComponent<tk2dSprite>();
		_prefab.m_tagSprite = Child(_main, "tag").AddComponent<tk2dSprite>();
		_prefab.m_tagText = Child(_main, "tagText").AddComponent<tk2dTextMesh>();
		_prefab.m_doneButton = Child(_main, "done");
		_prefab.m_drawers = new MissionDrawerController[5];
		for (int i = 0; i < 5; i++)
		{
			MissionDrawerController _drawer = Child(_main, "drawer").AddComponent<MissionDrawerController>();
			_drawer.m_uiItem = _drawer.gameObject.AddComponent<tk2dUIItem>();
			_drawer.m_closedObject = Child(_drawer.gameObject, "closed");
			_drawer.m_openedObject = Child(_drawer.gameObject, "opened");
			_drawer.m_rewardIcon = _drawer.m_openedObject.AddComponent<tk2dSprite>();
			_drawer.m_rewardText = Child(_drawer.m_openedObject, "amount").AddComponent<tk2dTextMesh>();
			_prefab.m_drawers[i] = _drawer;
		}
		new GameObject("MissionPopupSystem").AddComponent<MissionPopupSystem>().m_missionFishKill = _prefab;

		// as PlayerControlSystem.ShowMissionPopup does for a finished UNIQUE mission (two drawers may be opened)
		MissionFishKill _window = MissionPopupSystem.Instance.OpenPop(MissionPopupSystem.MissionWindowType.MISSION_FISH_KILL,
			GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.LEFT_TO_CENTER).GetComponent<MissionFishKill>();
		_window.Init();
		_window.SetFishSprite(GlobalDefination.GameMap.CORALBAY, new string[] { "fish_01" });
		_window.SetRarity(GlobalDefination.FishRarity.UNIQUE);
		_window.InitNumberOfDrawer(MissionDrawerController.DrawerType.FIVE);
		PlayerLoop.Run(0.5f);
		GameDataManager.initGoldBank(0);
		GameDataManager.initGemBank(0);

		int _opened = 0;
		foreach (MissionDrawerController _drawer in _window.m_drawers)
		{
			int _gold = GameDataManager.GoldEarnBank;
			int _gem = GameDataManager.GemEarnBank;
			_drawer.m_uiItem.SimulateClick();
			int _gained = GameDataManager.GoldEarnBank - _gold + GameDataManager.GemEarnBank - _gem;
			if (_gained != 0)
			{
				_opened++;
				Assert.Equal(int.Parse(_drawer.m_rewardText.text, NumberStyles.AllowThousands), _gained);
			}
		}

		Assert.Equal(2, _opened);
		Assert.All(_window.m_drawers, _drawer => Assert.True(_drawer.m_openedObject.activeSelf));
		Assert.True(_window.m_doneButton.activeSelf);
		Assert.True(MissionPopupSystem.Instance.HasAnyPopAppear());
	}
}
