/// <summary>
/// Three rule values numbered 0 to 2, with None as the zero default.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None = 0,
	RemoveRunningProperty = 1,
	DontAddCurrentProperty = 2
}
