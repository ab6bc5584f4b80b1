/*
 * Wraps the Prime31 Facebook plugin for Android behind one shared object: game code calls methods
 * here and learns the outcome through the static delegate fields, which are invoked from the
 * plugin's callbacks. InitFB must run first, because it creates the score list and image cache and
 * subscribes to the plugin's session, reauthorization and dialog events. Actions that need publish
 * rights check the session's permissions and, when they are missing, ask for them instead of
 * acting. Graph request failures go through VerifyError, which raises OnFBErrorOccured and flags
 * "400" as an authorization error. GetScore fills the shared score list, and FetchScoreboardPhoto
 * writes avatar textures into its entries.
 */
using UnityEngine;
using Prime31;
using System;
using System.Collections.Generic;
using FBPrime31Wrapper;

namespace FBPrime31Wrapper
{
	public class FBManager
	{
		/// <summary>
		/// First word of a plugin error string that VerifyError reports as an authorization failure
		/// (first argument true).
		/// </summary>
		private const string INVALID_AUTH = "400";
		/// <summary>
		/// Result callbacks. Each one is checked for null before it is invoked, so any of them can
		/// be left unset.
		/// </summary>
		public static FBManagerDelegate.OnFBLoggedInDelegate OnFBLoggedIn;
		public static FBManagerDelegate.OnFBLoggedOutDelegate OnFBLoggedOut;
		public static FBManagerDelegate.OnFBUserRetrievedDelegate OnFBUserRetrieved;
		public static FBManagerDelegate.OnFBReauthorizationCompletedDelegate OnFBReauthorizationCompleted;
		public static FBManagerDelegate.OnFBScorePostedDelegate OnFBScorePosted;
		public static FBManagerDelegate.OnFBGetScoreDelegate OnFBGetScore;
		public static FBManagerDelegate.OnFBImageFetchedDelegate OnFBImageFetched;
		public static FBManagerDelegate.OnFBPhotoPostedDelegate OnFBPhotoPosted;
		public static FBManagerDelegate.OnFBDialogCompletedDelegate OnFBDialogCompleted;
		public static FBManagerDelegate.OnFBGetUserLikesDelegate OnFBUserLikesFetched;
		public static FBManagerDelegate.OnFBGetAppUserCountFromFriendsDelegate OnFBGetAppUserCountCompleted;
		public static FBManagerDelegate.OnFBScoreDeletedDelegate OnFBScoreDeleted;
		public static FBManagerDelegate.OnFBGetRequestsDelegate OnFBGetRequestsCompleted;
		public static FBManagerDelegate.OnFBRequestDeletedDelegate OnFBRequestDeleted;
		public static FBManagerDelegate.OnFBShareDialogCompletedDelegate OnFBShareDialogCompleted;
		public static FBManagerDelegate.OnFBErrorDelegate OnFBErrorOccured;

		private static FBManager _instance = null;
		/// <summary>
		/// Creates the single shared instance on first access and returns that same object
		/// afterwards.
		/// </summary>
		public static FBManager Instance {
			get {
				if (_instance == null) {
					_instance = new FBManager ();
				}
				return _instance;
			}
		}

		private bool		mIsLoggedIn;
		private string		mUserId = string.Empty;
		private string		mFullName = string.Empty;
		private string 		mAppId = string.Empty;
		private List<Dictionary<string,object>>  mScoreList;
		private Dictionary<string, Texture2D> mImagesCache;
		/// <summary>
		/// Which dialog is open, set by PostToWall and SendAppRequest. The dialog completion and
		/// failure handlers read it to pick the callback to raise, then reset it to NONE.
		/// </summary>
		private FBDialogType mCurrentDialog;

