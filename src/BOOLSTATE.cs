/// <summary>
/// A three-valued flag: TRUE, FALSE or NOTHING.
/// </summary>
public enum BOOLSTATE
{
	TRUE,
	FALSE,
	NOTHING,
}
