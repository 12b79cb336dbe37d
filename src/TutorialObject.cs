using UnityEngine;

/// <summary>
/// A level object the tutorial and mission prompts refer to by id: a helper arrow, a target, a
/// spawner. It registers itself with the TutorialSystem when it starts.
/// </summary>
public class TutorialObject : MonoBehaviour
{
	public string objectID;

	void Start()
	{
		if (TutorialSystem.Instance != null)
		{
			TutorialSystem.Instance.RegisterTutorialObject(this);
		}
	}

	/// <summary>
	/// Shows or hides the object's visuals; the object itself stays active.
	/// </summary>
	public void Enable(bool show)
	{
		foreach (Renderer objRenderer in GetComponentsInChildren<Renderer>(true))
		{
			objRenderer.enabled = show;
		}
	}
}
