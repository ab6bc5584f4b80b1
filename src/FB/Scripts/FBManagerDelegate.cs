/*
 * Declares the delegate types for Facebook results, nested in one class: login and reauthorization
 * report a success flag together with a Prime31 P31Error, posts and deletions report a bare
 * success flag, and fetched images arrive as a texture with an index.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

namespace FBPrime31Wrapper
{
	// The shapes of FBManager's static callbacks, as FBManager raises them and their subscribers take them.
	public class FBManagerDelegate
	{
		public delegate void OnFBLoggedInDelegate(bool success, P31Error error);
		public delegate void OnFBLoggedOutDelegate();
		public delegate void OnFBUserRetrievedDelegate(string userId, string fullName);
		public delegate void OnFBReauthorizationCompletedDelegate(bool success, P31Error error);
		public delegate void OnFBScorePostedDelegate(bool success);
		/// <summary>
		/// The scores arrive as a list of dictionaries holding untyped values, so a subscriber must
		/// cast each value it reads.
		/// </summary>
		public delegate void OnFBGetScoreDelegate(List<Dictionary<string, object>> scores, int myScoreIndex);
		public delegate void OnFBImageFetchedDelegate(Texture2D image, int index);
		public delegate void OnFBPhotoPostedDelegate(bool success);
		public delegate void OnFBDialogCompletedDelegate(bool success, int sentCount, P31Error error);
		public delegate void OnFBGetUserLikesDelegate(bool liked, string pageId);
		public delegate void OnFBGetAppUserCountFromFriendsDelegate(bool success, int count);
		public delegate void OnFBScoreDeletedDelegate(bool success);
		public delegate void OnFBGetRequestsDelegate(List<object> requests);
		public delegate void OnFBRequestDeletedDelegate(bool success);
		public delegate void OnFBShareDialogCompletedDelegate(bool success);
		/// <summary>
		/// Errors come as plain strings, with a separate flag for invalid access.
		/// </summary>
		public delegate void OnFBErrorDelegate(bool isInvalidAccess, string error);
	}
}
