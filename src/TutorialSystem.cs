/*
 * Drives the in-mission tutorial and objective prompts as a single-state machine. Game code calls
 * ChangeState to move between STATE values. On each change OnExitState and then OnEnterState run:
 * they show a localised prompt through the HUD, enable or disable registered TutorialObject
 * markers, and at mission end freeze time and record stars and stats. Closing the prompt box, by a
 * touch or by a timer checked in Update, goes through OnTutorialBoxTouch, which either moves on to
 * a follow-up state or hides the box. Prompts that cannot be shown yet are held in a pending field
 * and retried every frame. A finished mission ends with a camera fade whose callback changes the
 * game flow.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton MonoBehaviour: other code reaches it through Instance, and TutorialObject markers
/// register themselves with it by ID.
/// </summary>
public class TutorialSystem : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; if a second component wakes later, it replaces the first here.
	/// </summary>
	public static TutorialSystem Instance;
	
	/// <summary>
	/// Values follow declaration order from UNSET = 0, so inserting a member shifts the numeric
	/// value of every member after it.
	/// </summary>
	public enum STATE {
		UNSET = 0,
		TUTORIAL_WELCOME,				// Start of mission 1 tutorial
		TUTORIAL_LEARN_WITH_ME,			// Start of mission 1 tutorial (part II)
		TUTORIAL_MOVE,					// Mission 1 tutorial Move
		TUTORIAL_ATTACK,				// Mission 1 tutorial Attack
		TUTORIAL_COLLECT,				// Mission 1 tutorial Collect
		TUTORIAL_KEEP_MOVING,			// Mission 1 tutorial Keep moving / collecting
		TUTORIAL_BUILD,					// Mission 1 tutorial Build
		TUTORIAL_BUILD_UNIT,			// Mission 1 Tutorial Build a unit (take you to build screen).
		TUTORIAL_FIND,					// Mission 1 Tutorial Find Enemy (Mission 5)
		TUTORIAL_ESCORT,				// Mission 1 Tutorial Escort Watto (Mission 5)
		MISSION_COMPLETE,				// Finished / Mission success
		MISSION5_INTRO,					// Mission 5: Sith/Jedi intro
		MISSION5_FIND_DROID,			// Mission 5: Find the R2 droid
		MISSION5_GET_TO_VAULT,			// Mission 5: Get to the vault
		MISSION5_UNDER_ATTACK,			// Mission 5: You're under attack!
		MISSION5_DEFEAT_ENEMY,			// Mission 5: Defeat Jedi/Sith
		MISSION_FAILED,					// Mission 5: You have died!
		MISSION10_RESCUED1,				// Player has rescued pilot 1
		MISSION10_RESCUED2,				// Player has rescued pilot 2
		MISSION10_RESCUED3,				// Player has rescued pilot 3
		MISSION10_RESCUED4,				// Player has rescued pilot 4
		MISSION10_RESCUED5,				// Player has rescued pilot 5
		MISSION10_ESCAPE,				// Mission 10: find the escape crate to end game
		MISSION9_RETREAT,				// Mission 9: open the droid door to escape
		MISSION9_GET_IN_PALACE,			// Mission 9: go to xyz to enter palace
		MISSION9_RETREAT2,				// Mission 9: make your way towards the central area teleports
		MISSION9_GATE_OPEN,				// Mission 9: The door is now open for you
		MISSION9_FIND_ME,				// Mission 9: find me!
		MISSION9_TAKE_ME_TO_JABBA,		// Mission 9: take me to jabba! i'm on the move!
		MISSION2_CHASE,					// Mission 2: Go after the player that stole your larva
		MISSION2_TRAP,					// Mission 2: You are in a trap!
		MISSION2_RETREATING,			// Mission 2: Someone is retreating
		MISSION2_END,					// Mission 2: We caught him
		MISSION6_CAP_THE_EAST,			// Mission 6: Take the east point
		MISSION6_CAP_THE_WEST,			// Mission 6: Take the west point
		MISSION6_CAP_THE_NORTH,			// Mission 6: Take the north point
		MISSION6_EAST_POINT_CAPPED,		// Mission 6: East point has been capped
		MISSION6_NORTH_POINT_CAPPED,	// Mission 6: North point has been capped
		MISSION6_WEST_POINT_CAPPED,		// Mission 6: West point has been capped
		MISSION6_EAST_UNDER_ATTACK,		// Mission 6: East point is under attack
		MISSION6_WEST_UNDER_ATTACK,		// Mission 6: West point is under attack!
		MISSION6_NORTH_UNDER_ATTACK,	// Mission 6: North point is under attack!
		MISSION6_FIRSTCAP_EAST,			// Mission 6: First point was the east point
		MISSION6_FIRSTCAP_WEST,			// Mission 6: First point was the west point
		MISSION6_FIRSTCAP_NORTH,		// Mission 6: First point was the north point
		MISSION7_FIND_WATTO,			// Mission 7: Find the broken watto!
		MISSION7_DEFEND_WATTO,			// Mission 7: Watto needs your help!
		MISSION7_FOLLOW_WATTO,			// Mission 7: Watto can be fixed once you bring him back to the store!
		MISSION7_FIXED,					// Mission 7: Now you have help fixing watto!
		MISSION7_BROKEN1,				// Mission 7: Watto's fallen back broken and needs your help
		MISSION7_BROKEN2,				// Mission 7: You need to provide Watto with power to move him back to base.
		TURN_BACK,						// MAke the player head back towards base because the other allegiance needs saving.
		MISSION8_ESCAPE,				// Mission 8: Escape TUtorial
		MISSION8_RESCUE,				// Mission 8: Rescue Tutorial
		MISSION_FAILED_NO_PROMPT,		// Mission: Fadeout no text
		PILOT_RESCUED,					// Mission 8: Found R2
		THREEPIO_FOUND,					// Mission 8: Found 3PO
		MISSION10_RESCUEDALL,			// alot of fighting
		MISSION3_INTRO,					// Mission 3: This is a boss mission
		MISSION3_HEALTH75,				// Mission 3: 75% of health left
		MISSION3_HEALTH50,				// Mission 3: 50% of health left
		MISSION3_HEALTH25,				// Mission 3: 25% of health left
		MISSION3_30LEFT,				// Mission 3: 30 seconds left
		MISSION3_20LEFT,				// Mission 3: 20 seconds left
		MISSION3_10LEFT,				// Mission 3: 10 seconds left
		TUTORIAL_OPEN_THE_MAP,			// Open the minimap
		MISSION5_OPENED_VAULT,			// You've opened the vault
		MISSION6_CAP_ALL_THE_POINTS,	// Cap all the points
		END_PROMPT1,					// Are you fucking kidding me?
		END_PROMPT2,					// This guy has no idea I actually kidnapped him
		END_PROMPT3,					// LET'S SAVE HIM
		MISSION_G3_WAVE1,				// G3: Wave 1 started.
		MISSION_G3_WAVE2,				// G3: Wave 2 started.
		MISSION_G3_WAVE3,				// G3: Wave 3 started.
		MISSION_G3_WAVE4,				// G3: Wave 4 started.
		MISSION_G3_WAVE5,				// G3: Wave 5 started.
		MISSION_G3_WAVE6,				// G3: Wave 6 started.
		/// <summary>
		/// Count marker rather than a real state; no switch in this class handles it.
		/// </summary>
		NUM_STATES
	}
	
	// STATE constants
	private const string _cWelcomeJedi				= "TUTORIAL_WELCOME_JEDI";
	/// <summary>
	/// Message IDs like these are passed to ShowMessage and used as localisation keys; Jedi/Sith
	/// pairs are picked by player allegiance.
	/// </summary>
	private const string _cWelcomeSith				= "TUTORIAL_WELCOME_SITH";
	private const string _cLearnWithMe				= "TUTORIAL_LEARN_WITH_ME";
	
	private const string _cMoveMobile				= "TUTORIAL_MOVE_MOBILE";
	private const string _cMoveWeb					= "TUTORIAL_MOVE_WEB";
	
	private const string _cAttackMobile				= "TUTORIAL_ATTACK_MOBILE";
	private const string _cAttackWeb				= "TUTORIAL_ATTACK_WEB";
	
	private const string _cCollect					= "TUTORIAL_COLLECT";
	private const string _cKeepMoving				= "TUTORIAL_KEEP_MOVING";
	
	private const string _cBuildMobile				= "TUTORIAL_BUILD_MOBILE";
	private const string _cBuildWeb					= "TUTORIAL_BUILD_WEB";
	
	private const string _cBuildUnitJedi			= "TUTORIAL_BUILD_UNIT_JEDI";
	private const string _cBuildUnitSith			= "TUTORIAL_BUILD_UNIT_SITH";

	
	private const string _cEscortJedi				= "TUTORIAL_ESCORT_JEDI";
	private const string _cEscortSith				= "TUTORIAL_ESCORT_SITH";

	private const string _cFindJedi					= "TUTORIAL_FIND_JEDI";
	private const string _cFindSith					= "TUTORIAL_FIND_SITH";
	
	private const string _cMissionComplete			= "MISSION_COMPLETE";
	private const string _cMissionFailed			= "MISSION_FAILED";

	// objectives and tutorial
	private const string _cOpenTheMap				= "TUTORIAL_OPEN_THE_MAP";
	
	/// <summary>
	/// Constants starting with _cObj are keys into the tutorialObjects registry, matched against
	/// each marker's objectID, not localisation keys; _cObjKeepMovingArrow has the same text as the
	/// _cKeepMoving message but is only used as an object key.
	/// </summary>
	private const string _cObjMoveArrow				= "TUTORIAL_MOVE_ARROW";
	private const string _cObjAttackTarget			= "TUTORIAL_ATTACK_TARGET";
	private const string _cObjKeepMovingArrow		= "TUTORIAL_KEEP_MOVING";
	
	private const string _cObjBuildPoint			= "TUTORIAL_BUILDPOINT";
	
	// mission 5
	private const string _cMission5DefeatJedi		= "MISSION5_DEFEAT_JEDI";
	private const string _cMission5DefeatSith		= "MISSION5_DEFEAT_SITH";
	private const string _cMission5FindDroid		= "MISSION5_FIND_DROID";
	private const string _cMission5GetToVault		= "MISSION5_GET_TO_VAULT";
	private const string _cMission5IntroJedi		= "MISSION5_INTRO_JEDI";
	private const string _cMission5IntroSith		= "MISSION5_INTRO_SITH";
	private const string _cMission5UnderAttack		= "MISSION5_UNDER_ATTACK";
	private const string _cMission5UseTheDroid		= "MISSION5_USE_THE_DROID";
	private const string _cMission5VaultOpen		= "MISSION5_OPENED_THE_VAULT";
	
	// mission 10
	private const string _cMission10Rescued1		= "MISSION10_RESCUED1";
	private const string _cMission10Rescued2		= "MISSION10_RESCUED2";
	private const string _cMission10Rescued3		= "MISSION10_RESCUED3";
	private const string _cMission10Rescued4		= "MISSION10_RESCUED4";
	private const string _cMission10Rescued5		= "MISSION10_RESCUED5";
	private const string _cMission10Escape			= "MISSION10_ESCAPE";
	
	// mission 9
	private const string _cObjM9Retreat1a			= "LEVEL_9_RETREAT_1A";
	private const string _cObjM9Retreat1b			= "LEVEL_9_RETREAT_1B";
	private const string _cObjM9Retreat1c			= "LEVEL_9_RETREAT_1C";
	private const string _cObjM9GoToPalace			= "LEVEL_9_GO_TO_PALACE";
	private const string _cObjM9Retreat2a			= "LEVEL_9_RETREAT_2A";
	private const string _cObjM9Retreat2b			= "LEVEL_9_RETREAT_2B";
	private const string _cObjM9Retreat2c			= "LEVEL_9_RETREAT_2C";
	private const string _cObjM9Retreat2d			= "LEVEL_9_RETREAT_2D";
	private const string _cObjM9Retreat2e			= "LEVEL_9_RETREAT_2E";
	private const string _cMission9Retreat			= "MISSION9_RETREAT";
	private const string _cMission9GetToPalace		= "MISSION9_GET_IN_PALACE";
	private const string _cMission9GateOpen			= "MISSION9_GATE_OPEN";
	private const string _cMission9FindMe			= "MISSION9_FIND_ME";
	private const string _cMission9TakeMeToJabba	= "MISSION9_TAKE_ME_TO_JABBA";
	private const string _cObjM9TakeToTrig			= "LEVEL9_TAKE_ME_TO_JABBA_TRIG";
	
	// mission 2
	private const string _cMission2ChaseJedi		= "MISSION2_CHASE_JEDI";
	private const string _cMission2ChaseSith		= "MISSION2_CHASE_SITH";
	private const string _cMission2Retreating		= "MISSION2_RETREATING";
	private const string _cMission2Trap				= "MISSION2_ITS_A_TRAP";
	
	// mission 3
	private const string _cMission3Intro			= "MISSION3_INTRO";
	private const string _cMission3Health75			= "MISSION3_HEALTH75";
	private const string _cMission3Health25			= "MISSION3_HEALTH25";
	private const string _cMission3Health50			= "MISSION3_HEALTH50";
	private const string _cMission3Left30			= "MISSION3_30LEFT";
	private const string _cMission3Left20			= "MISSION3_20LEFT";
	private const string _cMission3Left10			= "MISSION3_10LEFT";
	
	// mission 5 objectives
	private const string _cObjM5RouteToVault		= "LEVEL_5_ROUTE_TO_VAULT";
	
	// mission 6
	private const string _cMission6WestAttack		= "MISSION6_WEST";
	private const string _cMission6EastAttack		= "MISSION6_EAST";
	private const string _cMission6NorthAttack		= "MISSION6_NORTH";
	
	private const string _cMission6CapWest			= "MISSION6_CAP_WEST";
	private const string _cMission6CapEast			= "MISSION6_CAP_EAST";
	private const string _cMission6CapNorth			= "MISSION6_CAP_NORTH";
	
	private const string _cMission6NorthCapped		= "MISSION6_NORTH_CAPPED";
	private const string _cMission6EastCapped		= "MISSION6_EAST_CAPPED";
	private const string _cMission6WestCapped		= "MISSION6_WEST_CAPPED";
	
	private const string _cMission6PointCapped		= "MISSION6_POINT_CAPPED";
	private const string _cMission6CapAll			= "MISSION6_CAP_ALL_THE_POINTS";

	private const string _cObjM6HelperWest			= "LEVEL_6_HELPER_WEST";
	private const string _cObjM6HelperEast			= "LEVEL_6_HELPER_EAST";
	private const string _cObjM6HelperNorth			= "LEVEL_6_HELPER_NORTH";
	
	// mission 7:
	private const string _cMission7FindWatto		= "MISSION7_FIND_WATTO";
	private const string _cMission7DefendWatto		= "MISSION7_DEFEND_WATTO";
	private const string _cMission7Broken1			= "MISSION7_BROKEN1";
	private const string _cMission7Broken2			= "MISSION7_BROKEN2";
	private const string _cMission7FollowWatto		= "MISSION7_FOLLOW_WATTO";
	private const string _cMission7Fixed			= "MISSION7_FIXED";
	
	private const string _cObjM7MakeWattoMove			= "LEVEL_7_MAKE_WATTO_MOVE";
	private const string _cObjM7MakeWattoMoveObjChange	= "LEVEL_7_OBJECTIVE_CHANGE";

	// mission 8:
	private const string _cMission8EscapeJedi		= "MISSIONBRIEF/JEDI_TATOOINE4_1";
	/// <summary>
	/// These IDs already carry their own prefix, so ShowMessage first tries them under "GAME/" and,
	/// if that comes back empty, falls back to the bare key.
	/// </summary>
	private const string _cMission8RescueJedi		= "MISSIONBRIEF/JEDI_TATOOINE4_2";
	private const string _cMission8EscapeSith		= "MISSIONBRIEF/SITH_TATOOINE4_1";
	private const string _cMission8RescueSith		= "MISSIONBRIEF/SITH_TATOOINE4_2";
	
	// end prompt
	private const string _cEndPrompt1				= "END/PROMPT_1";
	private const string _cEndPrompt2				= "END/PROMPT_2";
	private const string _cEndPrompt3				= "END/PROMPT_3";
	
	private const string _cTurnBackJedi				= "TURNBACK_JEDI";
	private const string _cTurnBackSith				= "TURNBACK_SITH";
	
	private const string _cPilotRescued				= "PILOT_RESCUED";
	private const string _cThreepioFound			= "THREEPIO_FOUND";
	
	// mission g3
	private const string _cMissionG3Wave1				= "MISSION_G3_WAVE1";
	private const string _cMissionG3Wave2				= "MISSION_G3_WAVE2";
	private const string _cMissionG3Wave3				= "MISSION_G3_WAVE3";
	private const string _cMissionG3Wave4				= "MISSION_G3_WAVE4";
	private const string _cMissionG3Wave5				= "MISSION_G3_WAVE5";
	private const string _cMissionG3Wave6				= "MISSION_G3_WAVE6";
	
	private const string _cObjG3JediWave1				= "G3_JEDI_WAVE1";
	private const string _cObjG3JediWave2				= "G3_JEDI_WAVE2";
	private const string _cObjG3JediWave3				= "G3_JEDI_WAVE3";
	private const string _cObjG3JediWave4				= "G3_JEDI_WAVE4";
	private const string _cObjG3JediWave5				= "G3_JEDI_WAVE5";
	private const string _cObjG3JediWave6				= "G3_JEDI_WAVE6";
	
	private const string _cObjG3SithWave1				= "G3_SITH_WAVE1";
	private const string _cObjG3SithWave2				= "G3_SITH_WAVE2";
	private const string _cObjG3SithWave3				= "G3_SITH_WAVE3";
	private const string _cObjG3SithWave4				= "G3_SITH_WAVE4";
	private const string _cObjG3SithWave5				= "G3_SITH_WAVE5";
	private const string _cObjG3SithWave6				= "G3_SITH_WAVE6";
	
	
	/// <summary>
	/// Read from outside through _pState; it changes only through ChangeState, Flush and the UNSET
	/// step on mission failure.
	/// </summary>
	private STATE _state = STATE.UNSET;		// Our current state.
	
	/// <summary>
	/// Maps objectID to marker; created in Awake, so RegisterTutorialObject called before this
	/// component's Awake would find it null.
	/// </summary>
	private Dictionary<string, TutorialObject> tutorialObjects;
	/// <summary>
	/// Message (and root override) that ShowMessage could not display yet; Update re-sends it every
	/// frame until ShowMessage succeeds and nulls it.
	/// </summary>
	string _waitingMessage;
	string _waitingOverride;
	/// <summary>
	/// The last message actually shown, kept so ShowLastMessage can redisplay it; cleared when a
	/// mission ends so results are not re-shown.
	/// </summary>
	string _lastMessageSent;
	string _lastOverrideSent;
	/// <summary>
	/// Real time of the last successful display, exposed through GetLastMessageTime.
	/// </summary>
	float _lastMessageTime = 0.0f;
	/// <summary>
	/// Real time of the last accepted box close, used for the 0.2 s debounce in OnTutorialBoxTouch.
	/// </summary>
	float _lastBoxCloseTime = 0.0f;
	/// <summary>
	/// Real time at which Update auto-closes the box; -1 means no timer is pending.
	/// </summary>
	private float _tutorialBoxCloseTime = -1;
	
	public STATE _pState { get { return _state; } }

	/// <summary>
	/// Creates the registry and hides any box left showing; HideMessage does nothing if the HUD
	/// does not exist yet.
	/// </summary>
	void Awake()
	{		
		Instance 		= this;
		tutorialObjects = new Dictionary<string, TutorialObject>();
		
		HideMessage();
	}
	
	/// <summary>
	/// Resets state and message bookkeeping without running OnExitState, so markers enabled by the
	/// current state stay as they are. The registry and the debounce time are also kept.
	/// </summary>
	public void Flush () {
		_state						= STATE.UNSET;
		_tutorialBoxCloseTime		= -1;
		_lastMessageTime			= 0;
		_lastMessageSent			= null;
		_lastOverrideSent			= null;
		_waitingMessage				= null;
		_waitingOverride			= null;  
	}

	/// <summary>
	/// Exit handling always runs for the old state before the new one is entered, even when both
	/// are the same. So re-entering a state disables and then re-enables its markers and shows its
	/// prompt again.
	/// </summary>
	public void ChangeState(STATE newState)
	{
		OnExitState(_state);
		_state = newState;
		OnEnterState(_state);
	}
	
	/// <summary>
	/// Called when the prompt box is closed, either by the player or by the timer in Update. Some
	/// states move on to a follow-up state (Welcome → LearnWithMe → Move); most just hide the box
	/// and stay in the same state.
	/// </summary>
	public void OnTutorialBoxTouch()
	{
		// Real time is used because mission end sets Time.timeScale to 0; closes within 0.2 s of
		// the last accepted one are ignored, e.g. a touch at 10.15 after one at 10.0 does nothing.
		if (Time.realtimeSinceStartup < _lastBoxCloseTime + 0.2f) return;
		_lastBoxCloseTime = Time.realtimeSinceStartup;
	
		switch (_state)
		{
			case STATE.TUTORIAL_WELCOME:
				ChangeState(STATE.TUTORIAL_LEARN_WITH_ME);
				break;
				
			
			case STATE.TUTORIAL_LEARN_WITH_ME:
				ChangeState(STATE.TUTORIAL_MOVE);
				break;
			
			
			case STATE.TUTORIAL_COLLECT:
				ChangeState(STATE.TUTORIAL_KEEP_MOVING);
				break;
				
			
			// Closing the escort prompt chains into the open-the-map prompt rather than hiding the
			// box.
			case STATE.TUTORIAL_ESCORT:
				ChangeState(STATE.TUTORIAL_OPEN_THE_MAP);
				break;
				
			
			case STATE.MISSION5_UNDER_ATTACK:
				ChangeState(STATE.MISSION5_DEFEAT_ENEMY);
				break;
			

			// Closing the gate-open prompt ends the mission as a success.
			case STATE.MISSION9_GATE_OPEN:
				ChangeState(STATE.MISSION_COMPLETE);
				break;
			
			// Closing a first-capture prompt shows the matching "capture" instruction; the helper
			// marker enabled on entry stays on.
			case STATE.MISSION6_FIRSTCAP_EAST:	
				ChangeState(STATE.MISSION6_CAP_THE_EAST);
				break;
			
			case STATE.MISSION6_FIRSTCAP_WEST:
				ChangeState(STATE.MISSION6_CAP_THE_WEST);			
				break;
			
			case STATE.MISSION6_FIRSTCAP_NORTH:	
				ChangeState(STATE.MISSION6_CAP_THE_NORTH);
				break;
			
			
			case STATE.MISSION7_BROKEN1:
				ChangeState(STATE.MISSION7_BROKEN2);
				break;
			
			
			case STATE.MISSION8_ESCAPE:
				ChangeState(STATE.MISSION8_RESCUE);
				break;
			
			
			case STATE.MISSION10_RESCUED5:
				ChangeState(STATE.MISSION10_RESCUEDALL);
				break;
				
			// Informational states: the state is kept and only the box closes, so game code must
			// call ChangeState to move on.
			case STATE.TUTORIAL_MOVE:
			case STATE.TUTORIAL_ATTACK:
			case STATE.TUTORIAL_KEEP_MOVING:
			case STATE.TUTORIAL_BUILD:
			case STATE.TUTORIAL_FIND:
			case STATE.MISSION5_INTRO:
			case STATE.MISSION5_FIND_DROID:
			case STATE.MISSION5_GET_TO_VAULT:
			case STATE.MISSION5_DEFEAT_ENEMY:
			case STATE.MISSION10_RESCUED1:
			case STATE.MISSION10_RESCUED2:
			case STATE.MISSION10_RESCUED3:
			case STATE.MISSION10_RESCUED4:
			case STATE.MISSION10_ESCAPE:
			case STATE.MISSION9_RETREAT:
			case STATE.MISSION9_GET_IN_PALACE:
			case STATE.MISSION9_RETREAT2:
			case STATE.MISSION9_FIND_ME:
			case STATE.MISSION9_TAKE_ME_TO_JABBA:
			case STATE.MISSION2_CHASE:
			case STATE.MISSION2_TRAP:
			case STATE.MISSION2_RETREATING:
			case STATE.MISSION2_END:
			case STATE.MISSION6_CAP_THE_EAST:
			case STATE.MISSION6_CAP_THE_WEST:
			case STATE.MISSION6_CAP_THE_NORTH:
			case STATE.MISSION6_EAST_POINT_CAPPED:
			case STATE.MISSION6_NORTH_POINT_CAPPED:
			case STATE.MISSION6_WEST_POINT_CAPPED:
			case STATE.MISSION6_EAST_UNDER_ATTACK:
			case STATE.MISSION6_WEST_UNDER_ATTACK:
			case STATE.MISSION6_NORTH_UNDER_ATTACK:
			case STATE.MISSION7_FIND_WATTO:
			case STATE.MISSION7_DEFEND_WATTO:
			case STATE.MISSION7_FOLLOW_WATTO:
			case STATE.MISSION7_FIXED:
			case STATE.MISSION7_BROKEN2:
			case STATE.TURN_BACK:
			case STATE.MISSION8_RESCUE:
			case STATE.PILOT_RESCUED:
			case STATE.THREEPIO_FOUND:
			case STATE.MISSION10_RESCUEDALL:
			case STATE.MISSION3_INTRO:
			case STATE.MISSION3_HEALTH75:
			case STATE.MISSION3_HEALTH50:
			case STATE.MISSION3_HEALTH25:
			case STATE.MISSION3_30LEFT:
			case STATE.MISSION3_20LEFT:
			case STATE.MISSION3_10LEFT:
			case STATE.TUTORIAL_OPEN_THE_MAP:
			case STATE.MISSION5_OPENED_VAULT:
			case STATE.MISSION6_CAP_ALL_THE_POINTS:
			case STATE.MISSION_G3_WAVE1:
			case STATE.MISSION_G3_WAVE2:
			case STATE.MISSION_G3_WAVE3:
			case STATE.MISSION_G3_WAVE4:
			case STATE.MISSION_G3_WAVE5:
			case STATE.MISSION_G3_WAVE6:
				HideMessage();
				break;
				
			// Failure closes by fading out to the fail flow and then dropping to UNSET;
			// OnEnterState has no UNSET case, so nothing new is shown while the fade runs.
			case STATE.MISSION_FAILED:
				HideMessage();
				ScreenOut(false);
				ChangeState(STATE.UNSET);
				break;
				
			// The stats read here are set by EvaluateMissionCompleteRequirements for planet index
			// 8, which has not run yet on the first completion of TATOOINE_4. So the first
			// completion plays the three end prompts, and later ones fade straight to the win
			// flow.
			case STATE.MISSION_COMPLETE:
				bool tatooineComplete = AchievementSystem.Instance.stats.GetStatBoolean("level8CompleteJedi") || AchievementSystem.Instance.stats.GetStatBoolean("level8CompleteSith");
				if (GlobalInGameData._pCurrentMission == GlobalDefines.MISSION.TATOOINE_4 && !tatooineComplete)
				{
					ChangeState(STATE.END_PROMPT1);
				}
				else
				{
					HideMessage();
					ScreenOut(true);
				}
				break;
				
			// The end prompts step 1 → 2 → 3 on each close; entering prompt 3 records the results,
			// and closing it fades out as a win.
			case STATE.END_PROMPT1:
				Debug.Log("P1");
				ChangeState(STATE.END_PROMPT2);
				break;
			
			case STATE.END_PROMPT2:
				Debug.Log("P2");
				ChangeState(STATE.END_PROMPT3);			
				break;
			
			case STATE.END_PROMPT3:
				Debug.Log ("P3");
				HideMessage();
				ScreenOut(true);
				break;
				
			// States with no case, UNSET included, just hide the box.
			default:
				HideMessage();
				break;
		}
	}
	
	/// <summary>
	/// Turns off the markers an old state turned on, so any state change, not just the expected
	/// next one, clears them.
	/// </summary>
	private void OnExitState(STATE oldState)   // Called when I leave a state
	{
		switch(oldState)
		{
			case STATE.TUTORIAL_MOVE:
				DisableObject(_cObjMoveArrow);
				break;
				
			// Leaving the first retreat hides its three arrows and turns on the palace marker;
			// leaving GET_IN_PALACE turns it off again.
			case STATE.MISSION9_RETREAT:
				DisableObject(_cObjM9Retreat1a);
				DisableObject(_cObjM9Retreat1b);
				DisableObject(_cObjM9Retreat1c);				
				EnableObject(_cObjM9GoToPalace);
				break;
				
			case STATE.MISSION9_RETREAT2:
				DisableObject(_cObjM9Retreat2a);
				DisableObject(_cObjM9Retreat2b);
				DisableObject(_cObjM9Retreat2c);
				DisableObject(_cObjM9Retreat2d);
				DisableObject(_cObjM9Retreat2e);
				break;
				
			case STATE.MISSION9_GET_IN_PALACE:
				DisableObject(_cObjM9GoToPalace);
				break;
			
			case STATE.TUTORIAL_ATTACK:
				DisableObject(_cObjAttackTarget);
				break;
				
			case STATE.TUTORIAL_KEEP_MOVING:
				DisableObject(_cObjKeepMovingArrow);
				break;
				
			case STATE.TUTORIAL_BUILD:
				DisableObject(_cObjBuildPoint);
				break;
		}
	}
	
	/// <summary>
	/// Shows the state's prompt and applies its side effects. A state with no case changes nothing
	/// on entry.
	/// </summary>
	private void OnEnterState(STATE newState) // Called when I enter a new State
	{
		switch (newState)
		{
			
			// Both branches freeze time and lock movement. Only the non-prompt branch records
			// results and clears the last message; on the end-prompt path both happen when
			// END_PROMPT3 is entered.
			case STATE.MISSION_COMPLETE:
				bool tatooineComplete = AchievementSystem.Instance.stats.GetStatBoolean("level8CompleteJedi") || AchievementSystem.Instance.stats.GetStatBoolean("level8CompleteSith");
				// Same check as in OnTutorialBoxTouch; both must agree, or the end prompts will be
				// skipped or not reached.
				if (GlobalInGameData._pCurrentMission == GlobalDefines.MISSION.TATOOINE_4 && !tatooineComplete)
				{
					ShowMessage(_cMissionComplete, null);
					AllowMove(false);
					Time.timeScale = 0.0f;
					SoundManager.Instance.PlayOneShotSoundHud("hu_mission_complete");
				}
				else
				{
					// Results are evaluated before time is frozen; the 2 s auto-close set by
					// ShowMessage runs on real time, so it still fires with timeScale at 0.
					ShowMessage(_cMissionComplete, null);
					AllowMove(false);
					EvaluateMissionCompleteRequirements();
					Time.timeScale = 0.0f;
					SoundManager.Instance.PlayOneShotSoundHud("hu_mission_complete");
					ClearLastMessage();
				}
				break;
				
			// Like MISSION_FAILED but starts the fail fade at once with no prompt, so no close is
			// needed to leave the mission.
			case STATE.MISSION_FAILED_NO_PROMPT:
				GlobalInGameData._pThisMissionStar1 = false;
				GlobalInGameData._pThisMissionStar2 = false;
				GlobalInGameData._pThisMissionStar3 = false;
				AllowMove(false);
				Time.timeScale = 0.0f;
				ScreenOut(false);
				SoundManager.Instance.PlayOneShotSoundHud("hu_mission_fail");
				ClearLastMessage();
				break;
				
			// Clears all three star flags so a failed run cannot record stars; the fade to the
			// fail flow starts only when the prompt closes, by touch or the 2 s timer.
			case STATE.MISSION_FAILED:
				GlobalInGameData._pThisMissionStar1 = false;
				GlobalInGameData._pThisMissionStar2 = false;
				GlobalInGameData._pThisMissionStar3 = false;
				ShowMessage(_cMissionFailed, null);
				AllowMove(false);
				Time.timeScale = 0.0f;
				SoundManager.Instance.PlayOneShotSoundHud("hu_mission_fail");
				ClearLastMessage();
				break;
			
			// Movement stays locked from the welcome prompt until TUTORIAL_MOVE is entered.
			case STATE.TUTORIAL_WELCOME:
				ShowMessageAllegiance(_cWelcomeJedi, _cWelcomeSith);
				AllowMove(false);
				break;
				
			case STATE.TUTORIAL_LEARN_WITH_ME:
				ShowMessage(_cLearnWithMe, null);
				break;
				
			// Shows the first of the two device IDs, unlocks movement and turns on the move arrow,
			// which OnExitState turns off when the state is left.
			case STATE.TUTORIAL_MOVE:
				ShowMessageDevice(_cMoveWeb, _cMoveMobile);
				AllowMove(true);
				EnableObject(_cObjMoveArrow);
				break;
				
			case STATE.TUTORIAL_ATTACK:
				ShowMessageDevice(_cAttackWeb, _cAttackMobile);
				EnableObject(_cObjAttackTarget);
				break;
				
			case STATE.TUTORIAL_COLLECT:
				ShowMessage(_cCollect, null);
				break;
				
			case STATE.TUTORIAL_KEEP_MOVING:
				ShowMessage(_cKeepMoving, null);
				EnableObject(_cObjKeepMovingArrow);
				break;
				
			case STATE.TUTORIAL_BUILD:
				ShowMessageDevice(_cBuildWeb, _cBuildMobile);
				EnableObject(_cObjBuildPoint);
				break;

			case STATE.TUTORIAL_FIND:
				ShowMessageAllegiance(_cFindJedi, _cFindSith);
				break;
				
			case STATE.TUTORIAL_ESCORT:
				ShowMessageAllegiance(_cEscortJedi, _cEscortSith);
				break;
				
			case STATE.TUTORIAL_OPEN_THE_MAP:
				ShowMessage(_cOpenTheMap, null);
				break;
				
			case STATE.MISSION5_INTRO:
				ShowMessageAllegiance(_cMission5IntroJedi, _cMission5IntroSith);
				break;
				
			case STATE.MISSION5_FIND_DROID:
				ShowMessage(_cMission5FindDroid, null);
				break;
			
			case STATE.MISSION5_GET_TO_VAULT:
				ShowMessage(_cMission5UseTheDroid, null);
				EnableObject(_cObjM5RouteToVault);
				break;
				
			case STATE.MISSION5_UNDER_ATTACK:
				ShowMessage(_cMission5UnderAttack, null);
				break;
				
			case STATE.MISSION5_DEFEAT_ENEMY:
				ShowMessageAllegiance(_cMission5DefeatJedi, _cMission5DefeatSith);
				break;
				
			case STATE.MISSION5_OPENED_VAULT:
				ShowMessage(_cMission5VaultOpen, null);
				break;
				
			case STATE.MISSION8_ESCAPE:
				ShowMessageAllegiance(_cMission8EscapeJedi, _cMission8EscapeSith);
				break;
				
			case STATE.MISSION8_RESCUE:
				ShowMessageAllegiance(_cMission8RescueJedi, _cMission8RescueSith);
				break;
				
			case STATE.MISSION10_ESCAPE:
				ShowMessage(_cMission10Escape, null);
				break;
				
			case STATE.MISSION10_RESCUED1:
				ShowMessage(_cMission10Rescued1, null);
				break;
				
			case STATE.MISSION10_RESCUED2:
				ShowMessage(_cMission10Rescued2, null);
				break;
				
			case STATE.MISSION10_RESCUED3:
				ShowMessage(_cMission10Rescued3, null);
				break;
				
			case STATE.MISSION10_RESCUED4:
				ShowMessage(_cMission10Rescued4, null);
				break;
							
			// Reaching the fifth rescue also checks the speed-rescue stat, by level elapsed time.
			case STATE.MISSION10_RESCUED5:
				ShowMessage(_cMission10Rescued5, null);

				// The limit is read from the stat store rather than hard-coded here.
				float rescueAchTime	= AchievementSystem.Instance.stats.GetStatFloat(GlobalDefines.GameDefines._cAchiP2RescueBestTime);
				
				// Elapsed time uses scaled Time.time against the level start time; e.g. start 12,
				// now 200, limit 240 → 188 ≤ 240, so the stat is set. Exactly equal still counts.
				if (Time.time - GlobalInGameData._pLevelStartTime <= rescueAchTime)
				{
					AchievementSystem.Instance.stats.SetStatBoolean(GlobalDefines.GameDefines._cAchiP2SpeedRescue, true);
				}
				break;
				
			// Uses the mission 8 escape prompt pair for the all-rescued state.
			case STATE.MISSION10_RESCUEDALL:
				ShowMessageAllegiance(_cMission8EscapeJedi, _cMission8EscapeSith);
				break;
				
			case STATE.MISSION6_CAP_THE_EAST:
				ShowMessage(_cMission6CapEast, null);
				break;
			
			case STATE.MISSION6_CAP_THE_WEST:
				ShowMessage(_cMission6CapWest, null);
				break;

			case STATE.MISSION6_CAP_THE_NORTH:
				ShowMessage(_cMission6CapNorth, null);
				break;
			
			case STATE.MISSION6_EAST_POINT_CAPPED:
				ShowMessage(_cMission6EastCapped, null);				
				DisableObject(_cObjM6HelperEast);
				break;
			
			case STATE.MISSION6_WEST_POINT_CAPPED:
				ShowMessage(_cMission6WestCapped, null);
				DisableObject(_cObjM6HelperWest);
				break;
			
			case STATE.MISSION6_NORTH_POINT_CAPPED:
				ShowMessage(_cMission6NorthCapped, null);
				DisableObject(_cObjM6HelperNorth);
				break;
			
			case STATE.MISSION6_EAST_UNDER_ATTACK:
				ShowMessage(_cMission6EastAttack, null);
				break;
			
			case STATE.MISSION6_WEST_UNDER_ATTACK:
				ShowMessage(_cMission6WestAttack, null);
				break;
			
			case STATE.MISSION6_NORTH_UNDER_ATTACK:
				ShowMessage(_cMission6NorthAttack, null);				
				break;			
			
			case STATE.MISSION6_CAP_ALL_THE_POINTS:
				ShowMessage(_cMission6CapAll, null);
				break;
			
			// First capture: only the captured point's helper is on, and the other two are forced
			// off whatever their earlier state.
			case STATE.MISSION6_FIRSTCAP_EAST:
				ShowMessage(_cMission6PointCapped, null);
				EnableObject(_cObjM6HelperEast);
				DisableObject(_cObjM6HelperWest);
				DisableObject(_cObjM6HelperNorth);
				break;
			
			case STATE.MISSION6_FIRSTCAP_NORTH:
				ShowMessage(_cMission6PointCapped, null);
				EnableObject(_cObjM6HelperNorth);
				DisableObject(_cObjM6HelperEast);
				DisableObject(_cObjM6HelperWest);
				break;
			
			case STATE.MISSION6_FIRSTCAP_WEST:
				ShowMessage(_cMission6PointCapped, null);
				EnableObject(_cObjM6HelperWest);
				DisableObject(_cObjM6HelperEast);
				DisableObject(_cObjM6HelperNorth);
				break;
				
			case STATE.MISSION2_CHASE:
				ShowMessageAllegiance(_cMission2ChaseJedi, _cMission2ChaseSith);
				break;
				
			case STATE.MISSION2_RETREATING:
				ShowMessage(_cMission2Retreating, null);
				break;
			
			case STATE.MISSION2_TRAP:
				ShowMessage(_cMission2Trap, null);
				break;
				
			case STATE.MISSION3_INTRO:
				ShowMessage(_cMission3Intro, null);
				break;

			case STATE.MISSION3_HEALTH75:
				ShowMessage(_cMission3Health75, null);
				break;
			case STATE.MISSION3_HEALTH50:
				ShowMessage(_cMission3Health50, null);
				break;
			case STATE.MISSION3_HEALTH25:
				ShowMessage(_cMission3Health25, null);
				break;


			case STATE.MISSION3_10LEFT:
				ShowMessage(_cMission3Left10, null);
				break;
			case STATE.MISSION3_20LEFT:
				ShowMessage(_cMission3Left20, null);
				break;
			case STATE.MISSION3_30LEFT:
				ShowMessage(_cMission3Left30, null);
				break;
				
				
			// Entering this state also sets the shortcut stat, whether or not the prompt can be
			// shown at once.
			case STATE.MISSION9_GATE_OPEN:
				ShowMessage(_cMission9GateOpen, null);
				AchievementSystem.Instance.stats.SetStatBoolean(GlobalDefines.GameDefines._cAchiP2Shortcut, true);
				break;
				
			case STATE.MISSION9_FIND_ME:
				ShowMessage(_cMission9FindMe, null);
				EnableObject(_cObjM9TakeToTrig);
				break;
				
			// Re-enables the palace marker that leaving MISSION9_RETREAT enabled and leaving
			// GET_IN_PALACE disabled.
			case STATE.MISSION9_TAKE_ME_TO_JABBA:
				ShowMessage(_cMission9TakeMeToJabba, null);	
				EnableObject(_cObjM9GoToPalace);
				break;
				
			case STATE.MISSION9_RETREAT:
				ShowMessage(_cMission9Retreat, null);			
				break;
				
			// Reuses the first retreat message and turns on the five second-retreat arrows, which
			// are all turned off on exit.
			case STATE.MISSION9_RETREAT2:
				ShowMessage(_cMission9Retreat, null);			
				EnableObject(_cObjM9Retreat2a);
				EnableObject(_cObjM9Retreat2b);
				EnableObject(_cObjM9Retreat2c);
				EnableObject(_cObjM9Retreat2d);
				EnableObject(_cObjM9Retreat2e);
				break;
				
			case STATE.MISSION9_GET_IN_PALACE:
				ShowMessage(_cMission9GetToPalace, null);			
				break;
				
			case STATE.MISSION7_FIND_WATTO:
				ShowMessage(_cMission7FindWatto, null);
				break;
				
			case STATE.MISSION7_DEFEND_WATTO:
				ShowMessage(_cMission7DefendWatto, null);
				break;
			
			// Sends the order message to two registered objects; missing IDs or receivers are
			// skipped silently.
			case STATE.MISSION7_FOLLOW_WATTO:
				ShowMessage(_cMission7FollowWatto, null);
				IssueCommandToObject(_cObjM7MakeWattoMove);
				IssueCommandToObject(_cObjM7MakeWattoMoveObjChange);
				break;
			
			case STATE.MISSION7_FIXED:
				ShowMessage(_cMission7Fixed, null);
				break;
				
			case STATE.MISSION7_BROKEN1:
				ShowMessage(_cMission7Broken1, null);
				break;
			
			case STATE.MISSION7_BROKEN2:
				ShowMessage(_cMission7Broken2, null);
				break;

			case STATE.TURN_BACK:
				ShowMessageAllegiance(_cTurnBackJedi, _cTurnBackSith);
				break;

			case STATE.THREEPIO_FOUND:
				ShowMessage(_cThreepioFound, null);
				break;
			
			case STATE.PILOT_RESCUED:
				ShowMessage(_cPilotRescued, null);
				break;
			
				
			case STATE.END_PROMPT1:
				ShowMessage(_cEndPrompt1, null);
				break;
			case STATE.END_PROMPT2:
				ShowMessage(_cEndPrompt2, null);
				break;
			// Results are recorded only here on the TATOOINE_4 end-prompt path; after this the
			// stats checked in MISSION_COMPLETE read true.
			case STATE.END_PROMPT3:
				ShowMessage(_cEndPrompt3, null);
				EvaluateMissionCompleteRequirements();
				ClearLastMessage();
				break;
			
			// Each wave shows its prompt and starts the spawner registered for the player's
			// allegiance only.
			case STATE.MISSION_G3_WAVE1:
				ShowMessage(_cMissionG3Wave1, null);
				StartSpawnOnObject(_cObjG3JediWave1, _cObjG3SithWave1);
				break;
			case STATE.MISSION_G3_WAVE2:
				ShowMessage(_cMissionG3Wave2, null);
				StartSpawnOnObject(_cObjG3JediWave2, _cObjG3SithWave2);
				break;
			case STATE.MISSION_G3_WAVE3:
				ShowMessage(_cMissionG3Wave3, null);
				StartSpawnOnObject(_cObjG3JediWave3, _cObjG3SithWave3);
				break;
			case STATE.MISSION_G3_WAVE4:
				ShowMessage(_cMissionG3Wave4, null);
				StartSpawnOnObject(_cObjG3JediWave4, _cObjG3SithWave4);
				break;
			case STATE.MISSION_G3_WAVE5:
				ShowMessage(_cMissionG3Wave5, null);
				StartSpawnOnObject(_cObjG3JediWave5, _cObjG3SithWave5);
				break;
			case STATE.MISSION_G3_WAVE6:
				ShowMessage(_cMissionG3Wave6, null);
				StartSpawnOnObject(_cObjG3JediWave6, _cObjG3SithWave6);
				break;
				
				
		}
	}
	
	/// <summary>
	/// Tells callers whether HUD input should be accepted now: never while the camera is fading,
	/// not fully visible, or in one of the finish states.
	/// </summary>
	public bool StateAllowsHudInteraction()
	{
		Debug.Log ("StateAllowsHudInteraction = " + _state);
		// Reads the active camera without a null check; if the camera has no CameraFade, only the
		// state test applies.
		CameraFade fade = GlobalInGameData._pActiveCamera.GetComponent<CameraFade>();
		if (fade!=null)
		{
			if (fade.IsFading())
			{
				return false;
			}
			// visibility must be exactly 1, so any partial fade, in or out, blocks interaction.
			if (fade.visibility!=1)
			{
				return false;
			}
		}
		
		switch(_state)
		{
			case STATE.END_PROMPT1:
			case STATE.END_PROMPT2:
			case STATE.END_PROMPT3:
			case STATE.MISSION_COMPLETE:
			case STATE.MISSION_FAILED:
			case STATE.MISSION_FAILED_NO_PROMPT:
				// these are finish states!
				return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Writes a shared flag read by other code; this class locks it at welcome and mission end and
	/// unlocks it at TUTORIAL_MOVE and in OnMissionFinished.
	/// </summary>
	private void AllowMove(bool allow)
	{
		GlobalInGameData._pCanMove = allow;
	}
	
	/// <summary>
	/// Safe to call before the HUD exists; it then does nothing.
	/// </summary>
	private void HideMessage()
	{
		if (ScreenControllerHud.Instance == null) return;
		
		ScreenControllerHud.Instance.HideTutorialBox();
	}
	
	/// <summary>
	/// Picks the Jedi or Sith message by the player's allegiance; any other allegiance shows
	/// nothing.
	/// </summary>
	private void ShowMessageAllegiance(string messageIDJedi, string messageIDSith, string rootOverride = null)
	{
		switch (ActorAllegiance._pPlayerAllegiance)
		{
			case GlobalDefines.ALLEGIANCE.JEDI:
				ShowMessage(messageIDJedi, rootOverride);
				break;
				
			case GlobalDefines.ALLEGIANCE.SITH:
				ShowMessage(messageIDSith, rootOverride);
				break;
		}
	}
	
	private void ShowMessageDevice(string messageIDWeb, string messageIDMobile)
	{
		ShowMessage(messageIDWeb);
	}

	/// <summary>
	/// Starts the end fade whose callback changes the flow; with no active camera or no CameraFade
	/// component nothing happens, and the flow never changes.
	/// </summary>
	private void ScreenOut(bool won)
	{
		if ( GlobalInGameData._pActiveCamera == null )
			return;
		
		CameraFade cameraFade = GlobalInGameData._pActiveCamera.GetComponent<CameraFade>();
		if ( cameraFade != null )
		{
			if (won)
			{
				// The callback runs when the fade finishes; won selects the win or fail handler.
				cameraFade.FadeOut(0, new CameraFade.OnFadeCompleteCallback(WaitForFlowChangeWin));
			}
			else
			{
				cameraFade.FadeOut(0, new CameraFade.OnFadeCompleteCallback(WaitForFlowChangeFail));
			}
		}
	}
	
	/// <summary>
	/// Runs after the win fade: finishes the mission, then goes to the result screen for rank runs,
	/// otherwise the win screen.
	/// </summary>
	void WaitForFlowChangeWin()
	{			
		OnMissionFinished();
		if ( Facades<FlowFacade>.Instance != null )
		{
			if (GlobalInGameData._pIsMonitoringRank)
				Facades<FlowFacade>.Instance.FollowLink("MiniLevel_Result");
			else
				Facades<FlowFacade>.Instance
								   .FollowLink("GameResults_Win");
		}
	}

	/// <summary>
	/// Same as the win path, but a non-rank run returns to mission selection.
	/// </summary>
	void WaitForFlowChangeFail()
	{		
		OnMissionFinished();
		if ( Facades<FlowFacade>.Instance != null )
		{
			if (GlobalInGameData._pIsMonitoringRank)
				Facades<FlowFacade>.Instance.FollowLink("MiniLevel_Result");
			else
				Facades<FlowFacade>.Instance.FollowLink("MissionSelect");
		}
	}
	
	/// <summary>
	/// Runs every frame, even at timeScale 0, so deferred messages and timed closes still happen
	/// during the frozen mission end.
	/// </summary>
	private void Update()
	{
		// Retries the deferred message until the HUD can show it.
		if (_waitingMessage != null)
		{
			ShowMessage(_waitingMessage, _waitingOverride);
		}
		
		// The timer is cleared before the close runs, so it fires once; if the 0.2 s debounce
		// rejects that close, the box is not closed by this timer again.
		if (_tutorialBoxCloseTime != -1 && Time.realtimeSinceStartup > _tutorialBoxCloseTime)
		{
			_tutorialBoxCloseTime = -1;
			OnTutorialBoxTouch();
		}
	}
	
	/// <summary>
	/// Re-shows the last displayed message with its root override; does nothing after
	/// ClearLastMessage or OnMissionFinished.
	/// </summary>
	public void ShowLastMessage()
	{
		if (_lastMessageSent == null)
		{
			return;
		}
		
		Debug.Log("Re-showing message: " + _lastMessageSent);
		ShowMessage(_lastMessageSent, _lastOverrideSent);
	}
	

	/// <summary>
	/// Called at mission end so ShowLastMessage cannot bring a mission prompt back over the result.
	/// </summary>
	public void ClearLastMessage()
	{
		_lastMessageSent = null;
		_lastOverrideSent = null;
	}
	
	/// <summary>
	/// Displays a message now or keeps it for Update. It also records it for re-showing and arms
	/// the auto-close timer. Only the latest deferred message is kept, so a newer call replaces one
	/// still waiting.
	/// </summary>
	private void ShowMessage(string messageID, string rootOverride = null)
	{
		// Defers while the HUD is missing or animating; a later call of ShowMessage from Update
		// will show it.
		if (ScreenControllerHud.Instance == null || ScreenControllerHud.Instance.gameObject == null || ScreenControllerHud.Instance.IsTweening())
		{
			_waitingMessage = messageID;
			_waitingOverride = rootOverride;
			return;
		}
		
		// Also defers while the unit build screen is open, so the prompt appears after returning
		// to the HUD.
		if (Facades<FlowFacade>.Instance.CurrentLocation == "UnitBuildScreen")
		{
			_waitingMessage = messageID;
			_waitingOverride = rootOverride;
			return;
		}
		
		// Only the message is cleared; the stored override is overwritten at the next deferral.
		_waitingMessage = null;
		
		{
			ScreenControllerHud.Instance.ShowTutorialBox();
	
			// Looks up "GAME/" + ID first; e.g. "MISSION3_INTRO" tries "GAME/MISSION3_INTRO".
			string s = Facades<LocalisationFacade>.Instance.GetStringOrEmpty(string.Format("GAME/{0}", messageID));
			// If the prefixed key gives null or empty text, the bare ID is tried; if that is also
			// empty, an empty box is shown.
			if (s == null || s.Length == 0) // we failed to load, so try the other path
			{
				s = Facades<LocalisationFacade>.Instance.GetStringOrEmpty(messageID);
			}
			
			ScreenControllerHud.Instance.SetTutorialText(s, rootOverride);
			_lastMessageSent	= messageID;
			_lastOverrideSent	= rootOverride;
			// Every prompt auto-closes 20 real seconds after display, and closing runs the same
			// path as a touch, so chained states advance on their own.
			_tutorialBoxCloseTime = Time.realtimeSinceStartup + 20.0f; // Don't show for too long!
			
			// Result prompts close after 2 s instead, which starts the end fade or the end-prompt
			// chain quickly.
			if (messageID == _cMissionComplete || messageID == _cMissionFailed)
			{
				_tutorialBoxCloseTime = Time.realtimeSinceStartup + 2.0f;
			}
			
			_lastMessageTime = Time.realtimeSinceStartup;
		}
	}
	
	public float GetLastMessageTime()
	{
		return _lastMessageTime;
	}
	
	/// <summary>
	/// Registers a marker under its objectID; a second marker with the same ID replaces the first.
	/// </summary>
	public void RegisterTutorialObject(TutorialObject other)
	{
		tutorialObjects[other.objectID] = other;
	}
	
	/// <summary>
	/// Unknown IDs are ignored, so a scene without a given marker needs no special handling.
	/// </summary>
	public void EnableObject(string objectID)
	{
		if (tutorialObjects.ContainsKey(objectID))
		{
			tutorialObjects[objectID].Enable(true);
		}
	}
	
	/// <summary>
	/// Chooses the Jedi or Sith spawner ID by allegiance; any other allegiance starts nothing.
	/// </summary>
	public void StartSpawnOnObject(string objectIDJedi, string objectIDSith)
	{
		switch (ActorAllegiance._pPlayerAllegiance)
		{
			case GlobalDefines.ALLEGIANCE.JEDI:
				StartSpawnOnObject(objectIDJedi);
				break;
				
			case GlobalDefines.ALLEGIANCE.SITH:
				StartSpawnOnObject(objectIDSith);
				break;
		}
	}
	
	/// <summary>
	/// Starts spawning only if the registered object carries a SpawnController; otherwise nothing
	/// happens.
	/// </summary>
	public void StartSpawnOnObject(string objectID)
	{
		if (tutorialObjects.ContainsKey(objectID))
		{
			SpawnController spawner = tutorialObjects[objectID].GetComponent<SpawnController>();
			
			if (spawner != null)
			{
				spawner.BeginSpawning();
			}
		}
	}
	
	public void IssueCommandToObject(string objectID)
	{
		if (tutorialObjects.ContainsKey(objectID))
		{
			// SendMessage calls any ExecuteObjectOrder method on the object's components;
			// DontRequireReceiver means none is required.
			tutorialObjects[objectID].gameObject.SendMessage("ExecuteObjectOrder", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Mirror of EnableObject; unknown IDs are ignored.
	/// </summary>
	public void DisableObject(string objectID)
	{
		if (tutorialObjects.ContainsKey(objectID))
		{
			tutorialObjects[objectID].Enable(false);
		}
	}
	
	/// <summary>
	/// Sets this run's star flags by mission rules. It then writes completion and star stats under
	/// names built from a per-mission index and the player's allegiance. A tracking event is logged
	/// only when a star stat was still false.
	/// </summary>
	private void EvaluateMissionCompleteRequirements()
	{
		string achName = null;
		string star1Name = null;
		string star2Name	= null;
		string star3Name = null;
		
		
		// Missions without a case keep 0, so their stats are written as "level0…".
		int planetIndex = 0;
		
		switch(GlobalInGameData._pCurrentMission)
		{
			
			// Stars 1 and 2 are given for completion; star 3 if elapsed scaled time ≤ the stored
			// limit, e.g. 95 s against 120 s qualifies.
			case GlobalDefines.MISSION.CORUSCANT_1:
				planetIndex = 1;
				// this mission only has a 1 time complete, no achievement bonuses or anything 
				GlobalInGameData._pThisMissionStar1 = true;
				GlobalInGameData._pThisMissionStar2 = true;
				
				float simpleAchTime 	= AchievementSystem.Instance.stats.GetStatFloat(GlobalDefines.GameDefines._cObjectiveTutorialBestTime);
				
				// Each time check compares Time.time minus the level start time with a limit read
				// from stats; equal counts as within the limit.
				if (Time.time - GlobalInGameData._pLevelStartTime <= simpleAchTime)
				{
					GlobalInGameData._pThisMissionStar3 = true;
				}
				break;
				
				
			case GlobalDefines.MISSION.CORUSCANT_2:
				
				planetIndex = 2;
				// only 1 cleartime
				GlobalInGameData._pThisMissionStar1 = true;
				
				float basicAchTime	= AchievementSystem.Instance.stats.GetStatFloat(GlobalDefines.GameDefines._cObjectiveP1Mission2BestTime);
				
				if (Time.time - GlobalInGameData._pLevelStartTime <= basicAchTime)
				{
					GlobalInGameData._pThisMissionStar3 = true;
				}
				break;
				
			case GlobalDefines.MISSION.CORUSCANT_3:
				planetIndex = 3;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				
				// Star 3 here is for currency at or above a stored threshold, e.g. 500 against 400
				// qualifies and 399 does not.
				int starStudThreshold 			= AchievementSystem.Instance.stats.GetStatInteger(GlobalDefines.GameDefines._cObjectiveP1Mission3StarThreshold);
				if (GlobalInGameData._pCurrency >= starStudThreshold)
				{
					GlobalInGameData._pThisMissionStar3 = true;
				}
				break;
				
				
			case GlobalDefines.MISSION.CORUSCANT_4:
				planetIndex = 4;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				break;
				
			case GlobalDefines.MISSION.TATOOINE_1:
				planetIndex = 5;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				float starAchTime 	= AchievementSystem.Instance.stats.GetStatFloat(GlobalDefines.GameDefines._cObjectiveP2Mission1BestTime);
				
				if (Time.time - GlobalInGameData._pLevelStartTime <= starAchTime)
				{
					GlobalInGameData._pThisMissionStar3 = true;
				}
				
				
				
				break;
				
			case GlobalDefines.MISSION.TATOOINE_2:
				planetIndex = 6;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				break;
				
			case GlobalDefines.MISSION.TATOOINE_3:
				planetIndex = 7;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				float starAchTime2 	= AchievementSystem.Instance.stats.GetStatFloat(GlobalDefines.GameDefines._cAchiP2DoorBestTime);
				
				if (Time.time - GlobalInGameData._pLevelStartTime <= starAchTime2)
				{
					GlobalInGameData._pThisMissionStar3 = true;
				}
				
				break;
				
			// Index 8 gives the "level8Complete…" names that MISSION_COMPLETE checks to decide
			// whether the end prompts play.
			case GlobalDefines.MISSION.TATOOINE_4:
				planetIndex = 8;
				
				GlobalInGameData._pThisMissionStar1 = true;
				
				// Star 2 needs exactly 5 saved hostages; any other count leaves it as it was.
				if (GlobalInGameData._pHostagesSavedThisMission == 5)
				{
					GlobalInGameData._pThisMissionStar2 = true;
				}
				break;
			
			// Unlisted missions set no star flags here, so only flags already set elsewhere are
			// recorded.
			default:
				break;
				
		}
		Debug.Log("Mission Index: " + GlobalInGameData._pCurrentMission);
		// Non-Jedi allegiance always takes the Sith suffix; e.g. Jedi on TATOOINE_2 gives
		// "level6CompleteJedi" and "level6Star1Jedi".
		achName 	= (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI) ? "level" + planetIndex.ToString() + "CompleteJedi" : "level" + planetIndex.ToString() + "CompleteSith";
		star1Name 	= (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI) ? "level" + planetIndex.ToString() + "Star1Jedi" : "level" + planetIndex.ToString() + "Star1Sith";
		star2Name 	= (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI) ? "level" + planetIndex.ToString() + "Star2Jedi" : "level" + planetIndex.ToString() + "Star2Sith";
		star3Name 	= (ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI) ? "level" + planetIndex.ToString() + "Star3Jedi" : "level" + planetIndex.ToString() + "Star3Sith";
		
		Debug.Log("Level Complete Name: " + achName);
		Debug.Log("Star 1: " + star1Name);
		Debug.Log("Star 2: " + star2Name);
		Debug.Log("Star 3: " + star3Name);
		
		// Completion is set on every call, even when no star flag is set.
		AchievementSystem.Instance.stats.SetStatBoolean(achName, true);
		
		// This method only sets star stats to true; a false flag leaves a stat already earned
		// untouched.
		if (GlobalInGameData._pThisMissionStar1)
		{
			// The event is logged only the first time a star stat changes from false, so repeat
			// completions are not counted again.
			if (!AchievementSystem.Instance.stats.GetStatBoolean(star1Name))
			{
				Facades<TrackingFacade>.Instance.setMetricData("objective", star1Name);
				Facades<TrackingFacade>.Instance.LogCustomMetric("UnlockObjective");
			}
			AchievementSystem.Instance.stats.SetStatBoolean(star1Name, true);
		}
		
		if (GlobalInGameData._pThisMissionStar2)
		{
			if (!AchievementSystem.Instance.stats.GetStatBoolean(star2Name))
			{
				Facades<TrackingFacade>.Instance.setMetricData("objective", star2Name);
				Facades<TrackingFacade>.Instance.LogCustomMetric("UnlockObjective");
			}
			AchievementSystem.Instance.stats.SetStatBoolean(star2Name, true);
		}
		
		if (GlobalInGameData._pThisMissionStar3)
		{
			if (!AchievementSystem.Instance.stats.GetStatBoolean(star3Name))
			{
				Facades<TrackingFacade>.Instance.setMetricData("objective", star3Name);
				Facades<TrackingFacade>.Instance.LogCustomMetric("UnlockObjective");
			}
			AchievementSystem.Instance.stats.SetStatBoolean(star3Name, true);

		}
	}
	
	
	/// <summary>
	/// Runs from the fade callbacks: unlocks movement, drops the last message, and reports the
	/// finish to the core controller if that object and component are found.
	/// </summary>
	private void OnMissionFinished()
	{
		AllowMove(true);
		_lastMessageSent = null;
		_lastOverrideSent = null;

		// Looks the controller up by name at call time; if it is missing, the flow still changes
		// but the controller is not told.
		GameObject controllerGameObject		= GameObject.Find(GlobalDefines.GameDefines._cNameScriptCoreController);
		if (controllerGameObject != null) 
		{
			ScriptCoreController controller	= controllerGameObject.GetComponent<ScriptCoreController>();
			if (controller != null) 
			{
				controller.OnLevelFinish(false);
			}
		}
	}
}
