/*
 * Runs fights and moves in the scene through the CombatTest helpers, stepping the host by frames
 * or by seconds. It then checks positions, health, spawner counts, sounds played and brain state.
 * Units come either from spawners built by Spawner or straight from Create, and some tests push a
 * behaviour onto a unit's brain before running. Loops that watch for an event are capped at a
 * number of seconds times thirty frames, and they stop early once the event has happened.
 */
using System.Collections.Generic;
using BrainsAndBehaviours;
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// Units in play, spawned as a level's spawners would, acting by their brains.
/// </summary>
public class BrainTests : CombatTest
{
	/// <summary>
	/// Builds a spawner of count units of one type, with one spawn per point, the points placed
	/// along z at the given x and three units apart; for count 2 at x 20 the points are (20, 0, 0)
	/// and (20, 0, 3).
	/// </summary>
	static SpawnController Spawner(CHARACTER type, float x, bool opposite, int count)
	{
		return Spawn<SpawnController>("spawner", s =>
		{
			SpawnController.SpawnControllerCharacterData unit = new SpawnController.SpawnControllerCharacterData();
			unit.type = type;
			unit.forceOppositeAllegiance = opposite;
			s.characterList = new SpawnController.SpawnControllerCharacterData[] { unit };
			s.spawnpointData = new SpawnController.SpawnControllerSpawnPointData[count];
			for (int i = 0; i < count; ++i)
			{
				s.spawnpointData[i] = new SpawnController.SpawnControllerSpawnPointData();
				s.spawnpointData[i].spawnPosition = new Vector3(x, 0f, 3f * i);
				s.spawnpointData[i].maxSpawn = 1;
			}
			s.maxUnitsToSpawn = count;
		});
	}

	static bool AnyShotFlying()
	{
		// Shots of earlier tests' scenes are gone: they compare equal to null.
		return Ammo._pListAmmo.Exists(a => a != null && a.gameObject.activeSelf);
	}

	[Fact]
	public void TwoRangedSquadsCloseToRangeShootAndTheWinnersCollectTheStudsOfTheDead()
	{
		SpawnController clones = Spawner(CHARACTER.CLONE_TROOPER, 0f, false, 2);
		SpawnController droids = Spawner(CHARACTER.BATTLE_DROID_LIGHT, 20f, true, 2);
		Host.Run(1f);
		// The droids start at x 20, so after one second a position between 16 and 18 means the
		// first droid found has advanced toward the clones at x 0.
		Actor droid = Actors().Find(a => a._pCharacterType == CHARACTER.BATTLE_DROID_LIGHT);
		Assert.InRange(droid.transform.position.x, 16f, 18f);

		bool shot = false, hurt = false;
		int studs = 0;
		// Watches for up to 420 frames and stops once the player's currency is no longer zero.
		// Each frame notes whether a shot was in flight, whether the droid was hurt while still
		// alive, and the most Pickup objects seen at once.
		for (int frame = 0; frame < 14 * 30 && GlobalInGameData._pCurrency == 0; ++frame)
		{
			Host.Step();
			shot |= AnyShotFlying();
			// Six is the droid's untouched health, as the held-units test expects, so a lower
			// value while alive means a hit landed.
			hurt |= droid._pIsAlive && Health(droid) < 6f;
			studs = Mathf.Max(studs, Object.FindObjectsOfType(typeof(Pickup)).Length);
		}
		Assert.True(shot);
		Assert.True(hurt);
		Assert.True(droids.GetNumUnitsSpawned() < 2);
		Assert.Equal(2, clones.GetNumUnitsSpawned());
		Assert.True(studs >= GameDefines.GetCharacterDropCountFromType(CHARACTER.BATTLE_DROID_LIGHT));
		Assert.True(GlobalInGameData._pCurrency > 0);

		// The droid spawner's count falls as its units die: below two above, and zero after eight
		// more seconds.
		Host.Run(8f);
		Assert.Equal(0, droids.GetNumUnitsSpawned());
		Assert.False(AnyShotFlying());
	}

	[Fact]
	public void ASabreUnitClosesOnARangedUnitReflectsItsShotsAndCutsItDown()
	{
		Actor yoda = Create(CHARACTER.YODA, 0f, false);
		Actor droid = Create(CHARACTER.BATTLE_DROID_LIGHT, 8f, true);

		bool swinging = false;
		// Yoda starts eight units short of the droid; the loop stops once the droid dies, or after
		// 150 frames.
		for (int frame = 0; frame < 5 * 30 && droid._pIsAlive; ++frame)
		{
			Host.Step();
			swinging |= yoda._pCharacter._pAnimIsPlayingOneShot;
		}
		Assert.False(droid._pIsAlive);
		Assert.True(swinging);
		// The droid falls with the two about a unit apart on x, and Yoda's health is still 16
		// despite the droid's fire.
		Assert.InRange(droid.transform.position.x - yoda.transform.position.x, 0.9f, 1.2f);
		Assert.Equal(16f, Health(yoda));
		Assert.Contains("Lightsaber_ClashShort", Host.SoundsPlayed);
		Assert.Contains("we_saber_on", Host.SoundsPlayed);
		Assert.Contains(Host.SoundsPlayed, s => s.StartsWith("we_saber_swing_0"));

		// With its target gone the sabre is out of reach, and sheathed.
		Host.Step(2);
		Assert.Equal("we_saber_off", Host.SoundsPlayed[Host.SoundsPlayed.Count - 1]);
	}

