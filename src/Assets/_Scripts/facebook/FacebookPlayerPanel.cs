/*
 * Drives the social score panel. It listens to FBManager's static events, switches between
 * logged-in and logged-out widgets, and fills three PlayerSocialScoreCard slots with ranks around
 * the player. After login or reauthorization with publish permission it requests the score list.
 * FBGetScore then either posts a higher local score, whose success callback asks for the list
 * again, or records the player's index and calls OnMe. OnMe and OnButtonNo1 pick three list
 * indices for FetchPhoto, which stores them in m_cardDataDict and requests photos; FBImageFetched
 * later matches each arriving photo to a slot by index and fills that card. Init must run to
 * subscribe, and OnDestroy removes every handler.
 */
using UnityEngine;

using System.Collections.Generic;
using Prime31;
using FBPrime31Wrapper;

public class FacebookPlayerPanel : MonoBehaviour
{		
	/// <summary>
	/// Holds the score-list index that one card slot is waiting on; FetchPhoto writes it and
	/// FBImageFetched reads it to route a fetched photo to its card.
	/// </summary>
	private struct CardDataStruct
	{
		private int scoreIndex;

		public int ScoreIndex
		{
			get { return scoreIndex; }
			set { scoreIndex = value; }
		}
	}

	public GameObject							m_fbLoggedInItem;
	public GameObject							m_fbLoggedOutItem;
	public tk2dTextMesh 						m_fbLoginAmountText;
	public GameObject 							m_loginFreeGoldObject;

	public Transform 							m_fbSocialCardHolder;
	public PlayerSocialScoreCard 				m_fbPlayerSocialScoreCard1;
	public PlayerSocialScoreCard 				m_fbPlayerSocialScoreCard2;
	public PlayerSocialScoreCard 				m_fbPlayerSocialScoreCard3;

	/// <summary>
	/// Index of the player's own entry in FBManager's score list; -1 means it is not yet known, and
	/// OnMe and OnButtonNo1 return early until FBGetScore sets it.
	/// </summary>
	int 										m_myselfIndex = -1; 
	/// <summary>
	/// One entry per card, element i matching card i+1, all starting with ScoreIndex 0. Because the
	/// elements are structs held in an array, writing m_cardDataDict[k].ScoreIndex changes the
	/// stored element in place.
	/// </summary>
	CardDataStruct[]							m_cardDataDict = new CardDataStruct[3];

	/// <summary>
	/// Static events keep references to their handlers, so each subscription here has a matching
	/// removal in OnDestroy. If already logged in, the panel shows its logged-in state and asks for
	/// scores at once rather than waiting for a login event.
	/// </summary>
	public void Init()
	{
		FBManager.OnFBLoggedIn += FBLoggedIn;
		FBManager.OnFBLoggedOut += FBLoggedOut;
		FBManager.OnFBUserRetrieved += FBUserInfoRetrieved;
		FBManager.OnFBReauthorizationCompleted += FBAuthorizationCallback;
		FBManager.OnFBGetScore += FBGetScore;
		FBManager.OnFBScorePosted += FBScoreCallback;
		FBManager.OnFBImageFetched += FBImageFetched;
		FBManager.OnFBDialogCompleted += FBDialogCompleted;
		FBManager.OnFBPhotoPosted += FBPhotoCallback;
		FBManager.OnFBUserLikesFetched += FBUserLikesCallback;
		FBManager.OnFBScoreDeleted += FBScoreDeleteCallback;
		FBManager.OnFBGetRequestsCompleted += FBRequestsCallback;
		FBManager.OnFBGetAppUserCountCompleted += FBUserCountCallback;
		FBManager.OnFBErrorOccured += FBErrorOccured;

		if (FBManager.Instance.IsLoggedIn == true)
		{
			SetFbItemLogStatus(true);
			FBManager.Instance.GetScore (0, false);
		}
		else 
			SetFbItemLogStatus(false);
	}

	/// <summary>
	/// Shows exactly one of the two log-state objects, then rebuilds the cards for that state.
	/// </summary>
	void SetFbItemLogStatus (bool v)
	{
		m_fbLoggedInItem.SetActive (v);
		m_fbLoggedOutItem.SetActive (!v);
		UpdateFbLogStatus (v);
	}

	void OnDestroy ()
	{
		FBManager.OnFBLoggedIn -= FBLoggedIn;
		FBManager.OnFBLoggedOut -= FBLoggedOut;
		FBManager.OnFBUserRetrieved -= FBUserInfoRetrieved;
		FBManager.OnFBReauthorizationCompleted -= FBAuthorizationCallback;
		FBManager.OnFBGetScore -= FBGetScore;
		FBManager.OnFBScorePosted -= FBScoreCallback;
		FBManager.OnFBImageFetched -= FBImageFetched;
		FBManager.OnFBDialogCompleted -= FBDialogCompleted;
		FBManager.OnFBPhotoPosted -= FBPhotoCallback;
		FBManager.OnFBUserLikesFetched -= FBUserLikesCallback;
		FBManager.OnFBScoreDeleted -= FBScoreDeleteCallback;
		FBManager.OnFBGetRequestsCompleted -= FBRequestsCallback;
		FBManager.OnFBGetAppUserCountCompleted -= FBUserCountCallback;
		FBManager.OnFBErrorOccured -= FBErrorOccured;
	}

