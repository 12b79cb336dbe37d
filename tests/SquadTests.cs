/*
 * Tests character and actor pooling, squad membership and targeting, and SpawnController.
 * LevelTest puts a level in play before each test. Its Create places an actor on the x axis, Jedi
 * unless sith is set, and its Actors lists every active Actor in the scene. Squad tests call each
 * squad's Update directly to choose targets. Spawner tests move time with Host and read positions,
 * counts and squad membership. EmptyWatcher counts TriggerOnEmpty messages, so a test can see when
 * a spawner reports its units gone.
 */
using System.Collections.Generic;
using BrainsAndBehaviours;
using GlobalDefines;
using UnityEngine;
using Xunit;

/// <summary>
/// A level in play, as ScriptCoreController sets it up and clears it: game data loaded, the player a
/// Jedi, the squads' targeter limits set and empty.
/// </summary>
public abstract class LevelTest : EngineTest
{
	protected LevelTest()
	{
		Boot();
		ActorAllegiance._pPlayerAllegiance = ALLEGIANCE.JEDI;
		SquadPlayer._pInstance._pMaxTargetersPerTarget = GameDefines._cSquadMaxTargetersPlayer;
		SquadAi._pInstance._pMaxTargetersPerTarget = GameDefines._cSquadMaxTargetersAi;
		// Emptying both squads and freeing every actor means member counts in each test start from
		// zero.
		SquadPlayer._pInstance.ClearAllMembers(true);
		SquadAi._pInstance.ClearAllMembers(true);
		Actor.FreeAllActors();
		GlobalInGameData._pIsInLevel = true;
		GlobalInGameData._pCurrency = 0;
		GlobalInGameData._pRankPlayerCurrent = 1;
	}

	protected static Actor Create(CHARACTER type, float x, bool sith)
	{
		return Actor.CreateActor(type, new Vector3(x, 0f, 0f), Quaternion.identity, null, 0, false, sith);
	}

	protected static List<Actor> Actors()
	{
		List<Actor> list = new List<Actor>();
		// Unity's FindObjectsOfType returns only active objects, so freed actors are left out; the
		// tests index the result and rely on its order.
		foreach (Object actor in Object.FindObjectsOfType(typeof(Actor)))
		{
			list.Add((Actor)actor);
		}
		return list;
	}
}

public class CharacterPoolTests : EngineTest
{
	[Fact]
	public void ACharacterComesFromItsPrefabWithItsFireRateAndIsHandedOutAgainOnceFreed()
	{
		Boot();
		Character first = null, second = null;

		// Characters are pooled per type and tracked by the id passed here, which
		// FreeCharacterOfType uses below.
		CharacterPool._pInstance.GetCharacterOfType(CHARACTER.YODA, 9001, ref first);
		Assert.StartsWith("Yoda", first.name);
		Assert.Equal(1f, first._pRateOfFire);

		CharacterPool._pInstance.FreeCharacterOfType(CHARACTER.YODA, 9001);
		Assert.False(first.gameObject.activeSelf);
		CharacterPool._pInstance.GetCharacterOfType(CHARACTER.YODA, 9002, ref second);
		// The freed instance is handed back for the next id rather than a new clone.
		Assert.Same(first, second);

		CharacterPool._pInstance.GetCharacterOfType(CHARACTER.INVALID_CHARACTER, 9003, ref second);
		// An invalid type sets the ref to null, overwriting the Yoda already held in second.
		Assert.Null(second);
	}
}