		/// <summary>
		/// Call once before anything else: ScoreList, FetchScoreboardPhoto and ClearImagesCache use
		/// the collections created here.
		/// </summary>
		public void InitFB(bool requestPublishPermission)
		{
			mImagesCache = new Dictionary<string, Texture2D> ();
			mScoreList = new List<Dictionary<string, object>> ();
			FacebookAndroid.init (true);

			FacebookManager.sessionOpenedEvent += () => {
				mIsLoggedIn = true;
				// GetMe is asynchronous, so UserId and FullName may still be empty when
				// OnFBLoggedIn fires; wait for OnFBUserRetrieved to read them.
				GetMe();

				if(OnFBLoggedIn != null){
					OnFBLoggedIn(true, null);
				}
			};

			FacebookManager.preLoginSucceededEvent += () => {
				if(requestPublishPermission){
					if(!ContainPublishActions()){
						// Clearing the captured flag means this handler asks for publish rights at
						// most once per InitFB call, even if pre-login succeeds again.
						requestPublishPermission = false;

						// In order to retrieve post data, EXTENDED_PERMISSION/UPDATE_ACTION is required i.e. PublishPermission
						RequestPublishPermission();
					}
				}
			};

			FacebookManager.loginFailedEvent += (P31Error error) => {
				mIsLoggedIn = false;
				
				// send the failed notification
				if(OnFBLoggedIn != null){
					OnFBLoggedIn(false, error);
				}
			};

			FacebookManager.reauthorizationSucceededEvent += delegate{ 
				// Success is reported as true only if publish_actions was actually granted,
				// because the user may decline it during reauthorization.
				bool containPublish = ContainPublishActions();

				if(OnFBReauthorizationCompleted != null){
					OnFBReauthorizationCompleted(containPublish, null);
				}
			};

			FacebookManager.reauthorizationFailedEvent += (P31Error error) => {
				if(OnFBReauthorizationCompleted != null){
					OnFBReauthorizationCompleted(false, error);
				}
			};

			FacebookManager.dialogCompletedWithUrlEvent += (string obj) => {
				bool result = true;

				// ParseURLParams keeps only the keys, and all of them map to 0, so the checks
				// below test whether a key is present, never its value.
				Dictionary<string, object> queryParams = ParseURLParams(obj);
				if(mCurrentDialog == FBDialogType.FEED){
					// share with feed

					// If post successfully, it will be returned 'post_id'
					if(queryParams.ContainsKey("post_id")){
						if(OnFBShareDialogCompleted != null){
							OnFBShareDialogCompleted(true);
						}
					}
					else{
						if(OnFBShareDialogCompleted != null){
							OnFBShareDialogCompleted(false);
						}
					}
				}
				else if(mCurrentDialog == FBDialogType.APP_REQUEST){
					// request to other friends. usually it's used to send gift

					// if succeeded, it will be returned 'fb_total_user_sent_count'
					if(queryParams.ContainsKey("error_code")){
						if(OnFBDialogCompleted != null){
							OnFBDialogCompleted(false, 0, null);
						}
					}
					else{
						if(OnFBDialogCompleted != null){
							// The count comes from ParseURLParams, which counts the "to" tokens in
							// the returned URL, one per recipient.
							OnFBDialogCompleted(result, (int)queryParams["fb_total_user_sent_count"], null);
						}
					}
				}

				// Reset after either branch, so a later URL without a matching dialog type raises
				// no callback.
				mCurrentDialog = FBDialogType.NONE;
			};

			FacebookManager.dialogFailedEvent += (P31Error error) => {
				if(mCurrentDialog == FBDialogType.APP_REQUEST){
					if(OnFBDialogCompleted != null){
						OnFBDialogCompleted(false, 0, error);
					}
				}
				else if(mCurrentDialog == FBDialogType.FEED){
					if(OnFBShareDialogCompleted != null){
						OnFBShareDialogCompleted(false);
					}
				}

				mCurrentDialog = FBDialogType.NONE;
			};
		}

		/// <summary>
		/// Logins to Facebook
		/// </summary>
		public void Login()
		{
			// Read permissions only. Publish permissions are requested separately, through
			// RequestPublishPermission.
			string[] readpermissions = { "email", "user_likes" };
			
			// We need to add user_likes as read on Facebook App's Settings Screen for this to work
			FacebookAndroid.loginWithReadPermissions (readpermissions);
		}

		/// <summary>
		/// Logouts from facebook
		/// </summary>
		public void Logout(){
			// Cleared before calling the plugin, and OnFBLoggedOut fires right away without
			// waiting for any plugin event.
			mIsLoggedIn = false;
			
			// logout of Facebook
			FacebookAndroid.logout();

			if(OnFBLoggedOut != null){
				OnFBLoggedOut();
			}
		}

