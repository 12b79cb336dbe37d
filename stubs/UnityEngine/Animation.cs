// Stand-in for the game engine's legacy Animation component: one clip of a set length that plays
// once at a speed; nothing is animated, only its time is kept. Only GUI elements carry one here, and
// the GUI's animations run on real time, as the GUI does while the game is frozen.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public float length = 1f;
		float _time;
		float _speed = 1f;
		bool _playing;

		public bool isPlaying { get { return _playing; } }
		public float normalizedTime { get { return length > 0f ? Mathf.Clamp01(_time / length) : 1f; } }

		public bool Play() { return Play(1f); }
		internal bool Play(float speed)
		{
			_speed = speed;
			_playing = true;
			return true;
		}
		public void Stop() { _playing = false; }
		public void Rewind() { _time = 0f; }

		internal void Advance(float deltaTime)
		{
			if (!_playing) return;
			_time += deltaTime * _speed;
			if (_time >= length)
			{
				_time = length;
				_playing = false;
			}
		}
	}
}
