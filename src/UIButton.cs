/*
 * A button takes its size from a frame in UIToolkit.instance's atlas, scaled by scale, and
 * registers itself in the toolkit's touchable list. Each frame, the toolkit's Update turns every
 * beginning touch into top-down coordinates and calls onTouchBegan on each visible button whose
 * hitTest passes, which raises onTouchDown.
 */
using UnityEngine;
using System;


/// <summary>
/// A touchable sprite from the toolkit's atlas. As in UIToolkit, position.y runs negative down from
/// the top of the screen, so the touch frame's top is -position.y.
/// </summary>
public class UIButton : ITouchable, IPositionable
{
	public event Action<UIButton> onTouchDown;
	public UIToolkit manager { get; private set; }
	public Vector3 scale = new Vector3( 1f, 1f, 1f );
	public bool highlighted { get; set; }
	public bool hidden { get; set; }
	public bool allowTouchBeganWhenMovedOver { get; set; }
	public UIAnchorInfo anchorInfo { get; set; }
	public Vector3 position { get; set; }
	Rect _frame;


	public static UIButton create( string filename, string highlightedFilename, int xPos, int yPos )
	{
		UIButton button = new UIButton();
		button.manager = UIToolkit.instance;
		// UIToolkit's Awake must have run first, and a filename missing from the atlas throws
		// KeyNotFoundException.
		button._frame = button.manager.textureInfoForFilename( filename ).frame;
		button.position = new Vector3( xPos, -yPos, 1f );
		button.manager._touchableSprites.Add( button );
		return button;
	}


	public float width
	{
		get { return _frame.width * scale.x; }
	}


	public float height
	{
		get { return _frame.height * scale.y; }
	}


	public Rect touchFrame
	{
		get { return new Rect( position.x, -position.y, width, height ); }
	}


	public bool hitTest( Vector2 point )
	{
		Rect f = touchFrame;
		// Left and top edges count as hits, right and bottom ones do not: with x 10 and width 20,
		// hits run from 10 up to, but not including, 30.
		return point.x >= f.x && point.x < f.x + f.width && point.y >= f.y && point.y < f.y + f.height;
	}


	public void onTouchBegan( Touch touch, Vector2 touchPos )
	{
		if( onTouchDown != null )
			onTouchDown( this );
	}


	public void onTouchMoved( Touch touch, Vector2 touchPos )
	{
	}


	public void onTouchEnded( Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame )
	{
	}
}