		/// <summary>
		/// Posts to the specified wall.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="description">Description.</param>
		/// <param name="caption">Caption - for score posting, this is the score value itself; for general/general object sharing, put a caption instead</param>
		/// <param name="picture">Picture.</param>
		/// <param name="link">Link.</param>
		public void PostToWall(string name, string description, string caption, string picture, string link)
		{
			// Without publish_actions, no dialog opens and the post is dropped. The caller has to
			// call again after OnFBReauthorizationCompleted reports true.
			if (ContainPublishActions()) {

				Dictionary<string, string> dict = new Dictionary<string, string> ();
				dict.Add ("link",link);
				dict.Add ("name", name);
				dict.Add ("description", description);
				dict.Add ("caption", caption);
                dict.Add("picture", picture);
				FacebookAndroid.showDialog("feed",dict);
				// Set after showDialog, so the FEED branch of the completion handler applies when
				// the dialog finishes.
				mCurrentDialog = FBDialogType.FEED;
			}
			else{
				RequestPublishPermission();
			}
		}

		/// <summary>
		/// Posts the open Graph story.
		/// </summary>
		/// <param name="objName">Object name.</param>
		public void PostOpenGraphStory(string objName)
		{
		}

		/// <summary>
		/// Posts the score.
		/// </summary>
		public void PostScore(int score)
		{
			// Same gate as PostToWall: without publish_actions, only the permission request runs
			// and the score is not posted.
			if(ContainPublishActions())
			{
				Facebook.instance.postScore( score, ( bool result ) => {
					if(result){
						if(OnFBScorePosted != null){
							OnFBScorePosted(true);
						}
					}
					else{
						if(OnFBScorePosted != null){
							OnFBScorePosted(false);
						}
					}
				});
			}
			else{
				RequestPublishPermission();
			}
		}

		/// <summary>
		/// Posts the photo.
		/// </summary>
		/// <param name="rawImage">Raw image.</param>
		/// <param name="msg">Message.</param>
		public void PostPhoto (byte[] rawImage, string msg = "")
		{
			// Gated on publish_stream, not publish_actions. RequestPublishPermission asks for
			// both.
			if(ContainPublishStream()) {
				Dictionary<string,object>  dict = new Dictionary<string,object>();
				dict["picture"] = rawImage;
				dict["message"] = msg;

				Facebook.instance.graphRequest( "me/photos", HTTPVerb.POST, dict, (error, result) => {
					if(error == null){
						if(OnFBPhotoPosted != null){
							OnFBPhotoPosted(true);
						}
					}
					else{
						if(OnFBPhotoPosted != null){
							OnFBPhotoPosted(false);
						}

						VerifyError(error);
					}
				});
			}
			else{
				RequestPublishPermission();
			}
		}

		/// <summary>
		/// A giftCode of -1 means no gift, so the "data" field is left out. Any other value is sent
		/// as its decimal string.
		/// </summary>
		public void SendAppRequest (string title, string msg, int giftCode = -1)
		{
			// Set before the dialog opens, so the APP_REQUEST branches of the completion and
			// failure handlers apply.
			mCurrentDialog = FBDialogType.APP_REQUEST;

            Dictionary<string, string> dialogParams = new Dictionary<string, string>();
            dialogParams.Add("title", title);
            dialogParams.Add("message", msg);
            if (giftCode != -1)
                dialogParams.Add("data", giftCode.ToString());
			FacebookAndroid.showDialog("apprequests",dialogParams);
		}

		public void GetAppUserCountFromFriends()
		{
			Facebook.instance.graphRequest ("me/friends?fields=installed", HTTPVerb.GET, (error, obj) => {
				if(error == null){
					Dictionary<string, object> dict = obj as Dictionary<string, object>;
					List<object> data = dict["data"] as List<object>;

					int installedCount = 0;
					// Friends with no "installed" field are counted as not having the app.
					for(int i=0;i<data.Count;i++){
						Dictionary<string, object> obj1 = data[i] as Dictionary<string, object>;
						if(obj1.ContainsKey("installed")){
							bool isInstalled = (bool)obj1["installed"];
							if(isInstalled){
								installedCount++;
							}
						}
					}

					if(OnFBGetAppUserCountCompleted != null){
						OnFBGetAppUserCountCompleted(true, installedCount);
					}
				}
				else{
					if(OnFBGetAppUserCountCompleted != null){
						OnFBGetAppUserCountCompleted(false, 0);
					}

					VerifyError(error);
				}
			});
		}

