// Stand-in for the Prime31 Facebook plug-in (Android): session, login, share dialog and their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
	}

	public static class FacebookManager
	{
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;

		internal static void raiseSessionOpened()
		{
			if(sessionOpenedEvent != null)
				sessionOpenedEvent();
		}

		internal static void raiseLoginFailed(P31Error error)
		{
			if(loginFailedEvent != null)
				loginFailedEvent(error);
		}

		internal static void raiseShareDialogSucceeded(Dictionary<string, object> parameters)
		{
			if(shareDialogSucceededEvent != null)
				shareDialogSucceededEvent(parameters);
		}
	}

	public static class FacebookAndroid
	{
		static bool sessionOpen;
		// The user's answer to the next login dialog; the host's "facebook cancel" sets it to false.
		public static bool acceptLogin = true;

		public static bool isSessionValid()
		{
			Console.WriteLine("Facebook isSessionValid " + (sessionOpen ? "true" : "false"));
			return sessionOpen;
		}

		// The session opens (or the login fails) on the next frame, as the real login answers later.
		public static void login()
		{
			Console.WriteLine("Facebook login");
			bool accept = acceptLogin;
			acceptLogin = true;
			if (!accept) { EngineHost.Later(() => FacebookManager.raiseLoginFailed(new P31Error())); return; }
			EngineHost.Later(() => { sessionOpen = true; FacebookManager.raiseSessionOpened(); });
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			Console.WriteLine("Facebook share " + string.Join("; ", parameters.Keys.OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + parameters[k])));
			EngineHost.Later(() => FacebookManager.raiseShareDialogSucceeded(parameters));
		}
	}
}
