/// <summary>
/// A sprite's rectangle in UV space; UITextureInfo carries it, nothing here reads it.
/// </summary>
public struct UIUVRect
{
}
