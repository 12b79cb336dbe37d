using UnityEngine;

/// <summary>
/// The blade of a melee weapon, on a child of it: holstered, its renderers (its own and its
/// children's) are hidden; unholstered, shown. It starts holstered.
/// </summary>
public class SabreEffect : MonoBehaviour
{
	private bool _isHolstered;

	public bool _pIsHolstered
	{
		get { return _isHolstered; }
	}

	void Awake()
	{
		Holster();
	}

	public void Holster()
	{
		_isHolstered = true;
		ShowBlade(false);
	}

	public void Unholster()
	{
		_isHolstered = false;
		ShowBlade(true);
	}

	private void ShowBlade(bool show)
	{
		foreach (Renderer blade in GetComponentsInChildren<Renderer>(true))
		{
			blade.enabled = show;
		}
	}
}
