// Stand-in for the game engine's audio: sources that play clips (once, looping or as one-shots)
// for the clip's length. Nothing is heard; the host reads the names of the clips played.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake;
		float _remaining;

		public bool isPlaying { get { return _remaining > 0f; } }

		public void Play()
		{
			if (clip == null) return;
			_remaining = loop ? float.PositiveInfinity : clip.length;
			Played(clip);
		}

		public void Stop() { _remaining = 0f; }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null) Played(oneShot);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		void Played(AudioClip played)
		{
			if (!mute) Host._sounds.Add(played.name);
		}

		internal void Advance(float deltaTime)
		{
			if (_remaining > 0f) _remaining -= deltaTime;
		}
	}
}
