/// <summary>
/// Ease curves; Linear is the zero value and therefore the default.
/// </summary>
public enum GoEaseType
{
	Linear,
	SineOut
}
