using UnityEngine;

/// <summary>
/// Fades the game camera's picture out. Real time is used, so a fade also runs while the game is
/// frozen.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public delegate void OnFadeCompleteCallback();

	/// <summary>
	/// 1 when the picture is fully visible, 0 when it has faded out.
	/// </summary>
	public float visibility = 1.0f;

	private bool _fading = false;
	private float _fadeTime = 0.0f;
	private float _fadeStartTime = 0.0f;
	private float _startVisibility = 1.0f;
	private OnFadeCompleteCallback _onFadeComplete = null;

	public bool IsFading()
	{
		return _fading;
	}

	/// <summary>
	/// Fades to 0 over the time (a time of 0 completes at the next frame), then calls back.
	/// </summary>
	public void FadeOut(float time, OnFadeCompleteCallback onFadeComplete)
	{
		_fading = true;
		_fadeTime = time;
		_fadeStartTime = Time.realtimeSinceStartup;
		_startVisibility = visibility;
		_onFadeComplete = onFadeComplete;
	}

	void Update()
	{
		if (!_fading)
		{
			return;
		}
		float progress = _fadeTime > 0.0f ? (Time.realtimeSinceStartup - _fadeStartTime) / _fadeTime : 1.0f;
		visibility = Mathf.Lerp(_startVisibility, 0.0f, progress);
		if (progress < 1.0f)
		{
			return;
		}
		_fading = false;
		if (_onFadeComplete != null)
		{
			_onFadeComplete();
		}
	}
}
