/// <summary>
/// Holds the RotationType enum of four rotation modes, referenced as RotationTypes.RotationType.
/// </summary>
public class RotationTypes
{
	public enum RotationType
	{
		Instant,
		Slerp,
		Track,
		standard,
	}
}
