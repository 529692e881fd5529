/// <summary>
/// Identifies five boss kinds, with FINAL after the other four.
/// </summary>
public enum BOSSTYPE 
{
	PLANT,	
	SPIDER,	
	SLIME,
	JELLY,
	FINAL
};
