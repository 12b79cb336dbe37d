// Stand-in for the game engine's camera (a perspective view: where a world point falls in the
// viewport) and its editor gizmos (lines drawn in the scene view, which is not here: drawn nowhere).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// x and y from 0 to 1 across the view, z the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			float halfWidth = halfHeight * aspect;
			return new Vector3(0.5f + p.x / (2f * halfWidth), 0.5f + p.y / (2f * halfHeight), p.z);
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
