// Stands in for Prime31's FacebookAndroid (the Android Facebook session calls): no session is ever valid,
// so login, re-authorisation and dialogs answer at once through FacebookManager's failure events.
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookAndroid
	{
		public static void init(bool _printDebug = true)
		{
		}

		public static void loginWithReadPermissions(string[] _permissions)
		{
			FacebookManager.RaiseLoginFailed(new P31Error());
		}

		public static void reauthorizeWithPublishPermissions(string[] _permissions, FacebookSessionDefaultAudience _audience)
		{
			FacebookManager.RaiseReauthorizationFailed(new P31Error());
		}

		public static void showDialog(string _dialogType, Dictionary<string, string> _parameters)
		{
			FacebookManager.RaiseDialogFailed(new P31Error());
		}

		public static void logout()
		{
		}

		// Without a session there are no permissions.
		public static List<object> getSessionPermissions()
		{
			return new List<object>();
		}
	}
}
