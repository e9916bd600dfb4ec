/*
 * At start, registers HandleNotification with GameThrive and keeps this object across scene loads;
 * a received notification is only printed to the console, with its extra data when present.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotificationsAndroid : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		GameThrive.Init(HandleNotification);

		DontDestroyOnLoad(transform);
	}
	
	static void HandleNotification(string message, Dictionary<string, object> additionalData)
	{
		print("GameControllerExample:HandleNotification");
		print(message);
		
		if(additionalData != null)
		{
			print("ADITIONAL DATA: " + additionalData);
		}
	}
}
