/// <summary>
/// Three look-at choices, implicitly numbered 0, 1 and 2, with None first.
/// </summary>
public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}
