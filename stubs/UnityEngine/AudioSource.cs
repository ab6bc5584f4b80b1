// Stands in for the Unity engine: UnityEngine.AudioSource (state only, nothing is played).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		/// <summary>
		/// Only Stop clears this here, while Unity also clears it when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
