/// <summary>
/// Horizontal direction: left, right or none.
/// </summary>
public enum DIRECTION
{
	LEFT,
	RIGHT,
	NONE
}
