/*
 * Four tween states numbered 0 to 3, plus an interface that exposes a read-only property name.
 */
using UnityEngine;

public enum GoTweenState
{
	Running = 0,
	Paused = 1,
	Complete = 2,
	Destroyed = 3
}

public interface IGenericProperty
{
	string propertyName
	{
		get;
	}
}
