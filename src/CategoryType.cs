/// <summary>
/// Four categories, Energy, Physical, Missile and Utility, numbered explicitly from 0 to 3.
/// </summary>
public enum CategoryType{
	Energy = 0,
	Physical = 1,
	Missile = 2,
	Utility = 3
}
