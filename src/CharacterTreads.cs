/*
 * Scrolls the texture on a tread mesh at a rate set by a motion speed that other code supplies,
 * using the renderer material cached in Awake.
 */
using UnityEngine;

public class CharacterTreads : MonoBehaviour
{
	public Vector2 effectMagnitude = new Vector2(0.0f, 1.0f);
	public GameObject treadObject;
	
	private float _motionSpeed;
	private Material _treadMaterial;
	
	public float _pMotionSpeed
	{
		set { _motionSpeed = value; }
	}
	
	void Awake()
	{
		if (treadObject == null)
		{
			return;
		}
		
		MeshRenderer mRenderer = treadObject.GetComponent<MeshRenderer>();
		if (mRenderer)
		{
			_treadMaterial = mRenderer.material;
		}
	}
	
	void Update()
	{
		if (treadObject == null)
		{
			return;
		}
		
		if (_treadMaterial == null)
		{
			return;
		}
		
		// The offset grows by effectMagnitude times speed every frame and is not scaled by
		// deltaTime.
		_treadMaterial.mainTextureOffset += effectMagnitude * _motionSpeed;
	}
	
}
