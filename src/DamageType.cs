// 5/7/2017

// Damage Types.
public enum DamageType { Normal, Heavy, Light, Energy, Physical, Missile }
