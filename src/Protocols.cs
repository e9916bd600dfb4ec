/*
 * Two UI contracts: ITouchable, for items that answer hit tests and get touch began, moved and
 * ended callbacks, and IPositionable, for items with read-only size and a settable position and
 * anchor info.
 */
using UnityEngine;


public interface ITouchable
{
	bool highlighted
	{
		get;
		set;
	}
	
	bool hidden
	{
		get;
		set;
	}
	
	bool allowTouchBeganWhenMovedOver
	{
		get;
		set;
	}
	
	Rect touchFrame
	{
		get;
	}
	
	Vector3 position
	{
		get;
		set;
	}

	bool hitTest( Vector2 point );
	void onTouchBegan( Touch touch, Vector2 touchPos );
	void onTouchMoved( Touch touch, Vector2 touchPos );
	void onTouchEnded( Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame );
}


public interface IPositionable
{
	// width r/o
	float width
	{
		get;
	}
	
	
	// height r/o
	float height
	{
		get;
	}
	
	
	// position property
	Vector3 position
	{
		get;
		set;
	}

	
	// anchorInfo property
	UIAnchorInfo anchorInfo
	{
		get;
		set;
	}
}
