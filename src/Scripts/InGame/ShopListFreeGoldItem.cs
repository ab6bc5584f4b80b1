/*
 * Shows one free-gold offer row and grants its reward. setType picks the offer, updateData draws
 * the icon, text, price and a claimed mask from saved state, and onClick starts the offer's flow.
 * Facebook and ad flows finish in callbacks that unsubscribe themselves from the static events
 * before acting. Twitter and YouTube pay on click and show their reward popup when the app
 * resumes. m_isClicked links a click to those later callbacks.
 */
using UnityEngine;
using FBPrime31Wrapper;
using Prime31;

public class ShopListFreeGoldItem : MonoBehaviour
{
	public tk2dSprite m_uiIcon;
	public GameObject m_maskObject;
	public GameObject m_moreGoldObjects;

	public tk2dTextMesh m_priceText;
	public tk2dTextMesh m_descText;

	/// <summary>
	/// Invoked once after the first Facebook login reward is granted, then cleared; the premium
	/// free-gold row sets it to add an invite offer.
	/// </summary>
	public GlobalDefination.onVoidFunction m_onItemClaimed;

	protected GlobalDefination.FreeGoldType m_type;

	/// <summary>
	/// Set at the end of every onClick and cleared by the async callbacks; OnApplicationPause and
	/// onFBLikeChecked act on a pending click only while it is true.
	/// </summary>
	protected bool m_isClicked;

	public void setType(GlobalDefination.FreeGoldType _type)
	{
		m_type = _type;
		// Resetting here keeps a reused row from carrying a click over to its new type.
		m_isClicked = false;
	}

	public void setDelegate(GlobalDefination.onVoidFunction onFBDone)
	{
		m_onItemClaimed = onFBDone;
	}

