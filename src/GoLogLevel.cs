/*
 * Four log levels with explicit values, from None = 0 up to Error = 3.
 */
using UnityEngine;


public enum GoLogLevel
{
	None = 0,
	Info = 1,
	Warn = 2,
	Error = 3
}
