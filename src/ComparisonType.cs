/// <summary>
/// How a conditional parser compares a value.
/// </summary>
public enum ComparisonType
{
	EQUAL
}
