/// <summary>
/// Comparison operators a check can choose: equal, greater, greater or equal, lesser, lesser or
/// equal, not equal.
/// </summary>
public enum EComparison
{
	Equals,
	Greater,
	GreaterEquals,
	Lesser,
	LesserEquals,
	NotEquals,
}