public class SquadTests : LevelTest
{
	[Fact]
	public void ASithActorJoinsTheAiSquadAndTheSquadsShareOutTargets()
	{
		SquadAi._pInstance._pMaxTargetersPerTarget = 1;
		Actor rex = Create(CHARACTER.REX, 0f, false);
		Actor yoda = Create(CHARACTER.YODA, 2f, false);
		Actor dooku = Create(CHARACTER.DOOKU, 10f, true);
		Actor grievous = Create(CHARACTER.GREVIOUS, 12f, true);
		Assert.Equal(ALLEGIANCE.SITH, dooku._pAllegiance);
		// Both sith-flagged actors join the AI squad.
		Assert.Equal(2, SquadAi._pInstance._pNumMembers);

		SquadPlayer._pInstance.Update();
		SquadAi._pInstance.Update();
		// Worked targets: Rex at 0 and Yoda at 2 both take Dooku at 10, who is nearer than
		// Grievous at 12. Dooku takes Yoda, 8 away, over Rex at 10.
		Assert.Equal(dooku.transform.position, rex._pTargetPos);
		Assert.Equal(dooku.transform.position, yoda._pTargetPos);
		Assert.Equal(yoda.transform.position, dooku._pTargetPos);
		// Yoda already has the one targeter allowed, so Grievous takes Rex.
		Assert.Equal(rex.transform.position, grievous._pTargetPos);

		dooku.TakeDamage(100f, DAMAGE_TYPE.SABER, Vector3.zero, Vector3.zero);
		SquadPlayer._pInstance.Update();
		Assert.False(dooku._pIsAlive);
		// After Dooku dies, a player-squad update moves Rex onto Grievous, the only enemy still
		// alive.
		Assert.Equal(grievous.transform.position, rex._pTargetPos);

		Vector3 at = new Vector3(1.5f, 0f, 0f);
		// From x 1.5 Yoda is 0.5 away and Rex 1.5, so Yoda is nearest; excluding Yoda's id leaves
		// Rex.
		Assert.Equal(yoda._pIdActor, SquadPlayer._pInstance.GetNearestSquadMember(ref at, GameDefines._cInvalidId));
		Assert.Equal(rex._pIdActor, SquadPlayer._pInstance.GetNearestSquadMember(ref at, yoda._pIdActor));
		Assert.Equal(new CHARACTER[] { CHARACTER.REX, CHARACTER.YODA }, SquadPlayer._pInstance.GetCharacterList());
		Assert.Equal(1, SquadPlayer._pInstance.GetNumMembersOfCharacterType(CHARACTER.YODA));
		Assert.Equal(yoda._pIdActor, SquadPlayer._pInstance.GetMemberOfCharacterType(CHARACTER.YODA));
		// The squad position (1, 0, 0) is the mean of the members at 0 and 2.
		Assert.Equal(new Vector3(1f, 0f, 0f), SquadPlayer._pInstance._pPosition);
	}

	[Fact]
	public void AFreedActorLeavesItsSquadAndIsReusedWithItsCharacter()
	{
		Actor rex = Create(CHARACTER.REX, 0f, false);
		Character character = rex._pCharacter;
		Assert.Same(rex, character._pOwnerActor);
		// The character's layer follows the actor's allegiance: Jedi here, Sith once it is reused
		// below.
		Assert.Equal(GameDefines._cLayerJedi, character.gameObject.layer);

		// Freeing by class and id removes the actor from its squad and deactivates and detaches
		// its character.
		ActorPool._pInstance.FreeActorOfType(CLASS.TROOP, rex._pIdActor);
		Assert.Equal(0, SquadPlayer._pInstance._pNumMembers);
		Assert.False(character.gameObject.activeSelf);
		Assert.Null(character._pOwnerActor);

		Actor again = Create(CHARACTER.REX, 5f, true);
		// The pool hands back the same actor and character for the same type, and the sith flag
		// now puts it in the AI squad.
		Assert.Same(rex, again);
		Assert.Same(character, again._pCharacter);
		Assert.Equal(GameDefines._cLayerSith, character.gameObject.layer);
		Assert.Equal(1, SquadAi._pInstance._pNumMembers);

		int idSith = again._pIdActor;
		Actor.FreeAllActors();
		Assert.Equal(0, SquadAi._pInstance._pNumMembers);
		Assert.Null(Create(CHARACTER.INVALID_CHARACTER, 0f, false));
		// This id was already freed by FreeAllActors, so freeing it again only logs a warning.
		ActorPool._pInstance.FreeActorOfType(CLASS.TROOP, idSith);
		Assert.True(Logged(LogType.Warning, "ActorPool::FreeActorOfType - no TROOP actor"));
	}
}

public class EmptyWatcher : MonoBehaviour
{
	public int empties;

	void TriggerOnEmpty() { ++empties; }
}

public class SpawnControllerTests : LevelTest
{
	static SpawnController.SpawnControllerCharacterData Unit(CHARACTER type, float weight = 1f)
	{
		SpawnController.SpawnControllerCharacterData unit = new SpawnController.SpawnControllerCharacterData();
		unit.type = type;
		unit.weight = weight;
		return unit;
	}

	/// <summary>
	/// maxSpawn defaults to -1; the tests use 0 and 1 as caps per point.
	/// </summary>
	static SpawnController.SpawnControllerSpawnPointData Point(float x, float z, int maxSpawn = -1)
	{
		SpawnController.SpawnControllerSpawnPointData point = new SpawnController.SpawnControllerSpawnPointData();
		point.spawnPosition = new Vector3(x, 0f, z);
		point.spawnRotation = Quaternion.identity;
		point.maxSpawn = maxSpawn;
		return point;
	}