	void UpdateFbLogStatus (bool v)
	{
		int bestScore = GameDataManager.DataCurrentGame.GameScoreCurrentGame;

		// Logged in: all three cards are shown, set to invite mode and then to loading. The order
		// matters because SetInvite hides the loading icon while SetLoading hides the invite
		// button, so each card ends up showing only the spinner until its photo arrives.
		if (v == true) 
		{
			SetSocialCardNumberEnabled (3);
			SetSocialCardNumberInviteDisplay (3);
			SetSocialCardNumberLoadingDisplay (1, true);
			SetSocialCardNumberLoadingDisplay (2, true);
			SetSocialCardNumberLoadingDisplay (3, true);
		}
		else
		{
			// Logged out: only the first card is shown, with the local best score over all maps
			// and an empty rank. The free-gold hint appears while the login reward has not been
			// given yet.
			bestScore = GameDataManager.GetMostHighscoreByAllMaps ();
			SetSocialCardNumberEnabled (1);
			SetSocialCardDetailAtIndex (0, StringTable.GetString (105), bestScore.ToString ("N0"), string.Empty);

			if (GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_LOGIN) == false)
			{
				Util.Settk2dTextMesh (m_fbLoginAmountText, GlobalDefination.FREE_GOLD_FB_LOGIN.ToString ("N0"));
				m_loginFreeGoldObject.SetActive (true);
			}
			else
				m_loginFreeGoldObject.SetActive (false);
		}
	}

	/// <summary>
	/// Takes a zero-based card index (0..2), unlike the count-based helpers below, which use 1..3.
	/// SetInvite(false) switches the card to its social view and hides the loading icon, and a null
	/// texture makes SetPicture use the default picture.
	/// </summary>
	void SetSocialCardDetailAtIndex (int num, string playerName, string bestScore, string playerRank , Texture2D tex = null)
	{
		PlayerSocialScoreCard card = null;

		switch (num)
		{
		case 0:
			card = m_fbPlayerSocialScoreCard1;
			break;

		case 1:
			card = m_fbPlayerSocialScoreCard2;
			break;

		case 2:
			card = m_fbPlayerSocialScoreCard3;
			break;
		}

		card.SetPlayerName (playerName);
		card.SetPlayerRank (playerRank);
		card.SetPlayerScore (bestScore);
		card.SetVisible (true);
		card.SetInvite (false);
		card.SetPicture (tex);
	}

	/// <summary>
	/// Puts the first num cards into invite mode and the rest into social view; num outside 1..3
	/// changes nothing.
	/// </summary>
	void SetSocialCardNumberInviteDisplay (int num)
	{
		switch (num) 
		{
		case 1:
			m_fbPlayerSocialScoreCard1.SetInvite (true);
			m_fbPlayerSocialScoreCard2.SetInvite (false);
			m_fbPlayerSocialScoreCard3.SetInvite (false);
			break;

		case 2:
			m_fbPlayerSocialScoreCard1.SetInvite (true);
			m_fbPlayerSocialScoreCard2.SetInvite (true);
			m_fbPlayerSocialScoreCard3.SetInvite (false);
			break;

		case 3:
			m_fbPlayerSocialScoreCard1.SetInvite (true);
			m_fbPlayerSocialScoreCard2.SetInvite (true);
			m_fbPlayerSocialScoreCard3.SetInvite (true);
			break;
		}
	}

	/// <summary>
	/// Toggles the loading icon of card number num (1..3); other values do nothing.
	/// </summary>
	void SetSocialCardNumberLoadingDisplay (int num, bool v)
	{
		switch (num) 
		{
		case 1:
			m_fbPlayerSocialScoreCard1.SetLoading (v);
			break;

		case 2:
			m_fbPlayerSocialScoreCard2.SetLoading (v);
			break;

		case 3:
			m_fbPlayerSocialScoreCard3.SetLoading (v);
			break;
		}
	}

	/// <summary>
	/// Shows the first num cards and hides the rest; num outside 1..3 changes nothing.
	/// </summary>
	void SetSocialCardNumberEnabled (int num)
	{
		switch (num)
		{
		case 1:
			m_fbPlayerSocialScoreCard1.SetVisible (true);
			m_fbPlayerSocialScoreCard2.SetVisible (false);
			m_fbPlayerSocialScoreCard3.SetVisible (false);
			break;

		case 2:
			m_fbPlayerSocialScoreCard1.SetVisible (true);
			m_fbPlayerSocialScoreCard2.SetVisible (true);
			m_fbPlayerSocialScoreCard3.SetVisible (false);
			break;

		case 3:
			m_fbPlayerSocialScoreCard1.SetVisible (true);
			m_fbPlayerSocialScoreCard2.SetVisible (true);
			m_fbPlayerSocialScoreCard3.SetVisible (true);
			break;
		}
	}

	/// <summary>
	/// Resets all cards to invite mode. Each id inside the score list takes the next free slot in
	/// m_cardDataDict, so valid ids pack from slot 0, and shows loading on the card matching the
	/// parameter's position; negative or too-large ids leave their card as an invite. Example:
	/// FetchPhoto(-1, 0, 1) with two entries stores 0 in slot 0 and 1 in slot 1, shows loading on
	/// cards 2 and 3, and leaves card 1 as an invite.
	/// </summary>
	void FetchPhoto (int id1, int id2, int id3)
	{
		SetSocialCardNumberInviteDisplay (3);

		int length = FBManager.Instance.ScoreList.Count;
		int t1 = id1;
		int t2 = id2;
		int t3 = id3;
		int loop = 0;

		if (t1 >= 0 && length > t1) 
		{
			m_cardDataDict [loop].ScoreIndex = t1;
			loop ++;

			SetSocialCardNumberLoadingDisplay (1, true);
		}
			
		if (t2 >= 0 && length > t2) 
		{
			m_cardDataDict [loop].ScoreIndex = t2;
			loop ++;

			SetSocialCardNumberLoadingDisplay (2, true);
		}

		if (t3 >= 0 && length > t3) 
		{
			m_cardDataDict [loop].ScoreIndex = t3;
			loop ++;

			SetSocialCardNumberLoadingDisplay (3, true);
		}

		if (t1 >= 0 && length > t1 ) 
			FBManager.Instance.FetchScoreboardPhoto (t1);

		if (t2 >= 0 && length > t2 )
			FBManager.Instance.FetchScoreboardPhoto (t2);

		if (t3 >= 0 && length > t3 )
			FBManager.Instance.FetchScoreboardPhoto (t3);
	}

	void OnButtonFBLogging ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);
		FBManager.Instance.Login ();
	}

	void OnButtonFBLogout ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);
		FBManager.Instance.Logout ();
	}

	/// <summary>
	/// Shows the top three ranks; the click is ignored until the player's own entry is known.
	/// </summary>
	void OnButtonNo1 ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);

		if (m_myselfIndex < 0)
			return; 

		FetchPhoto (0, 1, 2);
	}

	void OnButtonMe ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);
		OnMe ();
	}

	/// <summary>
	/// Centres a three-entry window on the player's index, shifting it inward at the list ends.
	/// Index 0 gives p 1 and ids 0,1,2, and index 4 of 5 gives p 3 and ids 2,3,4. With a list of 2
	/// and index 1, p becomes 0 and FetchPhoto skips id -1.
	/// </summary>
	void OnMe ()
	{
		if (m_myselfIndex < 0)
			return;

		int length = FBManager.Instance.ScoreList.Count;
		int p = m_myselfIndex;

		if ((p - 1) < 0)
			p += 1;

		else if ((p + 1) >= length)
			p -= 1;

		FetchPhoto (p - 1, p, p + 1);
	}

	void OnButtonShare ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);

		string status = string.Empty;

		// Picks one of two message templates depending on whether this game set a new best, and
		// inserts the current score with "N0" grouping, e.g. 12345 becomes 12,345 under an English
		// culture.
		if (GameDataManager.DataCurrentGame.BestScoreAchieved == false)
			status = string.Format (StringTable.GetString (133), GameDataManager.DataCurrentGame.GameScoreCurrentGame.ToString("N0"));
		else
			status = string.Format (StringTable.GetString (134), GameDataManager.DataCurrentGame.GameScoreCurrentGame.ToString("N0"));
		
		FBManager.Instance.PostToWall (status, 
									StringTable.GetString (136), 
									StringTable.GetString (135), 
									GlobalDefination.FB_SHARE_ICON_LINK,
									GlobalDefination.APP_SHARE_LINK);
	}

	void OnButtonInvite ()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_BUTTON_CLICK);
		FBManager.Instance.SendAppRequest (StringTable.GetString (131), StringTable.GetString (132), -1);

		// Asks for the app-user count only while the invite reward is still unclaimed and the
		// stored invite count is not -1.
		if (GameDataManager.getIsFreeGoldGive (GlobalDefination.FreeGoldType.FB_INVITE) == false && GameDataManager.getInviteFriendCount() != -1)
			FBManager.Instance.GetAppUserCountFromFriends ();
	}

	/// <summary>
	/// A failed login does nothing here. Without publish permission, the panel requests it; the
	/// result arrives through FBAuthorizationCallback, which finishes the same three steps.
	/// </summary>
	void FBLoggedIn (bool success, P31Error error)
	{
		if (success == true) 
		{
			if (FBManager.Instance.ContainPublishPermissions())
			{
				FBManager.Instance.GetScore (0, false);
				SetFbItemLogStatus (true);
				checkGiveLoginGold ();
			}
			else
				FBManager.Instance.RequestPublishPermission ();
		}
	}

	void FBLoggedOut ()
	{
		SetFbItemLogStatus (false);
	}

	void FBUserInfoRetrieved (string userId, string fullName)
	{
	}

	void FBAuthorizationCallback (bool success, P31Error error)
	{
		if (success) 
		{
			FBManager.Instance.GetScore (0, false);
			SetFbItemLogStatus (true);
			checkGiveLoginGold ();
		} 
		else
		{
			// Without the granted permission the session is ended by logging out.
			FBManager.Instance.Logout ();
		}	
	}

	void checkGiveLoginGold ()
	{
		// The flag is set before the gold is added, so the reward is granted only once.
		if (GameDataManager.getIsFreeGoldGive (GlobalDefination.FreeGoldType.FB_LOGIN) == false)
		{
			GameDataManager.setFreeGoldGived (GlobalDefination.FreeGoldType.FB_LOGIN);
			GameSystem.AddGoldToGoldBank (GlobalDefination.FREE_GOLD_FB_LOGIN, true);

			UnlockIAP unlockPopup = Singleton<UnlockSystem>.Instance.OpenPop (UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY, 
																				GlobalDefination.PopInsertType.QUEUE,
																				UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;

			unlockPopup.setMoney (GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_FB_LOGIN);

			MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_IAP_SUCCESS);
		}
	}

	/// <summary>
	/// meIndex points at the player's entry, whose "score" is unboxed as long and narrowed to int.
	/// If this game beats the posted score, it is posted first and FBScoreCallback requests the
	/// list again, which returns here. Example: posted 900, current 1200, so 1200 is posted; the
	/// next pass sees 1200, not more, and shows the cards around the player.
	/// </summary>
	void FBGetScore (List<Dictionary<string, object>> scoreList, int meIndex) 
	{
		Dictionary<string , object> data = scoreList [meIndex];
		int fbScore = (int)((long)data["score"]);
		int currentScore = GameDataManager.DataCurrentGame.GameScoreCurrentGame;

		if (currentScore > fbScore)
			FBManager.Instance.PostScore (currentScore);
		else
		{
			SetFbItemLogStatus (true);
			m_myselfIndex = meIndex;
			OnMe ();
		}	
	}

	void FBScoreCallback (bool success)
	{
		if (success) 
			FBManager.Instance.GetScore (0, false);
	}

	void FBPhotoCallback (bool success)
	{
	}

	void FBUserLikesCallback (bool liked, string pageId)
	{
	}

	void FBScoreDeleteCallback (bool succes)
	{
	}

	void FBRequestsCallback (List<object> requestList)
	{
	}

	/// <summary>
	/// An invalid-access error ends the session by logging out; other errors are only logged.
	/// </summary>
	void FBErrorOccured (bool isInvalidAccess, string error)
	{
		Debug.Log ("FBErrorOccured > " + isInvalidAccess + " : " + error);

		if (isInvalidAccess == true)
			FBManager.Instance.Logout ();
	}

	void FBUserCountCallback (bool success, int count)
	{
		if (success == true) 
		{
			// Unsubscribing on the first success means later counts during this panel's life are
			// ignored. The later removal in OnDestroy is harmless, because removing an absent
			// delegate does nothing.
			FBManager.OnFBGetAppUserCountCompleted -= FBUserCountCallback;

			GameDataManager.setInviteFriendCount (count);
			GameSystem.Instance.GameSave.SaveGame ();
		}
	}

	void FBImageFetched (Texture2D texImage, int index)
	{
		Dictionary<string, object> data = FBManager.Instance.ScoreList[index];
		int userScore = (int)((long)data ["score"]);
		string userName = (string)data ["name"];
		// The list index is zero-based, so index 0 is rank 1.
		int rank = index + 1;


		if (index >= 0) 
		{
			// Fills the card of the first slot waiting on this index; if no slot matches, the
			// photo is not shown.
			for (int i = 0; i < 3; i++) 
			{
				if (m_cardDataDict[i].ScoreIndex == index)
				{
					SetSocialCardDetailAtIndex (i, userName, userScore.ToString("N0"), rank.ToString() , texImage);
					break;
				}
			}
		}
	}

	void FBDialogCompleted (bool success, int count, P31Error error)
	{
	}
}
