// Stand-in for the Google Analytics plug-in: a kept component whose LogScreen reports the screen name.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen(string title)
	{
		Console.WriteLine("Analytics " + title);
	}
}
