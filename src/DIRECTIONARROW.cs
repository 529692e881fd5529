/// <summary>
/// Nine arrow directions: none, four straight and four diagonal.
/// </summary>
public enum DIRECTIONARROW
{
	NONE,
	LEFT,
	RIGHT,
	DOWN,
	UP,
	DOWNLEFT,
	DOWNRIGHT,
	UPLEFT,
	UPRIGHT
}