	public void updateData()
	{
		// Read before the switch, for the type as it is now, and applied to the mask and collider
		// after the switch, whichever case ran.
		bool _isGet = GameDataManager.getIsFreeGoldGive(m_type);
		switch (m_type)
		{
			case GlobalDefination.FreeGoldType.FB_LOGIN:
				{
					m_uiIcon.SetSprite("ui_icon_free_fb");
					updateDescText(StringTable.GetString(30));
					m_moreGoldObjects.SetActive(false);
					updatePriceText(GlobalDefination.FREE_GOLD_FB_LOGIN);
					break;
				}
			case GlobalDefination.FreeGoldType.FB_LIKE:
				{
					m_uiIcon.SetSprite("ui_icon_free_fb");
					updateDescText(StringTable.GetString(119));
					m_moreGoldObjects.SetActive(false);
					updatePriceText(GlobalDefination.FREE_GOLD_FB_LIKE);
					break;
				}
			case GlobalDefination.FreeGoldType.FB_INVITE:
				{
					m_uiIcon.SetSprite("ui_icon_free_invite");
					int _count = GameDataManager.getInviteFriendCount();
					// Shows the invites still needed since the stored friend-count baseline. With
					// FB_INVITE_COUNT = 5 and a stored 10: 12 current app friends gives 5 - 2 = 3;
					// 8 current gives 5 - (-2) = 7, capped to 5. No baseline (-1), enough new
					// friends, or a given reward all show the full count.
					if (_count == -1 || (GameSystem.Instance.m_currentAppFriendCount - _count) >= GlobalDefination.FB_INVITE_COUNT || GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_INVITE))
					{
						_count = GlobalDefination.FB_INVITE_COUNT;
					}
					else
					{
						_count = GlobalDefination.FB_INVITE_COUNT - (GameSystem.Instance.m_currentAppFriendCount - _count);
						_count = Mathf.Min(_count, GlobalDefination.FB_INVITE_COUNT);
					}
					updateDescText(string.Format(StringTable.GetString(128), _count));
					m_moreGoldObjects.SetActive(false);
					updatePriceText(GlobalDefination.FREE_GOLD_FB_INVITE);
					break;
				}
			case GlobalDefination.FreeGoldType.TWITTER:
				{
					m_uiIcon.SetSprite("ui_icon_free_twitter");
					updateDescText(StringTable.GetString(120));
					m_moreGoldObjects.SetActive(false);
					updatePriceText(GlobalDefination.FREE_GOLD_TWITTER);
					break;
				}
			case GlobalDefination.FreeGoldType.UTUBE:
				{
					m_uiIcon.SetSprite("ui_icon_free_utube");
					updateDescText(StringTable.GetString(121));
					m_moreGoldObjects.SetActive(false);
					updatePriceText(GlobalDefination.FREE_GOLD_UTUBE);
					break;
				}
			case GlobalDefination.FreeGoldType.VIDEO:
				{
					m_uiIcon.SetSprite("ui_icon_free_more");
					updateDescText(StringTable.GetString(122));
					// The video reward is random, so the fixed price label is hidden and the
					// extra-gold objects are shown instead.
					m_moreGoldObjects.SetActive(true);
					m_priceText.gameObject.SetActive(false);
					break;
				}
		}
		updateIsDone(_isGet);
	}

	private void updateDescText(string _str)
	{
		Util.Settk2dTextMesh(m_descText, _str);
	}

	private void updatePriceText(int _amount)
	{
		// N0 adds group separators with no decimals, e.g. 12345 becomes 12,345 in an English
		// culture.
		m_priceText.text = _amount.ToString("N0");
		m_priceText.Commit();
	}

	private void updateIsDone(bool _isDone)
	{
		// A claimed row is masked and its collider disabled so it no longer receives clicks.
		if (_isDone)
		{
			m_maskObject.SetActive(true);
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			m_maskObject.SetActive(false);
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void onClick()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);

		switch (m_type)
		{
			// Three steps: log in, then get publish permission, then claim. The processing layer
			// blocks input until a callback hides it.
			case GlobalDefination.FreeGoldType.FB_LOGIN:
				if (!FBPrime31Wrapper.FBManager.Instance.IsLoggedIn)
				{
					GameSystem.Instance.ShowUIBlockProcessingLayer(true);
					FBPrime31Wrapper.FBManager.OnFBLoggedIn += onFBLogined;
					FBPrime31Wrapper.FBManager.Instance.Login();
				}
				else if (!FBPrime31Wrapper.FBManager.Instance.ContainPublishPermissions())
				{
					GameSystem.Instance.ShowUIBlockProcessingLayer(true);
					FBPrime31Wrapper.FBManager.OnFBReauthorizationCompleted += onFBReauthorized;
					FBPrime31Wrapper.FBManager.Instance.RequestPublishPermission();
				}
				else
				{
					onFBLoggin();
				}
				break;
			case GlobalDefination.FreeGoldType.FB_LIKE:
				if (!FBPrime31Wrapper.FBManager.Instance.IsLoggedIn)
				{
					GameSystem.Instance.ShowUIBlockProcessingLayer(true);
					FBPrime31Wrapper.FBManager.OnFBLoggedIn += onFBLogined;
					FBPrime31Wrapper.FBManager.Instance.Login();
				}
				else
				{
					// An unliked result opens the page, and the check repeats when the app
					// resumes.
					FBPrime31Wrapper.FBManager.OnFBUserLikesFetched += onFBLikeChecked;
					FBPrime31Wrapper.FBManager.Instance.GetUserLike(GlobalDefination.EVMEVAN_FB_PROFILE_ID);
				}
				break;
			case GlobalDefination.FreeGoldType.FB_INVITE:
				if (!FBPrime31Wrapper.FBManager.Instance.IsLoggedIn)
				{
					GameSystem.Instance.ShowUIBlockProcessingLayer(true);
					FBPrime31Wrapper.FBManager.OnFBLoggedIn += onFBLogined;
					FBPrime31Wrapper.FBManager.Instance.Login();
				}
				else
				{
					// Sends the invite dialog, then refreshes the app-user friend count, which
					// becomes the new baseline for the remaining-invites text.
					FBPrime31Wrapper.FBManager.Instance.SendAppRequest(StringTable.GetString(131), StringTable.GetString(132) , -1);
					FBPrime31Wrapper.FBManager.OnFBGetAppUserCountCompleted += onFBAppUserCheckCallback;
					FBPrime31Wrapper.FBManager.Instance.GetAppUserCountFromFriends();
				}
				break;
			case GlobalDefination.FreeGoldType.TWITTER:
				// Gold is recorded and added before leaving the app; OnApplicationPause shows the
				// popup and masks the row on return.
				GameDataManager.setFreeGoldGived(GlobalDefination.FreeGoldType.TWITTER);
				GameSystem.AddGoldToGoldBank(GlobalDefination.FREE_GOLD_TWITTER);
				Application.OpenURL(GlobalDefination.EVMEVAN_TWITTER_PROFILE_LINK);
				break;
			case GlobalDefination.FreeGoldType.UTUBE:
				GameDataManager.setFreeGoldGived(GlobalDefination.FreeGoldType.UTUBE);
				GameSystem.AddGoldToGoldBank(GlobalDefination.FREE_GOLD_UTUBE);
				Application.OpenURL(GlobalDefination.EVMEVAN_YOUTUBE_PROFILE_LINK);
				break;
			case GlobalDefination.FreeGoldType.VIDEO:
				if (AdColony.IsV4VCAvailable(GlobalDefination.ACZONEID))
				{
					MonoSingleton<AudioManager>.Instance.StopBGM(true);
					// Removing first keeps the handler from being added twice when the button is
					// tapped again before a result.
					AdColony.OnV4VCResult -= onV4VCResultBack;
					AdColony.OnV4VCResult += onV4VCResultBack;
					AdColony.ShowV4VC(false, GlobalDefination.ACZONEID);
				}
				else
				{
					// With no ad ready, a dialog with an empty title is shown and nothing is
					// granted.
					PluginAgent.Instance.callDialogBox(string.Empty, StringTable.GetString(129), StringTable.GetString(130));
				}
				break;
		}
		// Set after every branch, even when the flow has already finished synchronously.
		m_isClicked = true;
	}

	/// <summary>
	/// Used by the login step of all three Facebook types. On success it continues to the
	/// permission check and then to onFBLoggin, which grants the login reward only if it was not
	/// yet given.
	/// </summary>
	void onFBLogined(bool success, P31Error _error)
	{
		FBPrime31Wrapper.FBManager.OnFBLoggedIn -= onFBLogined;
		if (success)
		{
			if (!FBPrime31Wrapper.FBManager.Instance.ContainPublishPermissions())
			{
				FBPrime31Wrapper.FBManager.OnFBReauthorizationCompleted += onFBReauthorized;
				FBPrime31Wrapper.FBManager.Instance.RequestPublishPermission();
			}
			else
			{
				onFBLoggin();
			}
		}
		else
		{
			GameSystem.Instance.ShowUIBlockProcessingLayer(false);
		}
	}

	void onFBReauthorized(bool success, P31Error _error)
	{
		// A refused permission also logs the user out, so the next click starts again from login.
		FBPrime31Wrapper.FBManager.OnFBReauthorizationCompleted -= onFBReauthorized;
		if (success)
		{
			onFBLoggin();
		}
		else
		{
			GameSystem.Instance.ShowUIBlockProcessingLayer(false);
			FBManager.Instance.Logout();
		}
	}

	/// <summary>
	/// Clears the pending click whether or not the count was fetched; a fetched count is stored and
	/// the game saved at once.
	/// </summary>
	void onFBAppUserCheckCallback(bool _success, int count)
	{
		FBPrime31Wrapper.FBManager.OnFBGetAppUserCountCompleted -= onFBAppUserCheckCallback;
		if (_success)
		{
			GameDataManager.setInviteFriendCount(count);
			GameSystem.Instance.GameSave.SaveGame();
		}
		m_isClicked = false;
	}

	void onFBLikeChecked(bool _like, string _pageId)
	{
		FBPrime31Wrapper.FBManager.OnFBUserLikesFetched -= onFBLikeChecked;
		// Both the like flag and the page id must match. Otherwise, only for a user-initiated
		// check, the page is opened in the browser.
		if (_like && _pageId == GlobalDefination.EVMEVAN_FB_PROFILE_ID)
		{
			onFBLikeUs();
		}
		else
		{
			if (m_isClicked)
				Application.OpenURL(GlobalDefination.EVMEVAN_FB_PROFILE_LINK);
		}
	}


	void onFBLoggin()
	{
		// The saved flag is set before anything else, so a repeated callback can't pay twice.
		if (!GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_LOGIN))
		{
			// First Time
			
			GameDataManager.setFreeGoldGived(GlobalDefination.FreeGoldType.FB_LOGIN);

			UnlockIAP _iap = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY) as UnlockIAP;
			_iap.setMoney(GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_FB_LOGIN);
			GameSystem.AddGoldToGoldBank(GlobalDefination.FREE_GOLD_FB_LOGIN, true);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);

			if (m_onItemClaimed != null)
			{
				m_onItemClaimed();
				// Cleared after the call so the claim notification fires only once per row.
				m_onItemClaimed = null;
			}
			// Change to FB LIKE directly
			m_type = GlobalDefination.FreeGoldType.FB_LIKE;

			// Redraws the row as the FB_LIKE offer with that type's icon, text, price and given
			// flag.
			updateData();
		}
		// Hidden on both paths, including when the login reward was already given.
		GameSystem.Instance.ShowUIBlockProcessingLayer(false);
	}

	void onFBLikeUs()
	{
		// Pays the like reward once and masks the row; the pending click is cleared even when
		// nothing is paid.
		if (!GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_LIKE))
		{
			GameDataManager.setFreeGoldGived(GlobalDefination.FreeGoldType.FB_LIKE);
			UnlockIAP _iap = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY) as UnlockIAP;
			_iap.setMoney(GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_FB_LIKE);
			GameSystem.AddGoldToGoldBank(GlobalDefination.FREE_GOLD_FB_LIKE, true);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
			updateIsDone(true);
		}
		m_isClicked = false;
	}

	void OnApplicationPause(bool _pause)
	{
		// Runs on resume. FB_INVITE, FB_LOGIN and VIDEO finish in their own callbacks and NONE has
		// no flow, so they are skipped.
		if (!_pause)
		{
			if (m_type != GlobalDefination.FreeGoldType.FB_INVITE && m_type != GlobalDefination.FreeGoldType.FB_LOGIN && m_type != GlobalDefination.FreeGoldType.VIDEO && m_type != GlobalDefination.FreeGoldType.NONE)
			{
				if (m_isClicked)
				{
					UnlockIAP _iap = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY) as UnlockIAP;
					switch (m_type)
					{
						case GlobalDefination.FreeGoldType.UTUBE:
							_iap.setMoney(GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_UTUBE);
							break;
						case GlobalDefination.FreeGoldType.TWITTER:
							_iap.setMoney(GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_TWITTER);
							break;
						case GlobalDefination.FreeGoldType.FB_LIKE:
							// Cleared before re-checking so a still-unliked result does not reopen
							// the page; the return skips the sound and mask, which onFBLikeUs
							// handles.
							m_isClicked = false;
							FBPrime31Wrapper.FBManager.OnFBUserLikesFetched += onFBLikeChecked;
							FBPrime31Wrapper.FBManager.Instance.GetUserLike(GlobalDefination.EVMEVAN_FB_PROFILE_ID);
							return;
					}
					MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
					GameSystem.UpdateToolkit();
					updateIsDone(true);
					m_isClicked = false;
				}
			}
		}
	}

	void onV4VCResultBack(bool success, string name, int amount)
	{
		AdColony.OnV4VCResult -= onV4VCResultBack;
		MonoSingleton<AudioManager>.Instance.PlayBGM(true);
		if (success)
		{
			// Int Random.Range excludes its upper bound: a base of 100 and a span of 50 give 100
			// to 149.
			int giveAmount = GlobalDefination.FREE_GOLD_VIDEO_BASE + UnityEngine.Random.Range(0, GlobalDefination.FREE_GOLD_VIDEO_RANDOM);

			UnlockIAP _iap = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY) as UnlockIAP;
			_iap.setMoney(GlobalDefination.MissionRewardType.COIN, giveAmount);
			GameSystem.AddToBank(GlobalDefination.MissionRewardType.COIN, giveAmount);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
		}
		// The video type is never marked as given here, so the row stays clickable for further
		// videos.
		m_isClicked = false;
	}
}
