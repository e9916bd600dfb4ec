/*
 * These are bit flags that can be combined: for example, Position | Eulers has the value 1 + 4 =
 * 5.
 */
using System;


[Flags]
public enum GoShakeType
{
	Position = 1 << 0,
	Scale = 1 << 1,
	Eulers = 1 << 2
}
