/// <summary>
/// Pickup kinds, with NONE first, then jump, wand and other item kinds.
/// </summary>
public enum PICKUP
{
	NONE,
	JUMP1,
	JUMP2,
	WAND1,
	WAND2,
	WAND3,
	WAND4,
	WATER,
	INFO,
	XRAY,
	SHRINK,
	DASH,
	INVINCIBLE,
}
