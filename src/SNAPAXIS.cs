/// <summary>
/// Snap modes pairing edges, such as bottom-to-right, plus NONE.
/// </summary>
public enum SNAPAXIS
{
	NONE,
	BOTTOM_TO_RIGHT,
	BOTTOM_TO_LEFT,
	BOTTOM_TO_TOP,
	BOTTOM_TO_BOTTOM,
	TOP_LEFT,
	TOP_BOTTOM
}
