using UnityEngine;

/// <summary>
/// One in each level: the map picture, the area of the level it covers, and the objectives and
/// build points the map screen marks.
/// </summary>
public class MapSystem : MonoBehaviour
{
	private static MapSystem _instance = null;

	public Texture mapTexture;
	/// <summary>
	/// The corners of the level's area that the map picture covers, on the ground plane.
	/// </summary>
	public Vector3 areaMin = new Vector3(-100f, 0f, -100f);
	public Vector3 areaMax = new Vector3(100f, 0f, 100f);
	public Transform[] objectives;
	public Transform[] bonusObjectives;
	public BuildPoint[] buildPoints;

	public static MapSystem _pInstance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Where a world position falls on the map, from 0 to 1 across its area.
	/// </summary>
	public Vector2 GetUVPosition(Vector3 position)
	{
		return new Vector2(Mathf.InverseLerp(areaMin.x, areaMax.x, position.x), Mathf.InverseLerp(areaMin.z, areaMax.z, position.z));
	}

	/// <summary>
	/// An objective is in use while its object is active in the level.
	/// </summary>
	public bool IsObjectiveInUse(int index)
	{
		return objectives[index] != null && objectives[index].gameObject.activeInHierarchy;
	}

	public bool IsBonusObjectiveInUse(int index)
	{
		return bonusObjectives[index] != null && bonusObjectives[index].gameObject.activeInHierarchy;
	}
}
