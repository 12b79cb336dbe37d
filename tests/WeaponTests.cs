using System;
using System.Collections.Generic;
using System.Reflection;
using DeepThought;
using GlobalDefines;
using UnityEngine;
using Xunit;

public class DamageRecorder : MonoBehaviour
{
	public float damage;

	void TakeDamage(float amount) { damage += amount; }
}

/// <summary>
/// A level in play, with the start scene's pool of studs and hit effects; cheats, rank and
/// currency are put back after each test.
/// </summary>
public abstract class CombatTest : LevelTest, IDisposable
{
	protected CombatTest()
	{
		// Into the level, as the loading screen leads there: the menu screens would freeze time.
		Facades<FlowFacade>.Instance.FollowLink("Game");
	}

	public void Dispose()
	{
		CheatMonitor._pInstance.DisableAllCheats();
		GlobalInGameData._pRankPlayerCurrent = 1;
		GlobalInGameData._pCurrency = 0;
	}

	protected static BoxCollider Box(GameObject go, float depth = 1f)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(1f, 1f, depth);
		return box;
	}

	protected static GameObject Thing(string name, int layer, float x)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = new Vector3(x, 0f, 0f);
		return go;
	}
}

public class AmmoTests : CombatTest
{
	static Ammo Fire(AMMO type, float x, int ownerLayer)
	{
		Ammo shot;
		AmmoPool._pInstance.GetAmmoInstance(type, 7, out shot);
		shot.transform.position = new Vector3(x, 0f, 0f);
		shot.transform.forward = Vector3.right;
		shot.SetScale(1f);
		shot.Shoot(7, 30f, 10f, ownerLayer);
		return shot;
	}

	[Fact]
	public void APooledShotFindsItsTargetTravelsDamagesItOnArrivalAndGoesBackToThePool()
	{
		Actor dooku = Create(CHARACTER.DOOKU, 10f, true);
		Box(dooku._pCharacter.gameObject);

		Ammo shot = Fire(AMMO.LASER_RED, 0f, GameDefines._cLayerJedi);
		Host.Step(9);
		Assert.Equal(9f, shot.transform.position.x, 3);
		Assert.True(dooku._pIsAlive);
		// The shot checks the distance it has come before it moves on: it arrives a frame later.
		Host.Step(2);
		Assert.False(dooku._pIsAlive);
		Assert.False(shot.gameObject.activeSelf);

		Ammo again;
		AmmoPool._pInstance.GetAmmoInstance(AMMO.LASER_RED, 8, out again);
		Assert.Same(shot, again);
		AmmoPool._pInstance.GetAmmoInstance(AMMO.INVALID_AMMO, 8, out again);
		Assert.Null(again);
	}

	[Fact]
	public void AShotAtAWallIsFreedAtOnceAndAReflectingActorSendsItBackWithLessDamage()
	{
		GameObject wall = Thing("wall", GameDefines._cLayerWalls, 5f);
		Box(wall);
		Assert.False(Fire(AMMO.LASER_BLUE, 0f, GameDefines._cLayerSith).gameObject.activeSelf);
		wall.SetActive(false);

		// Yoda goes into play holding a saber that reflects lasers.
		Character held = null;
		CharacterPool._pInstance.GetCharacterOfType(CHARACTER.YODA, 900, ref held);
		GameObject saber = new GameObject("saber");
		saber.transform.parent = held.transform;
		saber.AddComponent<WeaponMelee>()._pCanReflectLazers = true;
		CharacterPool._pInstance.FreeCharacterOfType(CHARACTER.YODA, 900);
		Actor yoda = Create(CHARACTER.YODA, 5f, false);
		Box(yoda._pCharacter.gameObject);
		// A Sith turret with no actor takes its damage by message as the shot sets off back.
		GameObject turret = Thing("turret", GameDefines._cLayerSith, 0f);
		Box(turret, 6f);
		DamageRecorder recorder = turret.AddComponent<DamageRecorder>();

		Ammo shot = Fire(AMMO.LASER_RED, 1f, GameDefines._cLayerSith);
		Host.Step(5);
		Assert.True(yoda._pIsAlive);
		Assert.Equal(7f, recorder.damage, 3);
		Assert.Contains("Lightsaber_ClashShort", Host.SoundsPlayed);
		Assert.NotNull(GameObject.Find("minifigHitFX"));
		Assert.False(Logged(LogType.Error, "Unknown Pool Name"));
		Assert.True(Logged(LogType.Warning, "does not have an actor component! - turret"));
		Host.Step(6);
		Assert.False(shot.gameObject.activeSelf);
	}
}

