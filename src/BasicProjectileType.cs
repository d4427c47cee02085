/// <summary>
/// Lists the five basic projectile kinds, numbered implicitly from zero in the order written.
/// </summary>
public enum BasicProjectileType {Bullet, Energy, Missile, Plasma, Rail}
