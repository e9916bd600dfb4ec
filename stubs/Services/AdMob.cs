// Stand-in for the AdMob ads plug-in: init, interstitial request, ready check and display.
using System;

public static class AdMob
{
	static bool ready;

	public static void init(string androidUnitId, string iosUnitId)
	{
		Console.WriteLine("AdMob init");
	}

	public static void requestInterstital(string androidUnitId, string iosUnitId)
	{
		Console.WriteLine("AdMob requestInterstital");
		ready = true;
	}

	public static bool isInterstitalReady()
	{
		Console.WriteLine("AdMob isInterstitalReady " + (ready ? "true" : "false"));
		return ready;
	}

	public static void displayInterstital()
	{
		Console.WriteLine("AdMob displayInterstital");
		ready = false;
	}
}
