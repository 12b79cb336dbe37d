/*
 * Drives a CharacterMecanimHandler on an Animator that has the Character controller, steps the
 * host clock frame by frame, and checks the animator parameters, layer weights and state tags it
 * leaves. A second fixture builds a trigger box wired to a Listener and checks which colliders
 * make it send its signals. The EngineTest base constructor runs first for every test, so each
 * test starts from a reset host with cheats off.
 */
using UnityEngine;
using Xunit;

public class CharacterMecanimHandlerTests : EngineTest
{
	Animator _animator;
	CharacterMecanimHandler _handler;

	/// <summary>
	/// The object stays inactive while the animator and its controller are added. Any Awake or
	/// OnEnable of the handler therefore runs only on activation, after the controller is already
	/// assigned.
	/// </summary>
	public CharacterMecanimHandlerTests()
	{
		GameObject character = new GameObject("character");
		character.SetActive(false);
		_animator = character.AddComponent<Animator>();
		// The as-cast gives null if the resource is missing or is not a controller, which leaves
		// the animator with no controller.
		_animator.runtimeAnimatorController = Resources.Load("Animators/Character") as RuntimeAnimatorController;
		_handler = character.AddComponent<CharacterMecanimHandler>();
		character.SetActive(true);
	}

	[Fact]
	public void WritesClampedParametersAndEasesLayersFoundByName()
	{
		// Each input is out of range. Speed 2 and angle -30 are expected to reach the animator
		// clamped to 1 and 0, and the special layer's target of 5 still moves its weight only at
		// the eased rate.
		_handler._pMotionSpeed = 2f;
		_handler._pMotionAngle = -30f;
		_handler._pFireLayerWeight = 1f;
		_handler._pSpecialLayerWeight = 5f;
		_handler.Die();

		// Three frames at 30 fps make 0.1 s in total.
		Host.Step(3);

		Assert.Equal(1f, _animator.GetFloat("MotionSpeed"));
		Assert.Equal(0f, _animator.GetFloat("MotionAngle"));
		Assert.True(_animator.GetBool("DeathAnim"));
		// At most 2 a second: three frames at 30 fps move a weight by 0.2.
		Assert.Equal(0.2f, _animator.GetLayerWeight(1), 3);
		Assert.Equal(0.2f, _animator.GetLayerWeight(2), 3);
		// The base layer, index 0, is expected to stay at full weight.
		Assert.Equal(1f, _animator.GetLayerWeight(0));
		// After another second the handler's fire weight field still reads the 1 it was given. The
		// easing shows only in the animator's layer weights.
		Host.Run(1f);
		Assert.Equal(1f, _handler._pFireLayerWeight);
	}

	[Fact]
	public void OneShotAndHitReactionRequestsClearOnTheirTransitionsAndTheStatesEnd()
	{
		// Both requests are made in the same frame. The first transition seen is EnterHitReaction,
		// so the hit reaction plays before the one-shot.
		_handler.TriggerOneShot(3);
		_handler.TriggerHitReaction();
		Host.Step();
		Assert.Equal(3, _animator.GetInteger("OneShotAnim"));
		Assert.True(_animator.GetAnimatorTransitionInfo(0).IsUserName("EnterHitReaction"));
		Assert.True(_handler.IsPlayingOneShotAnim());

		// Once the hit reaction transition has been taken its bool is cleared, but the one-shot
		// index stays set so it can play next.
		Host.Step();
		Assert.False(_animator.GetBool("HitReaction"));
		Assert.Equal(3, _animator.GetInteger("OneShotAnim"));
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("HitReaction"));

