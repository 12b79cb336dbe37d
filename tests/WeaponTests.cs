/*
 * Combat tests for ammo, melee weapons and pickups, run with a level in play. CombatTest follows
 * the Game link when it is built. xUnit calls Dispose after each test, where CombatTest turns off
 * cheats and resets rank and currency; these are static and would otherwise carry over into the
 * next test. Its helpers add box colliders, hold an actor still by pushing NONE move and attack
 * behaviours, read an actor's private health by reflection, and place bare objects on a layer.
 * DamageRecorder adds up the amounts of TakeDamage messages sent to an object that has no actor.
 */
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

	/// <summary>The actor stays where it is and does not attack.</summary>
	protected static Actor Hold(Actor actor)
	{
		actor._pBrain.PushBehaviour(BrainsAndBehaviours.BEHAVIOUR.NONE, BrainsAndBehaviours.BTYPE.MOVE, false);
		actor._pBrain.PushBehaviour(BrainsAndBehaviours.BEHAVIOUR.NONE, BrainsAndBehaviours.BTYPE.ATTACK, false);
		return actor;
	}

	protected static float Health(Actor actor)
	{
		// If _health is renamed, GetField returns null and this call throws.
		return (float)typeof(Actor).GetField("_health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(actor);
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
		// The shot is requested with id 7, the same owner id passed to Shoot.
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
		Actor droid = Create(CHARACTER.BATTLE_DROID_LIGHT, 10f, true);

		Ammo shot = Fire(AMMO.LASER_RED, 0f, GameDefines._cLayerJedi);
		Host.Step(9);
		// Nine steps carry the shot to x 9, one unit per step.
		Assert.Equal(9f, shot.transform.position.x, 3);
		Assert.True(droid._pIsAlive);
		// The shot checks the distance it has come before it moves on: it arrives a frame later.
		Host.Step(2);
		Assert.False(droid._pIsAlive);
		Assert.False(shot.gameObject.activeSelf);

		Ammo again;
		AmmoPool._pInstance.GetAmmoInstance(AMMO.LASER_RED, 8, out again);
		// The freed shot is the instance handed out next; an invalid ammo type gives null.
		Assert.Same(shot, again);
		AmmoPool._pInstance.GetAmmoInstance(AMMO.INVALID_AMMO, 8, out again);
		Assert.Null(again);
	}

	[Fact]
	public void AShotAtAWallIsFreedAtOnceAndASabreHolderSendsItBackWithLessDamage()
	{
		GameObject wall = Thing("wall", GameDefines._cLayerWalls, 5f);
		Box(wall);
		// Aimed at the wall 5 units ahead, the blue shot is already inactive when Fire returns.
		Assert.False(Fire(AMMO.LASER_BLUE, 0f, GameDefines._cLayerSith).gameObject.activeSelf);
		wall.SetActive(false);

		// Yoda goes into play holding a sabre, which reflects lasers.
		Actor yoda = Create(CHARACTER.YODA, 5f, false);
		// A Sith turret with no actor takes its damage by message as the shot sets off back.
		GameObject turret = Thing("turret", GameDefines._cLayerSith, 0f);
		Box(turret, 6f);
		DamageRecorder recorder = turret.AddComponent<DamageRecorder>();

		Ammo shot = Fire(AMMO.LASER_RED, 1f, GameDefines._cLayerSith);
		Host.Step(5);
		Assert.True(yoda._pIsAlive);
		// Within five steps 7 damage in total has reached the turret by message.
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
	Actor _yoda;
	WeaponMelee _saber;

	public WeaponMeleeTests()
	{
		_yoda = Hold(Create(CHARACTER.YODA, 0f, false));
		_saber = (WeaponMelee)_yoda._pCharacter._pWeapons[0];
		// Sounds made while creating Yoda are cleared, so each test sees only its own.
		Host.SoundsPlayed.Clear();
	}

	[Fact]
	public void GoingIntoPlayHandsTheWeaponsTheirOwnerDataAndMarker()
	{
		Assert.Same(_yoda._pCharacter, _saber._pCharacterOwner);
		Assert.Equal(WEAPON.LIGHTSABER_04, _saber._pWeapon);
		Assert.Equal(DAMAGE_TYPE.SABER, _saber._pDamageType);
		Assert.True(_saber._pCanReflectLazers);
		// The attach marker sits at the weapon's parent position.
		Assert.Equal(_saber.transform.parent.position, _saber._pAttachMarker.position);
		WeaponRanged blaster = (WeaponRanged)_yoda._pCharacter._pWeapons[1];
		Assert.Equal(WEAPON.BLASTER_YODA, blaster._pWeapon);
		Assert.Equal(DAMAGE_TYPE.LAZER, blaster._pDamageType);

		Assert.True(_saber.Swing());
		Assert.True(_saber.GetComponentInChildren<SabreEffect>().renderer.enabled);
		// A swing plays the saber-on sound, then a numbered swing sound.
		Assert.Equal("we_saber_on", Host.SoundsPlayed[0]);
		Assert.StartsWith("we_saber_swing_0", Host.SoundsPlayed[1]);
	}

	[Fact]
	public void DamageTakesTheRankTableAndCheatsOnlyForThePlayersSquad()
	{
		GlobalInGameData._pRankPlayerCurrent = 9;
		// At rank 9 the saber deals 7.2, and the double-damage cheat doubles that to 14.4.
		Assert.Equal(7.2f, _saber._pDamage, 3);
		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.DOUBLE_DAMAGE);
		Assert.Equal(14.4f, _saber._pDamage, 3);
		// The rank table has no row for static units.
		_yoda._pCharacter._pGroup = GROUP.STATIC;
		// A static unit gets 8 with the cheat and 4 once it is Sith: the cheat doubles damage only
		// on the player's side.
		Assert.Equal(8f, _saber._pDamage, 3);
		_yoda._pCharacter._pAllegiance = ALLEGIANCE.SITH;
		Assert.Equal(4f, _saber._pDamage);
	}

	[Fact]
	public void SparesAlliesHurtsTheOwnerOfAnEnemyBluntWeaponAndOnlyClashesWithAnEnemySaber()
	{
		Actor rex = Hold(Create(CHARACTER.REX, 0f, false));
		Actor dooku = Hold(Create(CHARACTER.DOOKU, 3f, true));
		Actor guard = Hold(Create(CHARACTER.GAM_GUARD, 6f, true));
		// Starts an attack and lets two frames pass, so the blade is live before the trigger
		// messages.
		_yoda._pCharacter._pMecanimHandler.TriggerOneShot(1);
		Host.Step(2);
		Host.SoundsPlayed.Clear();

		_saber.SendMessage("OnTriggerEnter", rex._pCharacter.collider);
		// Rex is an ally: his health stays at 16 and no sound plays.
		Assert.Equal(16f, Health(rex));
		Assert.Empty(Host.SoundsPlayed);

		_saber.SendMessage("OnTriggerEnter", dooku._pCharacter._pWeapons[0].collider);
		// Striking an enemy saber only clashes and leaves Dooku at 16; striking the guard's blunt
		// weapon wounds the guard, down to 2. Each contact plays one clash sound.
		Assert.Equal(16f, Health(dooku));
		_saber.SendMessage("OnTriggerEnter", guard._pCharacter._pWeapons[0].collider);
		Assert.Equal(2f, Health(guard));
		Assert.Equal(new string[] { "Lightsaber_ClashShort", "Lightsaber_ClashShort" }, Host.SoundsPlayed);

		// An empty list from data leaves the sounds as they were.
		List<Neuron> none = new List<Neuron>();
		_saber.SetUpImpactSoundsFromData(ref none);
		Assert.Equal(new string[] { "Lightsaber_ClashShort" }, _saber._impactSounds);
	}

	[Fact]
	public void TheBladeIsLiveOnlyWhileAnAttackPlaysNotWhileItsHolderIsHit()
	{
		Actor droid = Hold(Create(CHARACTER.BATTLE_DROID_LIGHT, 1f, true));
		for (int i = 0; i < 3; ++i)
		{
			_yoda.TakeDamage(1f, DAMAGE_TYPE.LAZER, Vector3.zero, Vector3.zero);
			Host.Run(0.5f);
		}
		// Yoda is hit three times half a second apart, and the droid beside him keeps 6 health, so
		// the blade stayed off during those hits.
		Assert.Equal(6f, Health(droid));
		_yoda._pCharacter._pMecanimHandler.TriggerOneShot(1);
		Host.Run(0.5f);
		Assert.True(Health(droid) < 6f);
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

	/// <summary>
	/// Steps ten frames and reports whether the renderer was off in any of them.
	/// </summary>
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
		// Half a second in, the first stud has moved from x 2 towards Rex at 0 without reaching
		// him.
		Assert.InRange(studs[0].transform.position.x, 1f, 1.9f);
		Assert.Equal(0, GlobalInGameData._pCurrency);
		Host.Run(0.6f);
		// Each of the three studs adds 1 currency and plays a collect sound.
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
		// Spawning duds clears spawnDuds, so the next Spawn gives a normal pickup.
		Assert.False(spawner.spawnDuds);
		Pickup dud = Live()[0];
		Assert.True(dud._pIsDud);
		Assert.True(Flashes(dud));
		// The dud stays at x 2 and does not drift to Rex.
		Assert.Equal(2f, dud.transform.position.x);
		Host.Run(1.8f);
		Assert.False(dud.gameObject.activeSelf);
		Assert.Equal(0, GlobalInGameData._pCurrency);

		CheatMonitor._pInstance.ActivateCheat(CheatMonitor.CHEAT.DOUBLE_STUDS);
		spawner.transform.position = new Vector3(20f, 0f, 0f);
		spawner.Spawn();
		// Only active objects are found, so the single result is the new pickup.
		Pickup old = Live()[0];
		Assert.False(old._pIsDud);
		Host.Step(3);
		Assert.InRange(old.transform.position.y, 0.1f, 0.5f);
		Host.Run(7.7f);
		// At x 20 it is out of Rex's reach; 7.7 s later it is still shown, then flashes in the
		// frames that follow.
		Assert.True(old.renderer.enabled);
		Assert.True(Flashes(old));
		rex.transform.position = old.transform.position;
		Host.Run(1.1f);
		Assert.False(old.gameObject.activeSelf);
		// With DOUBLE_STUDS active, one stud adds 2.
		Assert.Equal(2, GlobalInGameData._pCurrency);
	}
}
