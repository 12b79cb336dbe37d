/*
 * Drives a Mecanim Animator from gameplay requests. Callers set speed, angle, layer weights and
 * trigger flags through its properties and methods, and Update pushes them into Animator
 * parameters each frame, then tweens the firing and special layer weights. Awake must run first,
 * since it caches the Animator and finds the layer indices by name. One-shot and hit-reaction
 * requests are held as fields until Update sees the matching named transition and clears the
 * parameter. Update turns a controllable transform toward a look target, and during death
 * LateUpdate blends it away from that target as the state progresses.
 */
using UnityEngine;

public class CharacterMecanimHandler : MonoBehaviour
{
	public Transform controllableTransform;
	public Transform lookAt;

	private const string FIRING_LAYER_NAME = "FiringLayer";
	private const string SPECIAL_CASE_LAYER_NAME = "SpecialCaseLayer";

	public float controllableTransformSmoothing = 0.1f;
	private const float _cFireLayerTweenTime = 0.5f;

	private int movementStateNameHash;
	/// <summary>
	/// Normalized 0..1 points in the firing loop at which a shot may fire; null or empty turns shot
	/// syncing off.
	/// </summary>
	public float[] firingAnimationShotTimes; // Shot times defined by the user
	private int firingLayer;
	/// <summary>
	/// -1 means no layer named SpecialCaseLayer was found, which makes UpdateSpecialLayer do
	/// nothing.
	/// </summary>
	private int specialLayer = -1;
	/// <summary>
	/// Set by TriggerOneShot and cleared at the end of every Update, so it only guards the one-shot
	/// parameter in the first Update after a request.
	/// </summary>
	private bool oneShotRequested;
	public int triggerOneShotAnimation;
	public bool usesBespokeLoopingAnims;
	public int triggerBespokeLoopingAnim;
	public bool hitReaction;
	public bool deathAnim;
	public bool debugFiringTimes;

	private Animator _animator;
	private Vector3 _controllableTransformDefaultOrientation;
	/// <summary>
	/// Wrapped normalized time of layer index 1 at the last check; a shot is ready when a shot time
	/// lies between it and the new sample.
	/// </summary>
	private float _lastFiringShotSample;
	/// <summary>
	/// The actual weight moves toward the requested one by a capped step each frame; the getter
	/// returns the actual weight and the setter stores the request.
	/// </summary>
	private float _firingLayerWeightActual;
	private float _firingLayerWeightRequested;
    private float _specialLayerWeightActual;
    private float _specialLayerWeightRequested;
	private float _motionSpeed;
	private float _animAngle;

    public float _pGetAnimTime()
    {
        // Drops whole loops, so a normalized time of 2.3 gives 0.3.
        return _animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f;
    }

	public bool _pHasCoontrollableTransform
	{
		get { return controllableTransform != null; }
	}

	public Transform _pLookOrigin
	{
		get { return controllableTransform; }
	}

	public float _pMotionSpeed
	{
		set { _motionSpeed = value; }
	}
	
	public float _pMotionAngle
	{
		set { _animAngle = value; }
	}

	public float _pFireLayerWeight
	{
		get { return _firingLayerWeightActual; }
		set { _firingLayerWeightRequested = value; }
	}

    public float _pSpecialLayerWeight    
    {
        get { return _specialLayerWeightActual; }
        set { _specialLayerWeightRequested = value; }
    }
	
	void Awake ()
	{
		_animator = GetComponent<Animator>();
		if (_animator)
		{
			int layerCount = _animator.layerCount;
			// If several layers share a name, the last match wins; with no FiringLayer match,
			// firingLayer stays 0.
			for (int i = 0; i < layerCount; i++)
			{
				if (_animator.GetLayerName(i) == FIRING_LAYER_NAME)
				{
					firingLayer = i;
				}
				if (_animator.GetLayerName(i) == SPECIAL_CASE_LAYER_NAME)
				{
					specialLayer = i;
				}
			}
		}
		if (controllableTransform != null)
		{
			_controllableTransformDefaultOrientation = controllableTransform.forward;
		}
		// This hash is computed but never read.
		movementStateNameHash = Animator.StringToHash("Axial Style");
	}
	
	public void SetLookAt(Transform lookTransform)
	{
		lookAt = lookTransform;
	}
	
	public void TriggerOneShot(int id)
	{
		triggerOneShotAnimation = id;
		oneShotRequested = true;
	}

    public void TriggerOneShotIfNotInTransition(int id)
    {
        // Only queues the one-shot when layer 0 is not blending, so a request made during a
        // transition is dropped.
        if (!_animator.IsInTransition(0))
        {
            TriggerOneShot(id);
        }
    }