public class WeaponMeleeTests : CombatTest
{
	Actor _rex;
	Actor _dooku;
	Animator _animator;
	Character _owner;
	WeaponMelee _saber;

	public WeaponMeleeTests()
	{
		_rex = Create(CHARACTER.REX, 0f, false);
		_dooku = Create(CHARACTER.DOOKU, 3f, true);
		Box(_dooku._pCharacter.gameObject);

		GameObject owner = new GameObject("owner");
		owner.SetActive(false);
		_animator = owner.AddComponent<Animator>();
		_animator.runtimeAnimatorController = new RuntimeAnimatorController(new string[] { "Base" });
		owner.AddComponent<CharacterMecanimHandler>();
		_owner = owner.AddComponent<Character>();
		owner.SetActive(true);
		_owner._pOwnerActor = _rex;
		_owner._pAllegiance = ALLEGIANCE.JEDI;
		_owner._pGroup = GROUP.TROOP;
		_saber = Melee("saber", DAMAGE_TYPE.SABER, _owner);
		List<Neuron> impact = Sounds("Lightsaber_ClashShort");
		_saber.SetUpImpactSoundsFromData(ref impact);
		Host.SoundsPlayed.Clear();
	}

	static WeaponMelee Melee(string name, DAMAGE_TYPE type, Character owner)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		Box(go).isTrigger = true;
		GameObject blade = new GameObject("blade");
		blade.transform.parent = go.transform;
		blade.AddComponent<MeshRenderer>();
		blade.AddComponent<SabreEffect>();
		WeaponMelee weapon = go.AddComponent<WeaponMelee>();
		go.SetActive(true);
		weapon._pDamageType = type;
		weapon._pDamage = 10f;
		weapon._pCharacterOwner = owner;
		weapon._pCharacterGameObjectHash = owner.gameObject.GetHashCode();
		return weapon;
	}

	static List<Neuron> Sounds(params string[] names)
	{
		List<Neuron> list = new List<Neuron>();
		foreach (string name in names)
		{
			list.Add(new Neuron(null, new CreationParameters { name = name }));
		}
		list.Add(null);
		return list;
	}

	[Fact]
	public void AttachesAtItsMarkerSwingsAndHitsAnEnemyOnlyDuringAnAttack()
	{
		Transform grip = new GameObject("grip").transform;
		grip.parent = _saber.transform;
		grip.localPosition = new Vector3(0f, 0f, -0.5f);
		typeof(Weapon).GetField("_attachMarker", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_saber, grip);
		Transform hand = new GameObject("hand").transform;
		hand.parent = _owner.transform;
		hand.position = new Vector3(0f, 1f, 0f);
		_saber.AttachWeaponToMarker(ref hand, 2f);
		Assert.Same(hand, _saber.transform.parent);
		Assert.Equal(hand.position, grip.position);
		Assert.Equal(new Vector3(2f, 2f, 2f), _saber.transform.lossyScale);

		List<Neuron> unsheathe = Sounds("gu_select_01"), swing = Sounds("gu_select_02"), sheathe = Sounds("gu_back_01");
		_saber.SetUpUnsheatheSoundsFromData(ref unsheathe);
		_saber.SetUpSwingSoundsFromData(ref swing);
		_saber.SetUpSheatheSoundsFromData(ref sheathe);
		SabreEffect blade = _saber.GetComponentInChildren<SabreEffect>();
		Assert.True(blade._pIsHolstered);
		Assert.True(_saber.Swing());
		Assert.True(blade.renderer.enabled);

		_animator.SetState(0, "Move", 1f);
		_saber.transform.position = _dooku.transform.position;
		Host.Step();
		Assert.True(_dooku._pIsAlive);
		_saber.transform.position = new Vector3(0f, 10f, 0f);
		Host.Step();
		_animator.SetState(0, "Attack", 1f);
		_saber.transform.position = _dooku.transform.position;
		Host.Step();
		Assert.False(_dooku._pIsAlive);

		_saber.Sheathe();
		Assert.False(blade.renderer.enabled);
		Assert.Equal(new string[] { "gu_select_01", "gu_select_02", "Lightsaber_ClashShort", "gu_back_01" }, Host.SoundsPlayed);
	}

	[Fact]
	public void DamageTakesTheRankTableAndCheatsOnlyForThePlayersSquad()
	{
		GlobalInGameData._pRankPlayerCurrent = 9;
		Assert.Equal(18f, _saber._pDamage, 3);
		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.DOUBLE_DAMAGE);
		Assert.Equal(36f, _saber._pDamage, 3);
		// The rank table has no row for static units.
		_owner._pGroup = GROUP.STATIC;
		Assert.Equal(20f, _saber._pDamage, 3);
		_owner._pAllegiance = ALLEGIANCE.SITH;
		Assert.Equal(10f, _saber._pDamage);
	}

	[Fact]
	public void SparesAlliesHurtsTheOwnerOfAnEnemyBluntWeaponAndOnlyClashesWithAnEnemySaber()
	{
		_animator.SetState(0, "Attack", 1f);
		Box(_rex._pCharacter.gameObject);
		_saber.SendMessage("OnTriggerEnter", _rex._pCharacter.collider);
		Assert.True(_rex._pIsAlive);
		Assert.Empty(Host.SoundsPlayed);

		_saber.SendMessage("OnTriggerEnter", Melee("enemySaber", DAMAGE_TYPE.SABER, _dooku._pCharacter).collider);
		Assert.True(_dooku._pIsAlive);
		_saber.SendMessage("OnTriggerEnter", Melee("club", DAMAGE_TYPE.BLUNT, _dooku._pCharacter).collider);
		Assert.False(_dooku._pIsAlive);
		Assert.Equal(new string[] { "Lightsaber_ClashShort", "Lightsaber_ClashShort" }, Host.SoundsPlayed);

		// An empty list from data leaves the sounds as they were.
		List<Neuron> none = new List<Neuron>();
		_saber.SetUpImpactSoundsFromData(ref none);
		Assert.Equal(new string[] { "Lightsaber_ClashShort" }, _saber._impactSounds);
	}
}

