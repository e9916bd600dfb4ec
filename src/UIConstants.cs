using UnityEngine;


/// list of anchors that UIKit supports.
public enum UIxAnchor
{
	/// <summary>
	/// An unset field defaults to Left, the zero value.
	/// </summary>
	Left,
	Right,
	Center
}


/// list of anchors that UIKit supports.
public enum UIyAnchor
{
	/// <summary>
	/// An unset field defaults to Top, the zero value.
	/// </summary>
	Top,
	Bottom,
	Center
}


/// Types of quad position calculations UIKit supports
public enum UIPrecision
{
	/// <summary>
	/// Explicit values, so the default of an unset field is Percentage.
	/// </summary>
	Percentage = 0x0,
	Pixel = 0x1
}


/// Types of UIAnimations supported by UIKit
public enum UIAnimationProperty
{
	Position,
	Scale,
	EulerAngles,
	Alpha,
	Color
}


/// types of clipping planes supported
public enum UIClippingPlane
{
	None,
	Top,
	Left,
	Bottom,
	Right
}


/// Slider display layouts
public enum UISliderLayout
{
	Horizontal,
	Vertical
}


/// types of modes for text alignment.
public enum UITextAlignMode
{
	Left,
	Center,
	Right
}


/// mode of text line wrapping.
public enum UITextLineWrapMode
{
	None,
	AlwaysHyphenate,
	MinimumLength
}


/// types of vertical text alignment
public enum UITextVerticalAlignMode
{
	Top,
	Middle,
	Bottom
}
