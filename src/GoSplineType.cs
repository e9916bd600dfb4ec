/// <summary>
/// used with paths to specify which style of spline to use
/// </summary>
public enum GoSplineType
{
	/// <summary>
	/// Explicit values 0 to 3, so the default is StraightLine.
	/// </summary>
	StraightLine = 0,
	QuadraticBezier = 1,
	CubicBezier = 2,
	CatmullRom = 3
}
