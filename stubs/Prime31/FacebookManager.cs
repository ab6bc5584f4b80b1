// Stands in for Prime31's FacebookManager: the static events through which the Facebook plug-in answers.
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action preLoginSucceededEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;

		// No session is ever opened here, so only the failure events are ever raised.
		internal static void RaiseLoginFailed(P31Error _error)
		{
			if(loginFailedEvent != null) {
				loginFailedEvent(_error);
			}
		}

		internal static void RaiseReauthorizationFailed(P31Error _error)
		{
			if(reauthorizationFailedEvent != null) {
				reauthorizationFailedEvent(_error);
			}
		}

		internal static void RaiseDialogFailed(P31Error _error)
		{
			if(dialogFailedEvent != null) {
				dialogFailedEvent(_error);
			}
		}
	}
}