	public bool IsPlayingOneShotAnim(bool includeTransition = false)
	{
		if (_animator == null)
		{
			return false;
		}
		
		// Any layer 0 state not tagged Move counts as a one-shot. During a transition the
		// destination state decides, unless includeTransition makes every transition count.
		if (!_animator.IsInTransition(0))
		{
			if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Move"))
			{
				return false;
			}
		}
		else
		{
			if (includeTransition)
			{
				return true;
			}			
			if (_animator.GetNextAnimatorStateInfo(0).IsTag("Move"))
			{
				return false;
			}
		}
		return true;
	}
	
	public bool UsesFiringAnimationSync()
	{
		return !(firingAnimationShotTimes == null || firingAnimationShotTimes.Length == 0);
	}
	
	public void StartTrackingFireTimes()
	{
		if (firingAnimationShotTimes == null || firingAnimationShotTimes.Length == 0)
		{
			return;
		}
		
		// Sample the current time so when we start checking it it's not a big jump
		_lastFiringShotSample = Mathf.Repeat(_animator.GetCurrentAnimatorStateInfo(1).normalizedTime, 1.0f);
	}
	
	public bool IsAnimationReadyToFire()
	{
		// With no shot times defined, firing is always allowed
		if (firingAnimationShotTimes == null || firingAnimationShotTimes.Length == 0)
		{
			return true;
		}
		
		// Mathf.Repeat keeps the sample in 0..1 even after several loops.
		float sample = Mathf.Repeat(_animator.GetCurrentAnimatorStateInfo(1).normalizedTime, 1.0f);

		float overlap = 0.0f;
		// A sample smaller than the last one means the loop wrapped. The previous sample is kept
		// as overlap and the window restarts at 0, so the check covers two spans, 0..sample and
		// overlap..1.
		if (sample < _lastFiringShotSample)
		{
			// Accumulate the time since the start time so we can do match checking
			overlap = _lastFiringShotSample;
			
			// Reset the lastfiring shot sample
			_lastFiringShotSample = 0.0f;
		}

		bool ready = false;
		for (int i = 0; i < firingAnimationShotTimes.Length; i++)
		{
			if (_lastFiringShotSample <= firingAnimationShotTimes[i] && sample >= firingAnimationShotTimes[i])
			{
				// Check for crossing several fire times in this frame
				ready = true;
				break;
			}
			// Check for looping and because of it crossing a fire time
			// This only occurs when the loop has happened
			if (overlap != 0.0f)
			{
				// With shot times {0.25, 0.75}, a last sample of 0.6 and a new sample of 0.1 give
				// overlap 0.6, and 0.6 <= 0.75 marks ready; a last sample of 0.9 matches neither
				// span and returns false.
				if (overlap <= firingAnimationShotTimes[i])
				{
					ready = true;
					break;
				}
			}
		}
		
		// Stored on every call, ready or not, so each call only looks at the time passed since the
		// previous call.
		_lastFiringShotSample = sample;
		
		return ready;
	}
	
	public void TriggerHitReaction()
	{
		hitReaction = true;
	}
	
	public void TriggerBespokeLoopingAnim(int id)
	{
		triggerBespokeLoopingAnim = id;
	}
	
	public void Die()
	{
		deathAnim = true;
	}
	
	public bool IsDeathAnimComplete()
	{
		if (!deathAnim)
		{
			return false;
		}

		if (!_animator.IsInTransition(0))
		{
			// Outside a transition, a normalized time of 1 or more means the death state has
			// played through at least once.
			if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				return true;
			}
		}
        
