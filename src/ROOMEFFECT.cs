/// <summary>
/// Room effects: none, shrink or half size.
/// </summary>
public enum ROOMEFFECT
{
	NONE,
	SHRINK,
	HALFSIZE
};