	/// <summary>
	/// A Rex-only spawner that spawns all count units in one batch, at a fixed 1 s interval.
	/// </summary>
	static SpawnController Spawner(int count, params SpawnController.SpawnControllerSpawnPointData[] points)
	{
		return Spawn<SpawnController>("spawner", s =>
		{
			s.maxUnitsToSpawn = count;
			s.numUnitsPerSpawn = count;
			s.minSpawnTime = s.maxSpawnTime = 1f;
			s.characterList = new SpawnController.SpawnControllerCharacterData[] { Unit(CHARACTER.REX) };
			s.spawnpointData = points;
		});
	}

	[Fact]
	public void SpawnsFromItsWeightedListAtItsPointsOverTimeUpToItsCaps()
	{
		// A fixed seed makes the weighted pick repeatable; with weights 1 and 1000 the test
		// expects only Rex.
		Random.seed = 7;
		SpawnController spawner = Spawn<SpawnController>("spawner", s =>
		{
			s.maxUnitsToSpawn = 5;
			s.maxUnitsInPlay = 4;
			s.numUnitsPerSpawn = 2;
			s.minSpawnTime = s.maxSpawnTime = 1f;
			s.characterList = new SpawnController.SpawnControllerCharacterData[] { Unit(CHARACTER.YODA, 1f), Unit(CHARACTER.REX, 1000f) };
			s.spawnpointData = new SpawnController.SpawnControllerSpawnPointData[] { Point(0f, 0f), Point(4f, 0f) };
		});

		Host.Step();
		Assert.Equal(2, spawner.GetNumUnitsSpawned());
		Host.Run(1.5f);
		Host.Run(1f);
		// After two more intervals 4 units are in play, and the fifth waits because maxUnitsInPlay
		// is 4.
		Assert.Equal(4, spawner.GetNumUnitsSpawned());
		Assert.Equal(1, spawner.GetNumUnitsLeftToSpawn());
		Assert.Equal(4, SquadPlayer._pInstance.GetNumMembersOfCharacterType(CHARACTER.REX));
		List<Actor> actors = Actors();
		// Units alternate between the two points, at x 0 and x 4.
		Assert.Equal(new float[] { 0f, 4f, 0f, 4f }, actors.ConvertAll(a => a.transform.position.x).ToArray());

		actors[0].TakeDamage(100f, DAMAGE_TYPE.LAZER, Vector3.zero, Vector3.zero);
		// Its death plays through before the spawner hears of it.
		Host.Run(2.2f);
		// GetNumUnitsSpawned counts units in play: one died and the fifth replaced it, so 3 + 1 =
		// 4, none of the 5 are left, and the spawner stops.
		Assert.Equal(4, spawner.GetNumUnitsSpawned());
		Assert.Equal(0, spawner.GetNumUnitsLeftToSpawn());
		Assert.False(spawner.IsActive());
	}

	[Fact]
	public void SkipsMaxedAndOnScreenPointsTakesTheNearestOrSpawnsBesideABuildPoint()
	{
		GameCamera camera = Spawn<GameCamera>("camera");
		SpawnController spawner = Spawner(3, Point(0f, 10f), Point(1f, -5f, 1), Point(2f, -5f));
		spawner.onScreenSpawning = false;
		Host.Step();
		// The point at z 10 gets no unit, the point capped at 1 gets one, and the other two go to
		// x 2.
		Assert.Equal(new float[] { 1f, 2f, 2f }, Actors().ConvertAll(a => a.transform.position.x).ToArray());

		Actor.FreeAllActors();
		Actor rex = Create(CHARACTER.REX, 10f, false);
		SpawnController nearest = Spawner(1, Point(0f, 0f), Point(9f, 0f), Point(20f, 0f));
		nearest.useNearestAvailablePointToPlayer = true;
		Host.Step();
		// With Rex at x 10, the point at x 9 is the nearest to the player.
		Assert.Equal(new Vector3(9f, 0f, 0f), Actors()[1].transform.position);

		camera.transform.rotation = Quaternion.Euler(30f, 90f, 0f);
		// Once set up for a build point, the specific unit is placed near the origin with the
		// rotated camera, not at one of the spawner's points.
		nearest.SetUpForUseWithBuildPoint(Vector3.zero);
		nearest.SpawnSpecificUnit(CHARACTER.YODA);
		Actor yoda = Actors()[2];
		Assert.Equal(new Vector3(-5f, 0f, 0.5f), yoda.transform.position);
		Assert.Equal(new Vector3(-1f, 0f, 0f), yoda.transform.forward);
	}

