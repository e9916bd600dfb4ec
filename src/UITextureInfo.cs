/*
 * Value structs for texture frame data with trim and rotation flags, and for a set of four vertex
 * indices.
 */
using UnityEngine;


public struct UITextureInfo
{
	public UIUVRect uvRect;
	public Rect frame;
	public Rect spriteSourceSize;
	public Vector2 sourceSize;
	public bool trimmed;
	public bool rotated;
}


public struct UIVertexIndex
{
	public int one;
	public int two;
	public int three;
	public int four;
}
