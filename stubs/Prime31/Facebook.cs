// Stands in for Prime31's Facebook (graph requests, scores, profile pictures): without a session every request
// answers at once with an error; the error text starts with the HTTP status, as the graph API's does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class Facebook
	{
		private const string NO_SESSION_ERROR	= "400 An active access token must be used to query information about the current user.";

		private static Facebook m_instance;

		public static Facebook instance {
			get {
				if(m_instance == null) {
					m_instance = new Facebook();
				}
				return m_instance;
			}
		}

		public void graphRequest(string _path, HTTPVerb _verb, Action<string, object> _completionHandler)
		{
			if(_completionHandler != null) {
				_completionHandler(NO_SESSION_ERROR, null);
			}
		}

		public void graphRequest(string _path, HTTPVerb _verb, Dictionary<string, object> _parameters, Action<string, object> _completionHandler)
		{
			graphRequest(_path, _verb, _completionHandler);
		}

		public void postScore(int _score, Action<bool> _completionHandler)
		{
			if(_completionHandler != null) {
				_completionHandler(false);
			}
		}

		// No picture can be fetched: the handler gets no image.
		public void fetchCustomFBImageForUserId(string _userId, int _index, Action<Texture2D, string, int> _completionHandler)
		{
			if(_completionHandler != null) {
				_completionHandler(null, _userId, _index);
			}
		}
	}
}
