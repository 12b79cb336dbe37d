/*
 * Melee weapon that finds its saber effect in a child, marks itself MELEE, and plays random sounds
 * named by the lists that the SetUp methods fill from neuron data. Sheathing and unsheathing
 * toggle the effect, and Swing always unsheathes first. Trigger contacts count only while the
 * owner plays a one-shot animation. Alive enemy or collateral-layer characters take damage.
 * Otherwise, a saber or blunt weapon meeting an enemy's saber or blunt weapon plays an impact
 * sound, and it damages that owner only when the other weapon is not a saber.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponMelee : Weapon
{
	private bool _canReflectLazers;
	private SabreEffect _saberFX;

	/// <summary>
	/// This list is public and can be set directly; SetUpImpactSoundsFromData overwrites its
	/// contents.
	/// </summary>
	public List<string> _impactSounds;
	private List<string> _sheatheSounds = null;
	private List<string> _unsheatheSounds = null;
	private List<string> _swingSounds = null;

	public bool _pCanReflectLazers
	{
		get
		{
			return _canReflectLazers;
		}
		set
		{
			_canReflectLazers = value;
		}
	}

	protected override void Awake()
	{		
		_saberFX = GetComponentInChildren<SabreEffect>();

		// this is basically set to start in the base class
		_type = GlobalDefines.WEAPON_TYPE.MELEE;

		base.Awake();
	}

	public void Sheathe()
	{
		if (_saberFX != null && !_saberFX._pIsHolstered)
		{
			_saberFX.Holster();

			// Sound plays only when the state actually changes, so repeated calls are silent.
			if (_sheatheSounds != null && _sheatheSounds.Count > 0)
			{
				int choice = UnityEngine.Random.Range(0, _sheatheSounds.Count);
				if (SoundManager.Instance != null)
				{
					SoundManager.Instance.PlayOneShot3DSound(_sheatheSounds[choice], _pRootTransform.position);
				}
			}
		}
	}

	public void UnSheathe()
	{
		if (_saberFX != null && _saberFX._pIsHolstered)
		{
			_saberFX.Unholster();

			if (_unsheatheSounds != null && _unsheatheSounds.Count > 0)
			{
				int choice = UnityEngine.Random.Range(0, _unsheatheSounds.Count);
				if (SoundManager.Instance != null)
				{
					SoundManager.Instance.PlayOneShot3DSound(_unsheatheSounds[choice], _pRootTransform.position);
				}
			}
		}
	}

	public bool Swing()
	{
		UnSheathe();

		if (_swingSounds != null && _swingSounds.Count > 0)
		{
			// A rancor whose brain requests melee 2 plays a fixed roar instead of a random swing
			// sound.
			GlobalDefines.CHARACTER charType = _ownerCharacter._pOwnerActor._pCharacterType;
			if (charType == GlobalDefines.CHARACTER.RANCOR &&
				(_pCharacterOwner._pOwnerActor._pBrain.getRequestedMelee() == 2))
			{
				SoundManager.Instance.PlayOneShot3DSound("ch_rancor_roar", _pRootTransform.position);
			}
			else
			{
				int choice = UnityEngine.Random.Range(0, _swingSounds.Count);
				if (SoundManager.Instance != null)
				{
					SoundManager.Instance.PlayOneShot3DSound(_swingSounds[choice], _pRootTransform.position);
				}
			}
		}

		return true;
	}

	void OnTriggerEnter(Collider other)
	{
		// fizz checks
		if (other == null)
		{
			return;
		}
		if (_ownerCharacter == null)
		{
			return;
		}
		if (_ownerCharacter._pOwnerActor == null)
		{
			return;
		}

		// dont hit our own character
		if (other.gameObject.GetHashCode() == _characterOwnerGameObjectHash)
		{
			return;
		}

		// no damage or anything if not in attack mode
		if(!_ownerCharacter._pAnimIsPlayingOneShot)
		{
			return;
		}

		// get the possible character
		_dummyChar = other.gameObject.GetComponent<Character>();
		// Collateral-layer characters are hit even when they are allies. The hit direction runs
		// from the contact centre toward the actor's target position.
		if(_dummyChar != null && _dummyChar._pOwnerActor != null && _dummyChar._pOwnerActor._pIsAlive)
		{
			// character group logic
			if (ActorAllegiance.IsEnemy(_dummyChar._pAllegiance, _ownerCharacter._pAllegiance) || 
				other.gameObject.layer == GlobalDefines.GameDefines._cLayerCollateral)
			{
				_dummyChar._pOwnerActor.TakeDamage(_pDamage, _pDamageType, other.bounds.center, (_dummyChar._pOwnerActor._pTargetPos - other.bounds.center).normalized);

				// play the impact audio here
				if (SoundManager.Instance != null && _impactSounds != null && _impactSounds.Count > 0)
				{
					int choice = UnityEngine.Random.Range(0, _impactSounds.Count);
					SoundManager.Instance.PlayOneShot3DSound(_impactSounds[choice], _dummyChar.transform.position);
				}
			}
		}
		// check up your brothers
		else if (_damageType == GlobalDefines.DAMAGE_TYPE.SABER || _damageType == GlobalDefines.DAMAGE_TYPE.BLUNT)
		{
			// This branch also runs for a Character that is dead or has no actor, not only for
			// non-character colliders.
			_dummyWeapon = other.gameObject.GetComponent<Weapon>();
			if(_dummyWeapon != null)
			{
				if(_dummyWeapon._pDamageType == GlobalDefines.DAMAGE_TYPE.SABER ||
					_dummyWeapon._pDamageType == GlobalDefines.DAMAGE_TYPE.BLUNT)
				{
					if(_dummyWeapon._pCharacterOwner != null && _dummyWeapon._pCharacterOwner._pOwnerActor != null)
					{
						if(ActorAllegiance.IsEnemy(_dummyWeapon._pCharacterOwner._pAllegiance, _ownerCharacter._pAllegiance))
						{
							if (_impactSounds != null && _impactSounds.Count > 0)
							{
								if (SoundManager.Instance != null)
								{
									int choice = UnityEngine.Random.Range(0, _impactSounds.Count);
									SoundManager.Instance.PlayOneShot3DSound(_impactSounds[choice], _dummyWeapon._pRootTransform.position);
								}
							}

							// if they are not a saber, deal damage
							if(_dummyWeapon._pDamageType != GlobalDefines.DAMAGE_TYPE.SABER)
							{
								// Saber against saber only makes sound, while a blunt weapon's
								// owner takes damage from either a saber or a blunt weapon.
								_dummyWeapon._pCharacterOwner._pOwnerActor.TakeDamage(_pDamage, _pDamageType, other.bounds.center, (_dummyWeapon._pCharacterOwner._pOwnerActor._pTargetPos - other.bounds.center).normalized);
							}
						}
					}
				}
			}
		}

		// Scratch references are cleared so they do not hold objects between contacts.
		_dummyChar = null;
		_dummyWeapon = null;
	}

	protected override void OnScaleChanged(float newScale)
	{	}

	/// <summary>
	/// A null or empty list leaves the current sounds untouched; otherwise the contents are
	/// replaced by the name of each non-null neuron.
	/// </summary>
	public void SetUpImpactSoundsFromData(ref List<DeepThought.Neuron> soundList)
	{
		if (soundList == null)
		{
			return;
		}
		if (soundList.Count == 0)
		{
			return;
		}
		if (_impactSounds == null)
		{
			// The list is allocated once and reused on later calls.
			_impactSounds = new List<string>(soundList.Count);
		}
		_impactSounds.Clear();

		// go
		foreach (DeepThought.Neuron soundNeuron in soundList)
		{
			if (soundNeuron == null)
			{
				continue;
			}
			_impactSounds.Add(soundNeuron.getName());
		}
	}

	/// <summary>
	/// Same rules as for impact sounds: a null or empty input keeps the old list, and null neurons
	/// are skipped.
	/// </summary>
	public void SetUpSheatheSoundsFromData(ref List<DeepThought.Neuron> soundList)
	{
		if (soundList == null)
		{
			return;
		}
		if (soundList.Count == 0)
		{
			return;
		}
		if (_sheatheSounds == null)
		{
			_sheatheSounds = new List<string>(soundList.Count);
		}
		_sheatheSounds.Clear();

		// go
		foreach (DeepThought.Neuron soundNeuron in soundList)
		{
			if (soundNeuron == null)
			{
				continue;
			}
			_sheatheSounds.Add(soundNeuron.getName());
		}
	}

	/// <summary>
	/// Same rules as for impact sounds: a null or empty input keeps the old list, and null neurons
	/// are skipped.
	/// </summary>
	public void SetUpUnsheatheSoundsFromData(ref List<DeepThought.Neuron> soundList)
	{
		if (soundList == null)
		{
			return;
		}
		if (soundList.Count == 0)
		{
			return;
		}
		if (_unsheatheSounds == null)
		{
			_unsheatheSounds = new List<string>(soundList.Count);
		}
		_unsheatheSounds.Clear();

		// go
		foreach (DeepThought.Neuron soundNeuron in soundList)
		{
			if (soundNeuron == null)
			{
				continue;
			}
			_unsheatheSounds.Add(soundNeuron.getName());
		}
	}

	/// <summary>
	/// Swing reads this list, and swing sounds play only when it is non-empty.
	/// </summary>
	public void SetUpSwingSoundsFromData(ref List<DeepThought.Neuron> soundList)
	{
		if (soundList == null)
		{
			return;
		}
		if (soundList.Count == 0)
		{
			return;
		}
		if (_swingSounds == null)
		{
			_swingSounds = new List<string>(soundList.Count);
		}
		_swingSounds.Clear();
		
		// go
		foreach (DeepThought.Neuron soundNeuron in soundList)
		{
			if (soundNeuron == null)
			{
				continue;
			}
			_swingSounds.Add(soundNeuron.getName());
		}
	}
}