		/// <summary>
		/// Gets the score.
		/// </summary>
		/// <param name="limit">Limit.</param>
		/// <param name="getPhoto">If set to <c>true</c> get photo.</param>
		public void GetScore (int limit = 0, bool getPhoto = false)
		{
			// Uses the id from SetAppId, so call SetAppId first to address this app's scores.
			Facebook.instance.graphRequest (mAppId + "/scores", HTTPVerb.GET, (error, result) => {
				if(error == null){
					if(result == null){
						Debug.Log("NULL object");
					}
					else{
						Dictionary<string, object> dict = result as Dictionary<string, object>;
						List<object> data = dict["data"] as List<object>;
						int myScoreIdex = -1;

						// The shared list is rebuilt on every successful call, so indexes given to
						// FetchScoreboardPhoto refer to the latest results.
						mScoreList.Clear();
						// A limit of 0 or less, or larger than the result, means all entries. For
						// example, limit 5 with 3 entries reads 3, and limit 2 reads the first 2.
						if(limit <= 0 || limit > data.Count){
							limit = data.Count;
						}

						for(int i=0;i<limit;i++){
							Dictionary<string, object> obj1 = data[i] as Dictionary<string, object>;
							Dictionary<string, object> user = obj1["user"] as Dictionary<string, object>;
							string userName = (string)user["name"];
							string userId = (string)user["id"];
							long userScore = (long)obj1["score"];

							// Stays -1 when the logged-in user is not among the entries read.
							if(userId == mUserId)
								myScoreIdex = i;

							Dictionary<string, object> item = new Dictionary<string, object>(){
								{"name", userName}, 
								{"id", userId},
								{"score", userScore},
								{"image", null},
							};

							mScoreList.Add(item);

							// Fetched after the item is added, so index i is valid inside
							// FetchScoreboardPhoto.
							if(getPhoto){
								FetchScoreboardPhoto(i);
							}

						}

						if(OnFBGetScore != null){
							OnFBGetScore(mScoreList, myScoreIdex);
						}
					}
				}
				else{
					VerifyError(error);
				}
			});
		}

		/// <summary>
		/// Fetchs the scoreboard photo.
		/// </summary>
		/// <param name="index">Index.</param>
		public void FetchScoreboardPhoto(int index)
		{
			// Bad indexes are logged and ignored; no callback fires.
			if(index >= mScoreList.Count || index < 0){
				Debug.Log("Index out of range");
				return;
			}

			Dictionary<string, object> dict = mScoreList[index];
			string userId = dict["id"] as string;
			// Cache hit: the texture is stored in the entry and reported at once. A miss goes to
			// the network, and the callback fires later.
			if(mImagesCache.ContainsKey(userId)){
				Texture2D image = mImagesCache[userId];
				
				dict["image"] = image;

				if(OnFBImageFetched != null)
					OnFBImageFetched(image, index);
			}
			else
			{
				// The callback writes into the entry captured here, even if GetScore has since
				// rebuilt the list.
				Facebook.instance.fetchCustomFBImageForUserId( userId, index, ( image, userIdO, i ) => {
					try{
						Texture2D customImage = image;
						if(	customImage != null)
						{
							dict["image"] = customImage;

							// Only the first fetch that caches a user's image raises
							// OnFBImageFetched. A second fetch for the same user that finishes
							// later updates its entry but does not fire the callback.
							if(!mImagesCache.ContainsKey(userIdO)){
								mImagesCache.Add(userIdO, customImage);

								if(OnFBImageFetched != null)
									OnFBImageFetched(customImage, index);
							}
						}
					}
					catch{
						Debug.Log("something error on retrieve FBImageFetched");
					}
				});
				Debug.Log("User "+userId+" image not available in cache. Fetching a new one from server.");
			}
		}

