using UnityEngine;

/// <summary>
/// The level's camera: sets itself as GlobalInGameData._pActiveCamera when it wakes, and answers
/// whether a point is on screen and which ways are forward and right flat on the ground.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
	private Camera _camera;

	public Vector3 _pFlatDirForward
	{
		get { return Flatten(transform.forward); }
	}

	public Vector3 _pFlatDirRight
	{
		get { return Flatten(transform.right); }
	}

	void Awake()
	{
		_camera = GetComponent<Camera>();
		GlobalInGameData._pActiveCamera = this;
	}

	public bool IsInViewport(ref Vector3 position)
	{
		Vector3 point = _camera.WorldToViewportPoint(position);
		return point.z > 0f && point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
	}

	private static Vector3 Flatten(Vector3 direction)
	{
		direction.y = 0f;
		return direction.normalized;
	}
}
