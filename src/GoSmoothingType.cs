/// <summary>
/// Two smoothing choices with implicit values Lerp = 0 and Slerp = 1.
/// </summary>
public enum GoSmoothingType
{
	Lerp,
	Slerp
}