		/// <summary>
		/// Gets the state of the user like.
		/// </summary>
		/// <param name="pageId">Page identifier.</param>
		public void GetUserLike(string pageId)
		{
			Facebook.instance.graphRequest("me/likes/"+ pageId, HTTPVerb.GET, (error, obj) => {
				if(error == null){
					Dictionary<string, object> dict = obj as Dictionary<string, object>;
					List<object> data = dict["data"] as List<object>;
					// Any entry under this page means the user likes it. An empty list and a
					// failed request both report false.
					if(data.Count == 0){
						if(OnFBUserLikesFetched != null){
							OnFBUserLikesFetched(false, pageId);
						}
					}
					else{
						if(OnFBUserLikesFetched != null){
							OnFBUserLikesFetched(true, pageId);
						}
					}
				}
				else{
					if(OnFBUserLikesFetched != null){
						OnFBUserLikesFetched(false, pageId);
					}
					
					VerifyError(error);
				}
			});
		}

		public void GetAppRequests()
		{
			Facebook.instance.graphRequest("me/apprequests", HTTPVerb.GET, (error, obj) => {
				if(error == null){
					Dictionary<string, object> dict = obj as Dictionary<string, object>;
					List<object> data = dict["data"] as List<object>;

					for(int i=0;i<data.Count;i++){
						Dictionary<string, object> req = data[i] as Dictionary<string, object>;
						string requestId = req["id"] as string;
				        // Keeps only the part before the first underscore. For example,
				        // "12345_678" becomes "12345", and that value replaces "id" in the list
				        // passed to the callback.
				        requestId = requestId.Substring(0, requestId.IndexOf('_'));
				        req["id"] = requestId;
					}

					if(OnFBGetRequestsCompleted != null)
					{
						OnFBGetRequestsCompleted(data);
					}
				}
				else{
					if(OnFBGetRequestsCompleted != null){
						OnFBGetRequestsCompleted(null);
					}
					
					VerifyError(error);
				}
			});
		}

		/// <summary>
		/// Deletes the score.
		/// </summary>
		public void DeleteScore()
		{
			// Same publish_actions gate as PostScore.
			if(ContainPublishActions()){
				Facebook.instance.graphRequest( "me/scores", HTTPVerb.DELETE, (error, obj) => {
					if(error == null){
						if(OnFBScoreDeleted != null){
							OnFBScoreDeleted(true);
						}
					}
					else{
						if(OnFBScoreDeleted != null){
							OnFBScoreDeleted(false);
						}
						
						VerifyError(error);
					}
				});
			}
			else{
				RequestPublishPermission();
			}
		}

		/// <summary>
		/// Deletes the request.
		/// </summary>
		/// <param name="requestId">Request identifier.</param>
		public void DeleteRequest(string requestId)
		{
			// The id is used as the whole graph path, so pass an id as shortened by
			// GetAppRequests.
			Facebook.instance.graphRequest( requestId, HTTPVerb.DELETE, (error, obj) => {
				if(error == null){
					if(OnFBRequestDeleted != null){
						OnFBRequestDeleted(true);
					}
				}
				else{
					if(OnFBRequestDeleted != null){
						OnFBRequestDeleted(false);
					}
					
					VerifyError(error);
				}
			});
		}

		/// <summary>
		/// Requests the publish permission.
		/// </summary>
		public void RequestPublishPermission()
		{
			string[] publishpermissions = { "publish_actions", "publish_stream" };
			// Result arrives through the reauthorization events set up in InitFB, which raise
			// OnFBReauthorizationCompleted.
			FacebookAndroid.reauthorizeWithPublishPermissions( publishpermissions, FacebookSessionDefaultAudience.EVERYONE );
		}

		/// <summary>
		/// Clears the images cache.
		/// </summary>
		public void ClearImagesCache()
		{
			// Needs InitFB to have created the cache. Textures already stored in ScoreList entries
			// stay there.
			mImagesCache.Clear ();
		}