		Host.Step();
		Assert.True(_animator.GetAnimatorTransitionInfo(0).IsUserName("EnterOneShot"));
		Host.Step();
		// The index is cleared both on the animator and in the handler's field, and only after
		// EnterOneShot has been taken.
		Assert.Equal(0, _animator.GetInteger("OneShotAnim"));
		Assert.Equal(0, _handler.triggerOneShotAnimation);
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("OneShot"));

		// 0.6 s is expected to take the one-shot state to its end.
		Host.Run(0.6f);
		Assert.False(_handler.IsPlayingOneShotAnim(true));
	}

	[Fact]
	public void AOneShotAskedForDuringAnEarlierOneShotsTransitionStillPlays()
	{
		_handler.TriggerOneShot(1);
		Host.Step();
		Assert.True(_animator.GetAnimatorTransitionInfo(0).IsUserName("EnterOneShot"));
		// The second request arrives while the first one's EnterOneShot transition is still
		// running, and the test expects index 2 to be written rather than dropped.
		_handler.TriggerOneShot(2);
		Host.Step();
		Assert.Equal(2, _animator.GetInteger("OneShotAnim"));

		// Two more frames let the second request's transition be taken and the index cleared.
		Host.Step(2);
		Assert.Equal(0, _handler.triggerOneShotAnimation);
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("OneShot"));
		Host.Run(0.6f);
		Assert.False(_handler.IsPlayingOneShotAnim(true));
	}

	[Fact]
	public void ReadyToFireWhenTheFiringLayerCrossesAShotTimeEvenAcrossALoop()
	{
		// The checks treat elapsed seconds as the loop position, so the loop lasts one second and
		// 0.95 sits just before it wraps.
		_handler.firingAnimationShotTimes = new float[] { 0.5f, 0.95f };
		_handler.StartTrackingFireTimes();

		// At 0.4 the 0.5 shot time has not been reached. At 0.6 it has been crossed. Between 0.6
		// and 0.9 no shot time lies in the interval.
		Host.Run(0.4f);
		Assert.False(_handler.IsAnimationReadyToFire());
		Host.Run(0.2f);
		Assert.True(_handler.IsAnimationReadyToFire());
		Host.Run(0.3f);
		Assert.False(_handler.IsAnimationReadyToFire());
		// From 0.9 past the end of the loop to 0.1: the 0.95 shot was crossed.
		Host.Run(0.2f);
		Assert.True(_handler.IsAnimationReadyToFire());
	}

	[Fact]
	public void DeathHoldsOnceItHasPlayedThroughUntilTheHandlerIsReset()
	{
		Assert.False(_handler.IsDeathAnimComplete());
		_handler.Die();
		Host.Step(2);
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("Death"));
		// Death counts as complete only after the state has played through. It is not complete 0.5
		// s in but is 1.5 s in, and the Death state stays current afterwards.
		Host.Run(0.5f);
		Assert.False(_handler.IsDeathAnimComplete());
		Host.Run(1f);
		Assert.True(_handler.IsDeathAnimComplete());
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("Death"));

		// Reset clears the completion and returns the base layer to a Move-tagged state within two
		// frames.
		_handler.Reset();
		Host.Step(2);
		Assert.False(_handler.IsDeathAnimComplete());
		Assert.True(_animator.GetCurrentAnimatorStateInfo(0).IsTag("Move"));
	}

	[Fact]
	public void WithoutAControllerItOnlyWarns()
	{
		// The controller is removed after construction, so the handler finds it missing while
		// updating. The test expects a warning naming the object and no parameter written.
		_animator.runtimeAnimatorController = null;
		_handler._pMotionSpeed = 1f;
		Host.Step();
		Assert.True(Logged(LogType.Warning, "Missing RuntimeAnimator on: character"));
		Assert.Equal(0f, _animator.GetFloat("MotionSpeed"));
	}
}

public class SendSignalsOnTriggerTests : EngineTest
{
	static GameObject Box(string name, int layer, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// Wires a ReceiverItem pointing at a new Listener into the trigger's SignalSender before
	/// activation, then adds a 4-unit trigger box at the origin, reaching ±2 on each axis. The
	/// Listener is returned so that tests can count what it received.
	/// </summary>
	Listener MakeTrigger(string layerName)
	{
		Listener listener = Spawn<Listener>("door");
		SendSignalsOnTrigger trigger = Spawn<SendSignalsOnTrigger>("trigger", t =>
		{
			t.layer = layerName;
			t.signals = new SignalSender();
			ReceiverItem item = new ReceiverItem();
			item.receiver = listener.gameObject;
			t.signals.receivers = new ReceiverItem[] { item };
		});
		BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		return listener;
	}

	[Fact]
	public void AColliderOfTheNamedLayerEnteringSendsTheSignals()
	{
		Listener listener = MakeTrigger("Jedi");
		// Both boxes start 10 units from the trigger, well outside its extent.
		GameObject jedi = Box("jedi", 13, new Vector3(10, 0, 0));
		GameObject sith = Box("sith", 12, new Vector3(-10, 0, 0));

		Host.Step();
		Assert.Empty(listener.received);

		// At x = 2 the sith box's unit cube overlaps the trigger's edge, yet no signal is sent.
		sith.transform.position = new Vector3(2, 0, 0);
		Host.Step();
		Assert.Empty(listener.received);

		jedi.transform.position = new Vector3(0, 2, 0);
		// Exactly one signal is expected once the jedi box has entered.
		Host.Step(3);
		Assert.Single(listener.received);
	}

	[Fact]
	public void AnUnknownLayerNameNeverMatches()
	{
		// A name that matches no layer is expected to match nothing, not even layer 0, though both
		// boxes sit inside the trigger from the start.
		Listener listener = MakeTrigger("Jedis");
		Box("default", 0, Vector3.zero);
		Box("jedi", 13, Vector3.zero);
		Host.Step();
		Assert.Empty(listener.received);
	}
}