		return false;
	}

	public void Reset()
	{
		deathAnim = false;
		hitReaction = false;
		_animAngle = 0;
		_motionSpeed = 0;
		// Only the requested weights are zeroed; the actual weights tween down over the following
		// Updates.
		_firingLayerWeightRequested = 0;
        _specialLayerWeightRequested = 0;
		triggerOneShotAnimation = 0;
		triggerBespokeLoopingAnim = 0;
	}
	
	void Update ()
	{
		if (_animator == null)
		{
			return;
		}
		
		if (_animator.runtimeAnimatorController == null)
		{
            Debug.LogWarning("Missing RuntimeAnimator on: " + gameObject.name);
			return;
		}
		
		// Clamped here rather than in the setters, so out-of-range values never reach the
		// Animator.
		_animAngle = Mathf.Clamp(_animAngle, 0f, 360f);
		_motionSpeed = Mathf.Clamp(_motionSpeed, 0f, 1f);
		
		_animator.SetFloat("MotionSpeed", _motionSpeed);

		if (controllableTransform != null && !deathAnim)
		{
			if (lookAt != null)
			{
				Vector3 lookDir = lookAt.position - controllableTransform.position;
				lookDir.Normalize();
				// The lerp factor is deltaTime times smoothing, so with a deltaTime of 0.02 each
				// frame covers 0.002 of the remaining turn.
				controllableTransform.forward = Vector3.Lerp(controllableTransform.forward, lookDir, Time.deltaTime * controllableTransformSmoothing);
			}
			else
			{
				// Without a look target the default direction follows the root's forward each
				// frame, so the controllable transform eases back to face the body.
				_controllableTransformDefaultOrientation = transform.forward;
				controllableTransform.forward = Vector3.Lerp(controllableTransform.forward, _controllableTransformDefaultOrientation, Time.deltaTime * controllableTransformSmoothing);
			}
		}

		if (hitReaction)
		{			
			_animator.SetBool("HitReaction", true);
			// The local flag is cleared at once, but the Animator bool stays true until the
			// EnterHitReaction transition is seen below.
			hitReaction = false;
		}

		if (triggerOneShotAnimation != 0)
		{
			_animator.SetInteger("OneShotAnim", triggerOneShotAnimation);
		}

		_animator.SetBool("DeathAnim", deathAnim);

		if (_animator.IsInTransition(0))
		{	
			AnimatorTransitionInfo atInfo = _animator.GetAnimatorTransitionInfo(0);
			if (atInfo.IsUserName("EnterHitReaction"))
			{
				_animator.SetBool("HitReaction", false);
			}
			else if (atInfo.IsUserName("EnterOneShot"))
			{
				// Once the one-shot transition starts, the parameter is zeroed so the animation
				// does not restart; the request flag spares it only in the Update that follows a
				// request.
				if (!oneShotRequested)
				{
					triggerOneShotAnimation = 0;
					_animator.SetInteger("OneShotAnim", 0);
				}
			}
		}
		oneShotRequested = false;

		if (usesBespokeLoopingAnims)
		{
			_animator.SetInteger("BespokeLoopingAnim", triggerBespokeLoopingAnim);
		}

		_animator.SetFloat("MotionAngle", _animAngle);
		
		
		UpdateFiringLayer();
        UpdateSpecialLayer();
	}

	void LateUpdate ()
	{
		// Update the forward pointing of the controllable transform
		if (deathAnim && controllableTransform != null && lookAt != null)
		{
			AnimatorStateInfo state;
			// During a transition the destination state's progress is used, so the blend follows
			// the death state being entered.
			if (_animator.IsInTransition(0))
			{
				state = _animator.GetNextAnimatorStateInfo(0);
			}
			else
			{
				state = _animator.GetCurrentAnimatorStateInfo(0); 
			}		
			Vector3 lookDir = lookAt.position - controllableTransform.position;
			lookDir.Normalize();
			// At normalized time 0 the transform points straight at the target. As the time nears
			// 1 it keeps its current forward, and Lerp clamps any value past 1.
			controllableTransform.forward = Vector3.Lerp(lookDir, controllableTransform.forward, state.normalizedTime);
		}
	}

    void UpdateSpecialLayer()
    {
        if (specialLayer == -1)
        {
            return;
        }

        _specialLayerWeightRequested = Mathf.Clamp(_specialLayerWeightRequested, 0.0f, 1.0f);
        if (_specialLayerWeightActual != _specialLayerWeightRequested)
        {
            float diff = _specialLayerWeightRequested - _specialLayerWeightActual;
            // The step is 2 per second: with a deltaTime of 0.02 the weight moves at most 0.04 per
            // frame, so a full change from 0 to 1 takes 0.5 seconds.
            float moveAmount = (1.0f / _cFireLayerTweenTime) * Time.deltaTime;
            _specialLayerWeightActual += Mathf.Clamp(diff, -moveAmount, moveAmount);
        }
		
		_specialLayerWeightActual = Mathf.Clamp(_specialLayerWeightActual, 0.0f, 1.0f);
		_animator.SetLayerWeight(specialLayer, _specialLayerWeightActual);
    }

	void UpdateFiringLayer()
	{
		_firingLayerWeightRequested = Mathf.Clamp(_firingLayerWeightRequested, 0.0f, 1.0f);
		if (_firingLayerWeightActual != _firingLayerWeightRequested)
		{
			float diff = _firingLayerWeightRequested - _firingLayerWeightActual;
			float moveAmount = (1.0f / _cFireLayerTweenTime) * Time.deltaTime;
			_firingLayerWeightActual += Mathf.Clamp(diff, -moveAmount, moveAmount);
		}
		
		_firingLayerWeightActual = Mathf.Clamp(_firingLayerWeightActual, 0.0f, 1.0f);
		_animator.SetLayerWeight(firingLayer, _firingLayerWeightActual);
	}
	
	public void SetAnimationFloat(string paramName, float value)
	{
		// Returns without effect when Awake found no Animator.
		if (_animator == null)
		{
			return;
		}
		_animator.SetFloat(paramName, value);
	}	
	
}
