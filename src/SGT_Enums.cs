/*
 * Declares the SGT enumerations for texture sizes, surface shapes, atlas packer borders, trimming
 * and results, shader usage, shadow occluders and starfield distributions.
 */
using UnityEngine;

/// <summary>
/// Each member's value equals its side length, so casting Square256 to int gives 256, and the range
/// runs from 32 to 2048.
/// </summary>
public enum SGT_SquareSize
{
	Square32   = 32,
	Square64   = 64,
	Square128  = 128,
	Square256  = 256,
	Square512  = 512,
	Square1024 = 1024,
	Square2048 = 2048
}

public enum SGT_SurfaceConfiguration
{
	Sphere,
	Cube
}

public enum SGT_PackerBorder
{
	Transparent,
	Clamp,
	Repeat
}

public enum SGT_PackerTrim
{
	None,
	Transparent,
	Colour,
	Auto
}

public enum SGT_PackerBorderSize
{
	None,
	OnePixel,
	TenPercent,
	TwentyPercent,
	ThirtyPercent,
	FourtyPercent,
	FiftyPercent
}

/// <summary>
/// Success is zero, so a default or uninitialised result reads as Success.
/// </summary>
public enum SGT_PackerResult
{
	Success,
	AtlasTooSmall,
	NotEnoughAtlases,
	Unknown
}

public enum SGT_ShaderUsage
{
	NeverEnabled,
	SometimesEnabled,
	AlwaysEnabled
}

public enum SGT_ShadowOccluder
{
	Ring,
	Planet
}

public enum SGT_StarfieldDistribution
{
	OnSphere,
	OnDome,
	OnCircle,
	OnCube,
	InSphere,
	InDome,
	InCircle,
	InCube,
	EllipticalGalaxy
}