public class PickupTests : CombatTest
{
	static PickupSpawner Spawner(float x, int quantity, bool duds)
	{
		return Spawn<PickupSpawner>("spawner", s =>
		{
			s.type = "Stud";
			s.quantity = quantity;
			s.spawnDuds = duds;
			s.transform.position = new Vector3(x, 0f, 0f);
		});
	}

	static List<Pickup> Live()
	{
		List<Pickup> list = new List<Pickup>();
		foreach (UnityEngine.Object pickup in UnityEngine.Object.FindObjectsOfType(typeof(Pickup)))
		{
			list.Add((Pickup)pickup);
		}
		return list;
	}

	static bool Flashes(Pickup pickup)
	{
		bool off = false;
		for (int i = 0; i < 10; i++)
		{
			Host.Step();
			off |= !pickup.renderer.enabled;
		}
		return off;
	}

	[Fact]
	public void SpawnedPickupsNearTheSquadDriftToItAndAddCurrencyWithAStudSound()
	{
		Create(CHARACTER.REX, 0f, false);
		Spawner(2f, 3, false).Spawn();
		List<Pickup> studs = Live();
		Assert.Equal(3, studs.Count);

		Host.Run(0.5f);
		Assert.InRange(studs[0].transform.position.x, 1f, 1.9f);
		Assert.Equal(0, GlobalInGameData._pCurrency);
		Host.Run(0.6f);
		Assert.Equal(3, GlobalInGameData._pCurrency);
		Assert.All(studs, s => Assert.False(s.gameObject.activeSelf));
		Assert.Equal(3, Host.SoundsPlayed.FindAll(s => s.StartsWith("ob_stud_collect_0")).Count);
	}

	[Fact]
	public void DudsFlashAndGoWithoutDriftingWhileOldPickupsFlashButAreStillCollected()
	{
		Actor rex = Create(CHARACTER.REX, 0f, false);
		PickupSpawner spawner = Spawner(2f, 1, true);
		spawner.Spawn();
		Assert.False(spawner.spawnDuds);
		Pickup dud = Live()[0];
		Assert.True(dud._pIsDud);
		Assert.True(Flashes(dud));
		Assert.Equal(2f, dud.transform.position.x);
		Host.Run(1.8f);
		Assert.False(dud.gameObject.activeSelf);
		Assert.Equal(0, GlobalInGameData._pCurrency);

		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.DOUBLE_STUDS);
		spawner.transform.position = new Vector3(20f, 0f, 0f);
		spawner.Spawn();
		Pickup old = Live()[0];
		Assert.False(old._pIsDud);
		Host.Step(3);
		Assert.InRange(old.transform.position.y, 0.1f, 0.5f);
		Host.Run(7.7f);
		Assert.True(old.renderer.enabled);
		Assert.True(Flashes(old));
		rex.transform.position = old.transform.position;
		Host.Run(1.1f);
		Assert.False(old.gameObject.activeSelf);
		Assert.Equal(2, GlobalInGameData._pCurrency);
	}
}
