using System;

[FlagsAttribute]
public enum MeshFlags
{
	None		= 0,
	Generator	= 1 << 0,  // Flags are always a power of two
	Count		= 1 << 1,
	Color		= 1 << 2,  // Previous flag 1 << was 1 ({P2} so next one is 1 2, then 1 4, then 1 8 ... }
	Speed		= 1 << 3,
	Surface		= 1 << 4,
	/// <summary>
	/// Seed is 4 | 8 | 16 = 28, so masking with it matches any of those three.
	/// </summary>
	Seed		= Color | Speed | Surface,   // Flags can be combined
	/// <summary>
	/// All is 31, every bit above.
	/// </summary>
	All			= Count | Generator | Surface | Color | Speed // Or to test for multiple flags
}