		/// <summary>
		/// Sets the app identifier.
		/// </summary>
		/// <param name="appId">Application identifier.</param>
		public void SetAppId(string appId)
		{
			mAppId = appId;
		}

		public bool IsLoggedIn {
			get {
				return mIsLoggedIn;
			}
		}

		public string UserId {
			get {
				return mUserId;
			}
		}

		public string FullName {
			get {
				return mFullName;
			}
		}

		/// <summary>
		/// Returns the live list that GetScore clears and refills, not a copy.
		/// </summary>
		public List<Dictionary<string,object> > ScoreList {
			get {
				return mScoreList;
			}
		}

		/// <summary>
		/// Containses the publish permissions.
		/// </summary>
		/// <returns><c>true</c>, if publish permissions was containsed, <c>false</c> otherwise.</returns>
		public bool ContainPublishPermissions()
		{
			// True only when both publish permissions are present. ContainPublishActions and
			// ContainPublishStream each check one.
			return GetSessionPermission ("publish_actions") && GetSessionPermission ("publish_stream");
		}

		/// <summary>
		/// Containses the publish actions.
		/// </summary>
		/// <returns><c>true</c>, if publish actions was containsed, <c>false</c> otherwise.</returns>
		public bool ContainPublishActions()
		{
			return GetSessionPermission ("publish_actions");
		}

		/// <summary>
		/// Containses the publish stream.
		/// </summary>
		/// <returns><c>true</c>, if publish stream was containsed, <c>false</c> otherwise.</returns>
		public bool ContainPublishStream()
		{
			return GetSessionPermission ("publish_stream");
		}

		public bool GetSessionPermission (string permission)
		{
			// A missing permission list counts as having no permissions, so every publish check
			// fails and a permission request follows.
			if(FacebookAndroid.getSessionPermissions() != null)
				return FacebookAndroid.getSessionPermissions().Contains(permission);
			else{
				Debug.Log("Session Permissions is null");
				return false;
			}
		}

		/// <summary>
		/// Fills UserId and FullName from the "me" response. GetScore compares against the id to
		/// find the user's own entry.
		/// </summary>
		private void GetMe()
		{
			// get logged in user name
			Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, result) => {
				if(error != null){
					VerifyError(error);
					// On failure, UserId and FullName keep their previous values and
					// OnFBUserRetrieved does not fire.
					return;
				}
				
				// make sure we have a result we can parse before continuing
				if(result == null)
					return;
				
				var dict = result as Dictionary<string, object>;
				mUserId = dict["id"].ToString();
				mFullName = dict["name"].ToString();
				
				if(OnFBUserRetrieved != null){
					OnFBUserRetrieved(mUserId, mFullName);
				}
			});
		}

		private void VerifyError(string error)
		{
			string errorCode = GetErrorCode(error);
			// A "400" code is raised with true and is not logged. Any other error is raised with
			// false and logged.
			if(errorCode != null){
				if(errorCode == INVALID_AUTH){
					if(OnFBErrorOccured != null){
						OnFBErrorOccured(true, error);
					}
					return;
				}
			}

			if(OnFBErrorOccured != null){
				OnFBErrorOccured(false, error);
			}
			Debug.Log("Error: "+error);
		}

		private Dictionary<string, object> ParseURLParams(string query)
		{
			string[] keys = query.Split(new char[6]{'&', '/', '=', ':', '?', '%'});
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			int fb_total_user_sent_count = 0;

			for (int i=0;i<keys.Length;i++)
			{
				if(keys[i] == "to"){
					fb_total_user_sent_count++;
				}
				// Repeated pieces are stored once, but every "to" is still counted above.
				if (!dictionary.ContainsKey(keys[i]))
					dictionary.Add(keys[i], 0);
			}
			// Added after the loop, so this entry holds the count, while all other entries hold 0.
			dictionary.Add ("fb_total_user_sent_count", fb_total_user_sent_count);
			return dictionary;
		}

		private string GetErrorCode (string error)
		{
			// Returns the text before the first space. For example, "400 Bad Request" gives "400",
			// which VerifyError compares with INVALID_AUTH.
			string[] arr = error.Split(' ');
            if (arr.Length > 0)
            {
				return arr[0];
			}
			return null;
		}
	}
}
