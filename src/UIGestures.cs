/*
 * Swipe detection statuses, plus swipe direction flags that can be combined.
 */
using UnityEngine;


public enum SwipeDetectionStatus
{
	Waiting,
	Failed,
	Done
}


[System.Flags]
public enum SwipeDirection
{
	Left       = 1 << 0,
	Right      = 1 << 1,
	Up         = 1 << 2,
	/// <summary>
	/// Down is 1 &lt;&lt; 4 = 16, so Vertical = 4 | 16 = 20 and All = 3 | 20 = 23.
	/// </summary>
	Down       = 1 << 4,
	Horizontal = Left | Right,
	Vertical   = Up   | Down,
	All        = Horizontal | Vertical
}
