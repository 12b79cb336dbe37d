using UnityEngine;

/// <summary>
/// A small bounce of the object from where it was placed (each time it is enabled): hops of
/// bounceHeight lasting bounceTime, each half as high as the one before. The object follows the
/// bounce while updates are on.
/// </summary>
public class PrefabBounce : MonoBehaviour
{
	public float bounceHeight = 0.5f;
	public float bounceTime = 0.4f;

	private Vector3 _placedPosition;
	private float _startTime;
	private bool _performUpdates = true;

	void OnEnable()
	{
		_placedPosition = transform.position;
		_startTime = Time.time;
		_performUpdates = true;
	}

	void Update()
	{
		if (_performUpdates)
		{
			transform.position = GetAnimPosition();
		}
	}

	/// <summary>
	/// Where the bounce puts the object now, whether or not the object follows it.
	/// </summary>
	public Vector3 GetAnimPosition()
	{
		float elapsed = Time.time - _startTime;
		float hop = Mathf.Abs(Mathf.Sin(elapsed * Mathf.PI / bounceTime));
		return _placedPosition + Vector3.up * (bounceHeight * hop * Mathf.Pow(0.5f, Mathf.Floor(elapsed / bounceTime)));
	}

	public void SetPerformUpdates(bool performUpdates)
	{
		_performUpdates = performUpdates;
	}
}
