/*
 * Runs the end-of-run results screen. Start builds the fish cards, applies the combo multiplier to
 * the score, pays the gold collected in the run and starts AnimatePopUp. AnimatePopUp shows the
 * badges, pays coins for new species and kills once their fly effects land, adds experience and
 * announces unlocks. Every coin paid is added to m_totalRewardEarnThisGame, and the reward text
 * rolls toward that value. The sequence ends in PremiumCoin, reached directly or through
 * onUnlockFinishRun (and AfterLevelUp after a level-up) when unlock popups are queued. PremiumCoin
 * enables the buttons and sets m_isFinishDisplay, which every exit handler requires before it
 * tweens out and loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Holoville.HOTween;

using UnityEngine;

public class PopupEndGame : PopupBase
{
    public tk2dTextMesh m_totalDepthMeterText;
    public tk2dTextMesh m_rewardText;
    public tk2dTextMesh m_numNewText;
    public tk2dTextMesh m_numKillText;
    public BadgeManager m_shopBadge;

    public tk2dUIItem m_buttonHome;
    public tk2dUIItem m_buttonStore;
    public tk2dUIItem m_buttonPlay;
    public tk2dUIItem m_buttonDetails;

    /// <summary>
    /// Shared level bar from PlayerGameInfoUI, used for the experience animation and the unlock
    /// notices.
    /// </summary>
    protected PlayerLevelToolkit m_playerLevelToolkit;

    public tk2dTextMesh m_totalScoreText;
    public tk2dBaseSprite m_badgeResultSprite;
    public tk2dBaseSprite m_bestDepthSprite;
    public ComboSpriteNumber m_scoreMultiplierObject;
    public tk2dTextNumberTween m_totalScoreTextTween;

    /// <summary>
    /// Game score after updateScore applies the combo multiplier; the total score text rolls to
    /// this value.
    /// </summary>
    private int m_score;
    /// <summary>
    /// Combo multiplier read in updateScore; only values above 1 show the multiplier effect in
    /// AnimatePopUp.
    /// </summary>
    private int m_multiplier;

    public tk2dBaseSprite m_star;
    public GameObject m_rewardDetailObj;
    public tk2dTextMesh m_rewardDetailText;

    public FacebookPlayerPanel m_fbPlayerPanel;

    /// <summary>
    /// Set by the first exit button press, so later presses and the details toggle are ignored
    /// while the exit tween plays.
    /// </summary>
    private bool m_isRestart;

    public tk2dUIScrollableArea m_scrollableArea;
    public GameObject m_prefabCard;

    /// <summary>
    /// Scene chosen by the exit callbacks and loaded by TerminatePop.
    /// </summary>
    private GlobalDefination.GameScene m_scene;

    public GameObject m_layer1;
    public GameObject m_layer2;
    public GameObject m_layer3;
    public GameObject m_layer4;

    public Transform m_playerLevelCoinFlyTrans;

    /// <summary>
    /// Per-source coin rewards kept for the details panel, which prints kill, new-species, in-run
    /// gold and level-up amounts in that order.
    /// </summary>
    private int m_numNewFish;
    private int m_numTotalKill;
    private int m_levelUpReward;
    private int m_newFishReward;
    private int m_totalKillReward;
    private int m_goldfishReward;
    /// <summary>
    /// Sum of coins paid so far; the reward text tween rolls to it, and PremiumCoin pays it once
    /// more before multiplying it.
    /// </summary>
    private int m_totalRewardEarnThisGame;

    /// <summary>
    /// Stays false until PremiumCoin finishes; until then the buttons and Android back do nothing.
    /// </summary>
    private bool m_isFinishDisplay;
    /// <summary>
    /// Set by OnLevelUp; decides whether onUnlockFinishRun pays the level-up reward before
    /// PremiumCoin.
    /// </summary>
    private bool m_isLevelUp;

    protected GlobalDefination.GameMap m_mapId;

    protected override void Start()
    {
        // initialize values
        m_levelUpReward = 0;
        m_newFishReward = 0;
        m_totalKillReward = 0;
        m_goldfishReward = 0;
        m_totalRewardEarnThisGame = 0;
        m_isLevelUp = false;

        // disable GameObject initially
        m_badgeResultSprite.gameObject.SetActive(false);
        m_rewardDetailObj.SetActive(false);
        m_bestDepthSprite.gameObject.SetActive(false);
        m_scoreMultiplierObject.gameObject.SetActive(false);

        // disable button initially
        m_buttonHome.collider.enabled = false;
        m_buttonPlay.collider.enabled = false;
        m_buttonStore.collider.enabled = false;
        m_buttonDetails.collider.enabled = false;

        // The map must be known first, because updateFishData and updateScore look up zone fish
        // data and the leaderboard by it.
        m_mapId = GameSystem.Instance.GetCurrentFishMap();

        // update elements
        updateFishData();
        m_playerLevelToolkit = Singleton<PlayerGameInfoUI>.Instance.GetPlayerLevelToolkit();
        Singleton<PlayerGameInfoUI>.Instance.SetEnabledClick(true);

        // Subscribed before AnimatePopUp adds experience, so level-ups raised by the toolkit are
        // counted.
        m_playerLevelToolkit.m_onLevelUpParams += OnLevelUp;

        UpdateTweenAnimation();

        // add earn money
        m_goldfishReward = GameDataManager.DataCurrentGame.GoldEarnCurrentGame;
        // Gold collected in the run is paid to the bank now and shown directly; later rewards roll
        // the text up from this amount.
        m_totalRewardEarnThisGame += m_goldfishReward;
        GameSystem.AddGoldToGoldBank(m_goldfishReward, true);
        setRewardText(m_goldfishReward);

        updatePremiumIcon();
        updateTotalDepthMeter();
        updateScore();
        
        // Level and experience are read before AnimatePopUp adds this game's experience, so the
        // bar can start from them and the later level comparison can detect a level-up.
        int _oldLevel = GameDataManager.PlayerLevel;
        int _oldExp = (int)GameDataManager.PlayerLevelExperience;

        m_playerLevelToolkit.UpdateExpBar(true, _oldExp, _oldLevel);

        StartCoroutine(AnimatePopUp(_oldLevel, _oldExp));
    }

	protected override void PlaySoundSfx(){
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_ENDGAME_IN);
	}
	
	protected override void PlayCloseSoundSfx(){
	}
	
    /// <summary>
    /// Intro animation; a From tween runs from the given value back to the laid-out position. Layer
    /// 2 slides in from +30 on x at once, layers 1 and 3 drop from y 2.7 and grow from half height
    /// after 0.5 s, and layer 4 comes in from y -30 after 1 s.
    /// </summary>
    void UpdateTweenAnimation()
    {
        float animDuration = 0.3f;
        float delay = 0.5f;
        float tweenTo = 2.7f;

        // initial reset
        m_layer1.transform.localScale = new Vector3(1, 0.5f, 1);
        m_layer3.transform.localScale = new Vector3(1, 0.5f, 1);

        HOTween.From(m_layer2.transform, animDuration, new TweenParms().Prop("localPosition", new Vector3(30, 0, 0), true).Ease(EaseType.EaseOutExpo));
        HOTween.From(m_layer1.transform, animDuration, new TweenParms().Prop("localPosition", new Vector3(0, tweenTo, 0)).Delay(delay).Ease(EaseType.EaseOutExpo));
        HOTween.From(m_layer3.transform, animDuration, new TweenParms().Prop("localPosition", new Vector3(0, tweenTo, 0)).Delay(delay).Ease(EaseType.EaseOutExpo));
        HOTween.To(m_layer1.transform, animDuration, new TweenParms().Prop("localScale", Vector3.one).Delay(delay).Ease(EaseType.EaseOutExpo));
        HOTween.To(m_layer3.transform, animDuration, new TweenParms().Prop("localScale", Vector3.one).Delay(delay).Ease(EaseType.EaseOutExpo));
        HOTween.From(m_layer4.transform, animDuration, new TweenParms().Prop("localPosition", new Vector3(0, -30, 0)).Delay(delay + 0.5f).Ease(EaseType.EaseOutExpo));
    }

    /// <summary>
    /// Each call adds the reward for the given level, so several levels gained in one game add up;
    /// the total is paid later in AfterLevelUp.
    /// </summary>
    void OnLevelUp(int level)
    {
        m_isLevelUp = true;
        m_levelUpReward += GameSystem.Instance.GetRewardByPlayerLevel(level);
    }

    /// <summary>
    /// The waits pace each reveal after the previous effect. This game's experience is read before
    /// the current game data is copied to the save data.
    /// </summary>
    IEnumerator AnimatePopUp(int oldLevel, int oldExp)
    {
        int exp = GameDataManager.DataCurrentGame.PlayerExpCurrentGame;

        // save game
        GameDataManager.DataCurrentGame.CopyCurrentDataToSaveGameData(m_mapId, GameSystem.Instance.PowerType);

        // initiate fb panel
        m_fbPlayerPanel.Init();

        yield return new WaitForSeconds(1);

        // handle mulitplier
        if (m_multiplier > 1)
        {
            // Shown only above 1; a multiplier of 0 or 1 leaves the score as displayed. Example: a
            // score of 1,200 with x3 rolls the total text to 3,600.
            m_scoreMultiplierObject.gameObject.SetActive(true);
            m_scoreMultiplierObject.PlayNumber(m_multiplier, true);
            HOTween.From(m_scoreMultiplierObject.GetMain.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 2).Ease(EaseType.EaseOutBounce));
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_ENDGAME_MULTIPLIER);
            yield return new WaitForSeconds(0.4f);

            // total score roll
            m_totalScoreTextTween.m_toNumber = m_score;
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_ENDGAME_NUMBER_ROLLING);
            yield return new WaitForSeconds(0.4f);
        }

        // best result badge
        if (GameDataManager.DataCurrentGame.BestScoreAchieved)
        {
            m_badgeResultSprite.gameObject.SetActive(true);
            HOTween.From(m_badgeResultSprite, 0.2f, new TweenParms().Prop("scale", Vector3.one * 3).Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutBounce));
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_BEST_RESULT);
            yield return new WaitForSeconds(0.2f);
        }

        // depth meter record badge
        if (GameDataManager.DataCurrentGame.BestDepthAchieved)
        {
            m_bestDepthSprite.gameObject.SetActive(true);
            HOTween.From(m_bestDepthSprite, 0.2f, new TweenParms().Prop("scale", Vector3.one * 3).Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutBounce));
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_BEST_RESULT);
            yield return new WaitForSeconds(0.2f);
        }

        // Takes the longer of the two coin fly durations, so the payout waits until both flights
        // have landed.
        float waitTime = 0;

        if (m_numNewFish > 0)
        {
            waitTime = Singleton<EffectSystem>.Instance.CreateRewardEffect(
            m_numNewText.transform.position, m_rewardText.transform.position, GlobalDefination.MissionRewardType.COIN);

            // Example: 3 new species pay 3 × NEW_SPECIES_FISH_VALUE; kills are paid per fish the
            // same way with NORMAL_FISH_VALUE.
            m_newFishReward = m_numNewFish * GlobalDefination.NEW_SPECIES_FISH_VALUE;
            m_totalRewardEarnThisGame += m_newFishReward;
        }

        if (m_numTotalKill > 0)
        {
            float _time = Singleton<EffectSystem>.Instance.CreateRewardEffect(
            m_numKillText.transform.position, m_rewardText.transform.position, GlobalDefination.MissionRewardType.COIN);

            if (waitTime < _time)
                waitTime = _time;

            m_totalKillReward = m_numTotalKill * GlobalDefination.NORMAL_FISH_VALUE;
            m_totalRewardEarnThisGame += m_totalKillReward;
        }

        // play sound if reward new fish or total kill has value
        if (m_newFishReward + m_totalKillReward > 0)
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_COIN_FLY);
            // Gold is banked only after the coins land, at the same moment the text starts
            // rolling.
            yield return new WaitForSeconds(waitTime);
            updateRewardText();
            GameSystem.AddGoldToGoldBank(m_newFishReward + m_totalKillReward, true);
        }

        // add player exp
        m_playerLevelToolkit.AddExp(exp, oldLevel, oldExp);

        // Pause after the experience step before the level is read again for the level-up check.
        yield return new WaitForSeconds(0.5f);

        int _newLevel = GameDataManager.PlayerLevel;

        if (_newLevel > oldLevel)
        {
            // Unlocks are queried over the range from the old level to the new one; of the three
            // kinds, only maps are also written to save data.
            GlobalDefination.PowerType[] _unlockWeapons = GameSystem.Instance.CheckPowerTypeUnlockByLevelRange(oldLevel, _newLevel);

            if (_unlockWeapons.Length > 0)
            {
                m_playerLevelToolkit.showWeaponsUnlock(_unlockWeapons);
            }

            GlobalDefination.ShopUtility[] _unlockUtils = GameSystem.Instance.CheckShopUtilityTypeUnlockByLevelRange(oldLevel, _newLevel);

            if (_unlockUtils.Length > 0)
            {
                m_playerLevelToolkit.showUtilitiesUnlock(_unlockUtils);
            }

            GlobalDefination.GameMap[] _unlockMaps = GameSystem.Instance.CheckGameMapTypeUnlockByLevelRange(oldLevel, _newLevel);

            if (_unlockMaps.Length > 0)
            {
                GameDataManager.DataCurrentGame.SaveGameMapUnlockedToSaveData(_unlockMaps);
                m_playerLevelToolkit.showMapsUnlock(_unlockMaps);
            }
        }

        // send track unlock zone complete
        if (FishManager.Instance.checkOnceCompleteGame(m_mapId))
        {
            // Queued rather than shown at once; setZone passes in the completed zone.
            UnlockZoneComplete _popScript = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_ZONE_COMPLETE_COLLECTION, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockZoneComplete;
            _popScript.setZone(m_mapId);
        }

        FishManager.Instance.checkSendAchievment(m_mapId);

        // check reach finish unlock
        if (Singleton<UnlockSystem>.Instance.HasPopStack())
        {
            // When unlock popups are pending, the rest waits for them to finish. Otherwise
            // PremiumCoin runs now, and the level-up payout in onUnlockFinishRun is not reached.
            Singleton<UnlockSystem>.Instance.m_popUpFinishRunEvent += onUnlockFinishRun;
        }
        else
        {
            StartCoroutine(PremiumCoin());
        }
    }

    void onUnlockFinishRun()
    {
        // Unsubscribed first so this handler runs only once for this popup.
        Singleton<UnlockSystem>.Instance.m_popUpFinishRunEvent -= onUnlockFinishRun;

        if (m_isLevelUp)
        {
            StartCoroutine(AfterLevelUp());
        }
        else
        {
            StartCoroutine(PremiumCoin());
        }
    }

    /// <summary>
    /// Pays the accumulated level-up reward after a coin flies from the level bar, fills life to
    /// its maximum, then continues to PremiumCoin.
    /// </summary>
    IEnumerator AfterLevelUp()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_COIN_FLY);
        float time = Singleton<EffectSystem>.Instance.CreateRewardEffect(
            m_playerLevelCoinFlyTrans.position, m_rewardText.transform.position, GlobalDefination.MissionRewardType.COIN);

        yield return new WaitForSeconds(time);

        m_totalRewardEarnThisGame += m_levelUpReward;
        updateRewardText();
        GameSystem.AddGoldToGoldBank(m_levelUpReward, true);
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_REFILL_ENERGY);

        GameSystem.LifeBank.setLifeMax();

        yield return new WaitForSeconds(0.3f);
        StartCoroutine(PremiumCoin());
    }

    IEnumerator PremiumCoin()
    {
		GlobalDefination.PremiumRewardDoubleCoin _double = GameDataManager.PremiumDoubleCoin;
		
        // Only DOUBLE adds the premium payout; any other value goes straight to enabling the
        // buttons.
        if (_double == GlobalDefination.PremiumRewardDoubleCoin.DOUBLE)
        {
            // A copy of the star is parented to the reward text, moves to its centre, grows, then
            // shrinks and fades.
            GameObject _flyStar = Instantiate(m_star.gameObject) as GameObject;
            _flyStar.transform.parent = m_rewardText.transform;
            _flyStar.transform.position = m_star.transform.position;
            _flyStar.transform.localEulerAngles = Vector3.zero;
            _flyStar.transform.SetLocalZ(-1);

            HOTween.To(_flyStar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -1)));
            HOTween.To(_flyStar.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 2));
            HOTween.To(_flyStar.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Delay(0.3f));
            HOTween.To(_flyStar.GetComponent<tk2dBaseSprite>(), 0.1f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Delay(0.4f));

            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_ENDGAME_DOUBLE_COIN);

            yield return new WaitForSeconds(0.5f);

            // Per-source amounts are multiplied for the details panel; the premium value is
            // truncated to int.
            m_newFishReward *= (int)GameSystem.Instance.GetPremiumDoubleCoinValue();
            m_totalKillReward *= (int)GameSystem.Instance.GetPremiumDoubleCoinValue();
            m_goldfishReward *= (int)GameSystem.Instance.GetPremiumDoubleCoinValue();
            m_levelUpReward *= (int)GameSystem.Instance.GetPremiumDoubleCoinValue();


            // The unmultiplied total is paid again before it is multiplied. With a value of 2 and
            // 500 earned, the bank gets 500 more and the text rolls to 1,000.
            GameSystem.AddGoldToGoldBank(m_totalRewardEarnThisGame, true); // add more coin

            m_totalRewardEarnThisGame *= (int)GameSystem.Instance.GetPremiumDoubleCoinValue();

            updateRewardText();
            yield return new WaitForSeconds(0.2f);
        }

        m_buttonHome.collider.enabled = true;
        m_buttonPlay.collider.enabled = true;
        m_buttonStore.collider.enabled = true;
        m_buttonDetails.collider.enabled = true;

        m_shopBadge.updateStatus();

        // Gates Details, Restart, BackToHome, GoToShop and onAndroidBack.
        m_isFinishDisplay = true;

        // show reward detail
        updateRewardDetailText();

        // save
        GameSystem.Instance.GameSave.SaveGame();

        // show rate us
        if (GameDataManager.DataCurrentGame.BestScoreAchieved && GameSystem.Instance.PowerType != GlobalDefination.PowerType.NONE && !GameSystem.Instance.m_rateUs)
        {
            // Prompts only after a best score with a power type set, once per session through
            // m_rateUs, and at most twice in total, because only stored counts 0 and 1 pass.
            int _rateUsCount = PlayerPrefs.GetInt(GlobalDefination.RATE_US_PREF_KEY, 0);

            if (_rateUsCount < 2)
            {
                GameSystem.Instance.m_rateUs = true;
                _rateUsCount++;
                PlayerPrefs.SetInt(GlobalDefination.RATE_US_PREF_KEY, _rateUsCount);
                string message = string.Empty;

                message = StringTable.GetString(106);

                PluginAgent.Instance.callDialogBox("", message, StringTable.GetString(153), StringTable.GetString(152), onRateUsReturned, false);
            }
        }

        if(GameSystem.Instance.CheckIsRecoverFeatureUnlock())
        {
            GAAgent.Instance.sendEvent("EndGame", "Revive", Singleton<PlayerControlSystem>.Instance.m_reviveCount.ToString(), 1);
        }
        yield return null;
    }

    void onRateUsReturned(bool _yes)
    {
        if (_yes)
        {
            Application.OpenURL(GlobalDefination.APP_RATE_LINK);
        }
    }

    /// <summary>
    /// Formats the depth with thousands separators, followed by localized string 55.
    /// </summary>
    protected void updateTotalDepthMeter()
    {
        int _depthMeter = GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame;

        string _depthMeterStr = _depthMeter.ToString("N0");
        Util.Settk2dTextMesh(m_totalDepthMeterText, _depthMeterStr + " " + StringTable.GetString(55));
    }

    /// <summary>
    /// Shows the raw score, then stores the multiplied score back into the current game data and
    /// submits it to the map leaderboard and the global one. A multiplier of 0 leaves the score
    /// unchanged.
    /// </summary>
    protected void updateScore()
    {
        m_score = GameDataManager.DataCurrentGame.GameScoreCurrentGame;
        m_multiplier = Singleton<LevelControlManager>.Instance.m_comboSystem.ComboMultiplier;
        Util.Settk2dTextMesh(m_totalScoreText, m_score.ToString("N0"));

        if (m_multiplier > 0)
        {
            m_score *= m_multiplier;
            GameDataManager.DataCurrentGame.GameScoreCurrentGame = m_score;
            GAAgent.Instance.sendEvent("EndGame", "Multiplier", string.Format("x{0}", m_multiplier), 1);
        }

        // Reported for every multiplier, including 0 and 1.
        AchievementSystem.Instance.AddAchievement(AchievementType.MUL_COUNT, m_multiplier, m_multiplier);

        string _lbId = GameSystem.Instance.getLeaderboardIdentifier(m_mapId);
        GameAgent.Instance.submitScore(_lbId, m_score);
        GameAgent.Instance.submitScore(GlobalDefination.GLOBAL_LEADERBOARD_SCORE, m_score);
    }

    /// <summary>
    /// Shows the star only for DOUBLE and hides it for NONE; any other value leaves it as it is.
    /// </summary>
    protected void updatePremiumIcon()
    {
        switch (GameDataManager.PremiumDoubleCoin)
        {
            case GlobalDefination.PremiumRewardDoubleCoin.NONE:
                m_star.gameObject.SetActive(false);
                break;

            case GlobalDefination.PremiumRewardDoubleCoin.DOUBLE:
                m_star.gameObject.SetActive(true);
                break;
        }
    }

    protected void updateRewardDetailText()
    {
        m_rewardDetailText.text = string.Format("+{0}\n+{1}\n+{2}\n+{3}", m_totalKillReward.ToString("N0"), m_newFishReward.ToString("N0"), m_goldfishReward.ToString("N0"), m_levelUpReward.ToString("N0"));
    }

    /// <summary>
    /// Builds one card per species killed this game and counts species never killed before on this
    /// map as new. Also sets the kill counts and reports the kill achievements.
    /// </summary>
    protected void updateFishData()
    {
        m_numNewFish = 0;

        Dictionary<string, FishData> _fishDataList = FishManager.Instance.getZoneFishData(m_mapId);
        tk2dSpriteCollectionData _fishSpriteCollection = GameSystem.Instance.getFishSpriteCollectionByMap(m_mapId);
        Dictionary<string, int> _killData = GameDataManager.getFishKillDataFromMap(m_mapId);
        Dictionary<string, int> _killGame = GameDataManager.DataCurrentGame.FishListDataCurrentGame;
        
        // Example: the third card (i = 2) sits at x = -6.5 + 2 × 4.8 = 3.1.
        float _initialX = -6.5f;
        float _intervalX = 4.8f;

        List<FishAssetData> _unsortList = new List<FishAssetData>();

        if (_killGame != null)
        {            
            for (int i = 0; i < _killGame.Count; i++)
            {
                FishAssetData _data = new FishAssetData();
                string _fishName = string.Empty;
                int _fishType = 0;
                string _fishSpriteCollectionName = _killGame.Keys.ElementAt(i);

                // A species missing from the zone data gets an empty sprite name and type 0.
                if (_fishDataList.ContainsKey(_fishSpriteCollectionName) == true)
                {
                    _fishName = _fishDataList[_fishSpriteCollectionName].sprite_name;
                    _fishType = (int)_fishDataList[_fishSpriteCollectionName].type;
                }

                // A species absent from this map's stored kill data is new; locked marks the card
                // as new.
                if (_killData.ContainsKey(_fishSpriteCollectionName) == true)
                {
                    _data.locked = false;
                }
                else
                {
                    m_numNewFish++;
                    _data.locked = true;
                }


                _data.type = _fishType;
                _data.numKill = _killGame[_fishSpriteCollectionName];
                _data.spriteName = _fishName;
                _unsortList.Add(_data);
            }

            // sorting
            _unsortList = (from x in _unsortList orderby x.spriteName descending orderby x.type descending orderby x.locked descending select x).ToList<FishAssetData>();

            // Each orderby is a separate stable sort, so the last one is the main key: new species
            // first, then higher type, then sprite name descending.
            for (int i = 0; i < _unsortList.Count; i++)
            {
                GameObject _card = Instantiate(m_prefabCard) as GameObject;
                _card.SetActive(true);
                _card.transform.localScale = Vector3.one;

                // Position is set after parenting, so it is local to the scroll content.
                _card.transform.parent = m_scrollableArea.contentContainer.transform;
                _card.transform.localPosition = new Vector3(_initialX + i * _intervalX, 0, 0);

                FishCard _newCard = _card.GetComponent<FishCard>();
                _newCard.SetIsNew(_unsortList[i].locked);
                _newCard.setRarity((GlobalDefination.FishRarity)_unsortList[i].type);
                _newCard.SetNumFishKilled(_unsortList[i].numKill);
                _newCard.SetFishSprite(_fishSpriteCollection, _unsortList[i].spriteName);
            }
        }

        Util.Settk2dTextMesh(m_numNewText, m_numNewFish.ToString());

        m_numTotalKill = GameDataManager.DataCurrentGame.TotalFishKillCurrentGame;
        Util.Settk2dTextMesh(m_numKillText, m_numTotalKill.ToString());
        AchievementSystem.Instance.AddAchievement(AchievementType.MOBFISH_COUNT, m_numTotalKill, m_numTotalKill);

        // The lifetime total adds this game's kills to the stored total.
        int _totalFishKill = (int)GameDataManager.getTotalFishKill() + m_numTotalKill;
        AchievementSystem.Instance.AddAchievement(AchievementType.MOBFISH_COUNT_TOTAL, _totalFishKill, _totalFishKill);

        // Measured after all cards are added, so the scroll range covers every card.
        m_scrollableArea.ContentLength = m_scrollableArea.MeasureContentLength();
    }

    /// <summary>
    /// Sets the text directly, without the roll that updateRewardText uses.
    /// </summary>
    protected void setRewardText(int _num)
    {
        m_rewardText.text = _num.ToString("N0");
    }

    /// <summary>
    /// Sets the tween target, so the text rolls to the running total.
    /// </summary>
    protected void updateRewardText()
    {
        m_rewardText.GetComponent<tk2dTextNumberTween>().m_toNumber = m_totalRewardEarnThisGame;
    }

    /// <summary>
    /// Loads whichever scene the exit callback stored in m_scene.
    /// </summary>
    protected override void TerminatePop()
    {
        base.TerminatePop();
        GameSystem.Instance.LoadScene(m_scene, true);
    }

    /// <summary>
    /// Exit animation that reverses the intro layout; the callback runs after duration plus delay,
    /// 0.8 s.
    /// </summary>
    IEnumerator TweenOutAnim(Action callback)
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_ENDGAME_OUT);
        MonoSingleton<AudioManager>.Instance.StopBGM(true);

        if (m_rewardDetailObj.activeSelf)
        {
            m_rewardDetailObj.SetActive(false);
        }

        float duration = 0.3f;
        float delay = 0.5f;
        float tweenTo = 2.7f;

        HOTween.To(m_layer1.transform, duration, new TweenParms().Prop("localPosition", new Vector3(0, tweenTo, 0)).Ease(EaseType.EaseInExpo));
        HOTween.To(m_layer3.transform, duration, new TweenParms().Prop("localPosition", new Vector3(0, tweenTo, 0)).Ease(EaseType.EaseInExpo));
        HOTween.To(m_layer4.transform, duration, new TweenParms().Prop("localPosition", new Vector3(0, -30, 0)).Ease(EaseType.EaseInExpo));

        HOTween.To(m_layer2.transform, duration, new TweenParms().Prop("localPosition", new Vector3(-30, 0, 0), true).Ease(EaseType.EaseInExpo).Delay(delay));
        HOTween.To(m_layer1.transform, duration, new TweenParms().Prop("localScale", new Vector3(1, 0.5f, 1)).Ease(EaseType.EaseInExpo));
        HOTween.To(m_layer3.transform, duration, new TweenParms().Prop("localScale", new Vector3(1, 0.5f, 1)).Ease(EaseType.EaseInExpo));

        Singleton<PlayerGameInfoUI>.Instance.TweenOut(delay);
        yield return new WaitForSeconds(duration);

        m_scrollableArea.gameObject.SetActive(false);
        yield return new WaitForSeconds(delay);
        callback();
    }

    /// <summary>
    /// Toggles the reward details panel.
    /// </summary>
    void Details()
    {
        if (!m_isRestart && m_isFinishDisplay)
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
            m_rewardDetailObj.SetActive(!m_rewardDetailObj.activeSelf);
        }
    }

    /// <summary>
    /// Returns to the main menu in the BOOST state; m_isRestart is set before the tween starts, so
    /// repeated taps do nothing.
    /// </summary>
    void Restart()
    {
        if (!m_isRestart && m_isFinishDisplay)
        {
            m_isRestart = true;
            StartCoroutine(TweenOutAnim(() =>
            {
                GameSystem.Instance.MenuState = MainMenuState.BOOST;
                m_scene = GlobalDefination.GameScene.MAIN_MENU;
                DestroyThePop();
            }));
        }
    }

    /// <summary>
    /// Returns to the map menu with ads allowed.
    /// </summary>
    void BackToHome()
    {
        if (!m_isRestart && m_isFinishDisplay)
        {
            m_isRestart = true;
            StartCoroutine(TweenOutAnim(() =>
            {
                GameSystem.Instance.m_showAds = true;
                GameSystem.Instance.MenuState = MainMenuState.MAP;
                m_scene = GlobalDefination.GameScene.MAIN_MENU;
                DestroyThePop();
            }));
        }
    }

    /// <summary>
    /// Opens the shop on the page chosen by the shop badge, with ads turned off.
    /// </summary>
    void GoToShop()
    {
        if (!m_isRestart && m_isFinishDisplay)
        {
            m_isRestart = true;
            StartCoroutine(TweenOutAnim(() =>
            {
                GameSystem.Instance.m_showAds = false;
                GameSystem.ShopSelectionPaging = m_shopBadge.m_selection;
                m_scene = GlobalDefination.GameScene.SHOP;
                DestroyThePop();
            }));
        }
    }

    /// <summary>
    /// Ignored until the results have finished; after that it acts like the Home button.
    /// </summary>
    public void onAndroidBack()
    {
        if (m_isFinishDisplay)
        {
            BackToHome();
        }
    }
}
