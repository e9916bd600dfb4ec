// Stand-in for the GameThrive push notification plug-in: Init keeps the handler, the host delivers.
using System;
using System.Collections.Generic;

public static class GameThrive
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData);

	static NotificationReceived handler;

	public static void Init(NotificationReceived notificationDelegate)
	{
		Console.WriteLine("GameThrive Init");
		handler = notificationDelegate;
	}

	// Stand-in only: a push arrives, as the device would hand it to the game.
	public static void Deliver(string message, Dictionary<string, object> data)
	{
		Console.WriteLine("GameThrive Deliver " + message);
		if(handler != null)
			handler(message, data);
	}
}
