/// <summary>
/// used to specify the behavior of repeating tweens when the [go to end] or [reach end] events are dispatched
/// </summary>
public enum GoLoopType
{
	/// <summary>
	/// the default. Tweens the property from the current state to the end value and restarts with the start value fixed.
	/// </summary>
	RestartFromBeginning = 0,
	
	/// <summary>
	/// tween will be played backwards to the starting point when it reaches the end
	/// </summary>
	PingPong = 1
}
