/// <summary>
/// How a positionable is anchored; IPositionable carries it, nothing here reads it.
/// </summary>
public struct UIAnchorInfo
{
}
