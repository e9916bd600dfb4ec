/// <summary>
/// Four update timing choices with implicit values 0 through 3, in the order declared.
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
