/// <summary>
/// Declares a custom particle generator interface with one parameterless ApplyParticles method.
/// </summary>
public interface PAICustomParticleGenerator {
	void ApplyParticles();
}