	[Fact]
	public void AUnitKilledAfterSecondsInPlayPlaysItsDeathThroughBeforeItIsFreed()
	{
		Actor droid = Hold(Create(CHARACTER.BATTLE_DROID_LIGHT, 0f, true));
		Animator animator = droid._pCharacter.GetComponentInChildren<Animator>();
		// The droid lives two seconds before the lethal hit, and two frames later its animator is
		// in a Death-tagged state. Its actor id is still valid at 0.9 seconds but invalid by 1.1,
		// so the unit is freed about a second after its death begins.
		Host.Run(2f);
		droid.TakeDamage(100f, DAMAGE_TYPE.LAZER, Vector3.zero, Vector3.zero);
		Host.Step(2);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsTag("Death"));
		Host.Run(0.9f);
		Assert.NotEqual(GameDefines._cInvalidId, droid._pIdActor);
		Host.Run(0.2f);
		Assert.Equal(GameDefines._cInvalidId, droid._pIdActor);
	}

	[Fact]
	public void TheRancorRoarsOnItsSecondAttack()
	{
		Actor rancor = Create(CHARACTER.RANCOR, 0f, true);
		rancor._pBrain.PushBehaviour(BEHAVIOUR.ATTACK_MELEE_RANCOR, BTYPE.ATTACK, false);
		Hold(Create(CHARACTER.REX, 1f, false));

		// The first melee request comes within two frames and is silent; the second comes within
		// 0.6 seconds more and brings the roar.
		Host.Step(2);
		Assert.Equal(1, rancor._pBrain.getRequestedMelee());
		Assert.DoesNotContain("ch_rancor_roar", Host.SoundsPlayed);
		Host.Run(0.6f);
		Assert.Equal(2, rancor._pBrain.getRequestedMelee());
		Assert.Contains("ch_rancor_roar", Host.SoundsPlayed);
	}

	[Fact]
	public void AUnitWhoseBehavioursAreNoneStandsAndHoldsItsFire()
	{
		Actor clone = Hold(Create(CHARACTER.CLONE_TROOPER, 0f, false));
		Actor droid = Hold(Create(CHARACTER.BATTLE_DROID_LIGHT, 4f, true));
		Host.Run(3f);
		Assert.Equal(Vector3.zero, clone.transform.position);
		Assert.False(AnyShotFlying());
		Assert.Equal(6f, Health(droid));
	}

	[Fact]
	public void MoveBehavioursGoWhereTheirNamesSay()
	{
		PathNodeGroup path = Spawn<PathNodeGroup>("path");
		foreach (float z in new float[] { 5f, 10f })
		{
			GameObject node = new GameObject("node");
			node.transform.parent = path.transform;
			node.transform.position = new Vector3(0f, 0f, z);
		}
		Actor walker = Hold(Create(CHARACTER.REX, 0f, false));
		walker._pBrain.PushBehaviour(BEHAVIOUR.VCS_TRAVERS_LINK_DEFAULT, BTYPE.MOVE, false);
		walker._pBrain.VogonConstructorScriptEnter(ref path);
		Actor droid = Hold(Create(CHARACTER.BATTLE_DROID_LIGHT, 12f, true));
		droid._pBrain.PushBehaviour(BEHAVIOUR.SEEK_PLAYER, BTYPE.MOVE, false);

		Host.Run(1f);
		// The last argument is a precision in decimal places. After a second the walker is near z
		// 3, and the droid has moved from x 12 to near x 9; after five more, the walker is near z
		// 9 and the droid is within a unit of it.
		Assert.Equal(3f, walker.transform.position.z, 1);
		Assert.InRange(droid.transform.position.x, 9f, 9.1f);
		Host.Run(5f);
		Assert.Equal(9f, walker.transform.position.z, 1);
		Assert.InRange((droid.transform.position - walker.transform.position).magnitude, 0.9f, 1.1f);

		droid._pBrain.PushBehaviour(BEHAVIOUR.RETURN_HOME, BTYPE.MOVE, false);
		Host.Run(8f);
		Assert.InRange((droid.transform.position - new Vector3(12f, 0f, 0f)).magnitude, 0.9f, 1.1f);
	}
}
