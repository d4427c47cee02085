// Stand-in for Unity's audio mixer snapshots (UnityEngine.Audio): remembers which snapshot was last transitioned to.
namespace UnityEngine.Audio
{
	/// <summary>A mixer snapshot. TransitionTo makes it the current one; nothing is mixed.</summary>
	public class AudioMixerSnapshot : Object
	{
		/// <summary>The snapshot most recently transitioned to (null before any transition).</summary>
		public static AudioMixerSnapshot current;
		/// <summary>The time (seconds) asked for by the last transition.</summary>
		public static float lastTransitionTime;
		/// <summary>How many transitions have been made, for reading back.</summary>
		public static int transitionCount;

		public AudioMixerSnapshot() { }
		public AudioMixerSnapshot(string name) { this.name = name; }

		public void TransitionTo(float timeToReach)
		{
			current = this;
			lastTransitionTime = timeToReach;
			transitionCount++;
		}
	}
}