	[Fact]
	public void PausesResumesAndFollowsItsTransform()
	{
		SpawnController spawner = Spawner(1, Point(1f, 0f));
		spawner.maxUnitsToSpawn = 10;
		spawner.followTransform = true;
		Host.Step();
		Host.Run(0.5f);
		spawner.Pause();
		// Two 1 s intervals pass during the pause and nothing spawns.
		Host.Run(2f);
		Assert.Equal(1, spawner.GetNumUnitsSpawned());

		spawner.transform.position = new Vector3(5f, 0f, 0f);
		spawner.Resume(false);
		Host.Run(1f);
		Assert.Equal(2, spawner.GetNumUnitsSpawned());
		// followTransform adds the spawner's position to the point: 5 + 1 = 6.
		Assert.Equal(6f, Actors()[1].transform.position.x);
	}

	[Fact]
	public void WaitsForItsOtherSpawnersAndAnEndlessOneIsNeverDone()
	{
		// A point capped at 0 means the endless spawner spawns nothing and never finishes, so the
		// spawner waiting on it never starts.
		SpawnController endless = Spawner(1, Point(0f, 0f, 0));
		endless.maxUnitsToSpawn = -1;
		SpawnController waiting = Spawner(1, Point(4f, 0f));
		waiting.canOnlySpawnIfOthersDone = true;
		waiting.otherSpawners = new SpawnController[] { endless };
		Host.Run(2f);
		Assert.Equal(0, endless.GetNumUnitsSpawned());
		Assert.Equal(0, waiting.GetNumUnitsSpawned());
	}

	[Fact]
	public void GivesBehavioursAndBuffsCountsADeathAndRefusesAnEndlessStream()
	{
		PathNodeGroup path = Spawn<PathNodeGroup>("path");
		EmptyWatcher watcher = null;
		SpawnController spawner = Spawn<SpawnController>("spawner", s =>
		{
			SpawnController.SpawnControllerCharacterData unit = Unit(CHARACTER.DOOKU);
			unit.forceOppositeAllegiance = true;
			unit.behaviourAttack = BEHAVIOUR.ATTACK_MELEE;
			s.characterList = new SpawnController.SpawnControllerCharacterData[] { unit };
			s.spawnpointData = new SpawnController.SpawnControllerSpawnPointData[] { Point(0f, 0f) };
			s.spawnpointData[0].initialVcsGroup = path;
			s.maxUnitsToSpawn = 1;
			s.gameObject.AddComponent<BuffSpawn>().damageReduction = 0.5f;
			watcher = s.gameObject.AddComponent<EmptyWatcher>();
		});
		Host.Step();
		Actor dooku = Actors()[0];
		// forceOppositeAllegiance makes Dooku Sith against the Jedi player.
		Assert.Equal(ALLEGIANCE.SITH, dooku._pAllegiance);
		Assert.Equal(BEHAVIOUR.ATTACK_MELEE, dooku._pBrain.GetBehaviour(BTYPE.ATTACK));
		// Only the attack behaviour was set, so move stays USE_DEFAULT.
		Assert.Equal(BEHAVIOUR.USE_DEFAULT, dooku._pBrain.GetBehaviour(BTYPE.MOVE));
		Assert.Same(path, dooku._pBrain._pPathNodeGroup);

		// Half of each hit is ignored: 16 health takes two hits of 16.
		dooku.TakeDamage(16f, DAMAGE_TYPE.SABER, Vector3.zero, Vector3.zero);
		Assert.True(dooku._pIsAlive);
		dooku.TakeDamage(16f, DAMAGE_TYPE.SABER, Vector3.zero, Vector3.zero);
		Assert.False(dooku._pIsAlive);
		// The spawner is told once the death has played.
		Assert.Equal(1, spawner.GetNumUnitsSpawned());
		Host.Run(1.2f);
		// Once the death has played, the in-play count drops to 0 and TriggerOnEmpty arrives once.
		Assert.Equal(0, spawner.GetNumUnitsSpawned());
		Assert.Equal(1, watcher.empties);

		// Only the character list is set, so max units is left infinite; the spawner warns and
		// stays inactive.
		SpawnController endless = Spawn<SpawnController>("endless", s => s.characterList = spawner.characterList);
		Host.Step();
		Assert.False(endless.IsActive());
		Assert.True(Logged(LogType.Warning, "Max units to spawn is infinite"));
	}
}
