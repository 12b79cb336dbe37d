/*
 * Exercises scene scripts through the EngineTest host: choosing and laying out a splash image,
 * scrolling a tread texture, pooling prefabs, returning pickups to a pool after a delay, and
 * sending signals. Each test spawns a component with Spawn, whose callback fills its public
 * fields, then moves time on with Host.Step for frames or Host.Run for seconds. It then checks
 * draws, transforms, activity, logs or what a Listener recorded. Listener is the receiver for the
 * signal tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SplashScreenTests : EngineTest
{
	[Fact]
	public void PicksTheNearestAspectAndDrawsItCentred()
	{
		// The screen is about 1.78 wide per unit of height, the 1024x768 image about 1.33 and the
		// 1920x1080 image exactly 1.78, so the wide image is the expected pick.
		Host.SetScreenSize(1920, 1080);
		Texture2D square = new Texture2D(1024, 768);
		Texture2D wide = new Texture2D(1920, 1080);
		SplashScreen splash = Spawn<SplashScreen>("splash", s => s.splashImages = new Texture2D[] { square, wide });

		Host.Step();

		// Two draws are expected per step: first a full-screen rect with some texture other than
		// the chosen image, then the chosen image.
		Assert.Equal(2, Host.Draws.Count);
		Assert.Equal(new Rect(0, 0, 1920, 1080), Host.Draws[0].Key);
		Assert.NotSame(wide, Host.Draws[0].Value);
		Assert.Same(wide, Host.Draws[1].Value);
		Assert.Same(splash, SplashScreen.Instance);
	}

	[Fact]
	public void ScalesToFillOneAxisAndFollowsTheResolution()
	{
		Host.SetScreenSize(1920, 1080);
		Texture2D square = new Texture2D(1024, 768);
		Spawn<SplashScreen>("splash", s => s.splashImages = new Texture2D[] { square });

		Host.Step();
		// Worked fit for 1024x768 on 1920x1080: height limits, so the scale is 1080/768 = 1.40625,
		// the width is 1024 x 1.40625 = 1440, and it is centred at (1920 - 1440) / 2 = 240.
		Assert.Equal(new Rect(240, 0, 1440, 1080), Host.Draws[1].Key);

		// On 1024x1536 the width limits instead: scale 1, height 768, centred at (1536 - 768) / 2
		// = 384. The rect is worked out again on the next step.
		Host.SetScreenSize(1024, 1536);
		Host.Step();
		Assert.Equal(new Rect(0, 384, 1024, 768), Host.Draws[1].Key);
	}

	[Fact]
	public void ANewSplashReplacesTheOld()
	{
		Texture2D image = new Texture2D(4, 3);
		SplashScreen first = Spawn<SplashScreen>("first", s => s.splashImages = new Texture2D[] { image });
		SplashScreen second = Spawn<SplashScreen>("second", s => s.splashImages = new Texture2D[] { image });

		Host.Step();

		// Unity's overloaded == makes a destroyed object equal null, so this shows the first
		// splash was destroyed once the second arrived.
		Assert.True(first == null);
		Assert.Same(second, SplashScreen.Instance);
	}
}

public class CharacterTreadsTests : EngineTest
{
	[Fact]
	public void TreadsScrollByMotionSpeedEachFrame()
	{
		GameObject tread = new GameObject("tread");
		MeshRenderer meshRenderer = tread.AddComponent<MeshRenderer>();
		CharacterTreads treads = Spawn<CharacterTreads>("tank", t => t.treadObject = tread);
		treads._pMotionSpeed = 0.5f;

		Host.Step(2);

		// Two frames at a motion speed of 0.5 give a y offset of 1 and leave x at 0.
		Assert.Equal(new Vector2(0f, 1f), meshRenderer.material.mainTextureOffset);
	}
}

public class PrefabPoolTests : EngineTest
{
	/// <summary>
	/// Builds a pool with one entry; the GetObject calls look it up by the prefab's name.
	/// </summary>
	static PrefabPool MakePool(GameObject prefab, int size)
	{
		PrefabPool.PrefabSpawnerInfo info = new PrefabPool.PrefabSpawnerInfo();
		info.sourcePrefab = prefab;
		info.poolSize = size;
		return Spawn<PrefabPool>("pool", p => p.prefabList = new PrefabPool.PrefabSpawnerInfo[] { info });
	}

	[Fact]
	public void HandsOutFreeInstancesUntilFullAndTakesThemBack()
	{
		GameObject prefab = new GameObject("stud");
		PrefabPool pool = MakePool(prefab, 2);

		GameObject a = pool.GetObject("stud", new Vector3(1, 2, 3), Quaternion.identity);
		GameObject b = pool.GetObject("stud", Vector3.zero, Quaternion.identity);
		Assert.NotNull(a);
		Assert.NotSame(a, b);
		Assert.NotSame(prefab, a);
		Assert.True(a.activeSelf);
		Assert.Null(a.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
		// With both instances out, a third request returns null rather than growing the pool.
		Assert.Null(pool.GetObject("stud", Vector3.zero, Quaternion.identity));

		// Freeing deactivates the instance and parks it under the pool's transform, and it is the
		// next one handed out.
		pool.FreeObject(a);
		Assert.False(a.activeSelf);
		Assert.Same(pool.transform, a.transform.parent);
		Assert.Same(a, pool.GetObject("stud", Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void AnUnknownPoolGivesNothing()
	{
		PrefabPool pool = MakePool(new GameObject("stud"), 1);
		Assert.Null(pool.GetObject("brick", Vector3.zero, Quaternion.identity));
		Assert.True(Logged(LogType.Error, "Unknown Pool Name: brick"));
	}
}

public class DelayedPickupDestroyTests : EngineTest
{
	GameObject _prefab;
	PrefabPool _pool;

	/// <summary>
	/// xUnit builds a new instance for each test, so each gets a fresh pool of two clones whose
	/// delay is 3 s.
	/// </summary>
	public DelayedPickupDestroyTests()
	{
		_prefab = new GameObject("pickup");
		_prefab.SetActive(false);
		_prefab.AddComponent<DelayedPickupDestroy>().delay = 3f;
		PrefabPool.PrefabSpawnerInfo info = new PrefabPool.PrefabSpawnerInfo();
		info.sourcePrefab = _prefab;
		info.poolSize = 2;
		_pool = Spawn<PrefabPool>("pool", p => p.prefabList = new PrefabPool.PrefabSpawnerInfo[] { info });
	}

	[Fact]
	public void FreesToThePoolAfterTheDelay()
	{
		GameObject pickup = _pool.GetObject("pickup", Vector3.zero, Quaternion.identity);

		// 2.9 s is just under the 3 s delay; the next 0.2 s crosses it.
		Host.Run(2.9f);
		Assert.True(pickup.activeSelf);
		Host.Run(0.2f);
		Assert.False(pickup.activeSelf);
	}

	[Fact]
	public void AnOverrideReplacesTheDefaultTimer()
	{
		GameObject pickup = _pool.GetObject("pickup", Vector3.zero, Quaternion.identity);
		pickup.GetComponent<DelayedPickupDestroy>().OverrideDelay(5f);

		// At 3.1 s the default timer would have fired; the 5 s override keeps the pickup active
		// until past 5 s.
		Host.Run(3.1f);
		Assert.True(pickup.activeSelf);
		Host.Run(2f);
		Assert.False(pickup.activeSelf);
	}

	[Fact]
	public void AShorterOverrideFreesOnce()
	{
		GameObject pickup = _pool.GetObject("pickup", Vector3.zero, Quaternion.identity);
		pickup.GetComponent<DelayedPickupDestroy>().OverrideDelay(2f);
		Host.Run(2.05f);
		Assert.False(pickup.activeSelf);

		// Handed out again before the old default timer would have run out.
		GameObject again = _pool.GetObject("pickup", Vector3.zero, Quaternion.identity);
		// 3.55 s have now passed since the first hand-out, more than the 3 s default, yet the
		// pickup handed out again is still active.
		Host.Run(1.5f);
		Assert.True(again.activeSelf);
	}
}

public class Listener : MonoBehaviour
{
	/// <summary>
	/// Holds Time.time for each OnSignal in arrival order; Open adds -1 instead, so a test can tell
	/// which action was sent.
	/// </summary>
	public List<float> received = new List<float>();

	void OnSignal()
	{
		received.Add(Time.time);
	}

	void Open()
	{
		received.Add(-1f);
	}
}

public class SignalTests : EngineTest
{
	/// <summary>
	/// Builds one receiver entry; the action defaults to OnSignal, the message Listener timestamps.
	/// </summary>
	static ReceiverItem To(GameObject receiver, float delay, string action = "OnSignal")
	{
		ReceiverItem item = new ReceiverItem();
		item.receiver = receiver;
		item.delay = delay;
		item.action = action;
		return item;
	}

	[Fact]
	public void OnAwakeSendsImmediateAndDelayedSignals()
	{
		Listener now = Spawn<Listener>("now");
		Listener later = Spawn<Listener>("later");
		Spawn<SendSignalsOnAwake>("sender", s =>
		{
			s.signals = new SignalSender();
			s.signals.receivers = new ReceiverItem[] { To(now.gameObject, 0f, "Open"), To(later.gameObject, 1f) };
		});

		// The zero-delay Open signal has already arrived when Spawn returns, before any frame has
		// run; the 1 s signal has not.
		Assert.Equal(new List<float> { -1f }, now.received);
		Assert.Empty(later.received);
		Host.Run(1.1f);
		Assert.Single(later.received);
		// The delayed signal lands between 1 s and 1.05 s, leaving room for a frame's lag.
		Assert.InRange(later.received[0], 1f, 1.05f);
	}

	[Fact]
	public void ARelayForwardsAndOnlyOnceSendsOnce()
	{
		Listener end = Spawn<Listener>("end");
		SendSignalsOnSignal relay = Spawn<SendSignalsOnSignal>("relay", s =>
		{
			s.signals = new SignalSender();
			s.signals.onlyOnce = true;
			s.signals.receivers = new ReceiverItem[] { To(end.gameObject, 0f) };
		});

		// The relay gets OnSignal twice, but with onlyOnce set it forwards only the first.
		relay.gameObject.SendMessage("OnSignal");
		relay.gameObject.SendMessage("OnSignal");

		Assert.Single(end.received);
	}
}
