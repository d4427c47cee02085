/// <summary>
/// None is 0, so default(PathLog) logs nothing.
/// </summary>
public enum PathLog
{
	//! Do not log
	None,

	//! Log normally
	Normal,

	//! Log a lot
	Heavy,

	/** Log normally in game but save logs in editor */
	InGame,

	/** Only log if a path fails */
	OnlyErrors
}
