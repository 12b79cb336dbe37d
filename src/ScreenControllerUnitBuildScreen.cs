/*
 * Runs the squad build screen, which has two sub-screens: pick a unit group (troops, ground
 * vehicles or ships), then buy or sell up to three specific characters from that group at the
 * current build point. On activation it snapshots the squad's characters and the currency so that
 * closing can restore both. Plus and minus presses go through BuildUnit and RefundUnit, which
 * change the shared currency and squad. Both then re-check every slot's plus button against the
 * money left and enable the tick button only while the squad has members. Choosing a group other
 * than the squad's current one first empties the squad through RefundAll. ShowUnits must run
 * before any purchase, because it fills the per-slot characters, costs and counts that BuildUnit
 * reads.
 */
using UnityEngine;

public class ScreenControllerUnitBuildScreen : ScreenController
{
    public GUIEd_Object panelOnScreenMarker;
    public GUIEd_Object panelOffScreenMarker;
    public GUIEd_Object[] unitTypeMarkers = null;

    public GUIEd_Object trooperPanel = null;
    public GUIEd_Object vehiclePanel = null;
    public GUIEd_Object shipPanel = null;
    public GUIEd_Object[] trooperPanelUpStates = null;
    public GUIEd_Object[] vehiclePanelUpStates = null;
    public GUIEd_Object[] shipPanelUpStates = null;
	
    public GUIEd_Object sithTroopsIcon;
    public GUIEd_Object sithVehiclesIcon;
    public GUIEd_Object sithShipsIcon;
    public GUIEd_Object jediTroopsIcon;
    public GUIEd_Object jediVehiclesIcon;
    public GUIEd_Object jediShipsIcon;
	
	public GUIEd_Object[] troopersRankIcons = null;
	public GUIEd_Object[] vehiclesRankIcons = null;
	public GUIEd_Object[] shipsRankIcons = null;

    public GUIEd_Object unitTypeSubScreen = null;
    public GUIEd_Object unitBuildSubScreen = null;

    public GUIEd_Object[] units_Slot1 = null;
    public GUIEd_Object[] units_Slot2 = null;
    public GUIEd_Object[] units_Slot3 = null;

    public Color unitsMaxedCol;
    public Color unitsNotMaxedCol;
    public Color buttonFadeCol;

    public GUIEd_Object[] unitPanels = null;
    public GUIEd_Object[] unitCostLabels = null;
    public GUIEd_Object[] unitCountLabels = null;

    public GUIEd_Object _currentMaxUnitsLbl_Ed = null;

    public GUIEd_Object plusButton_Slot1;
    public GUIEd_Object plusButton_Slot2;
    public GUIEd_Object plusButton_Slot3;

    public GUIEd_Object[] tickButtons = null;

    public GUIEd_Object[] unitNamePanels = null;

    private int totalNumberOfUnits = 0;

    GlobalDefines.GROUP _groupToShow = GlobalDefines.GROUP.INVALID_GROUP;

    /// <summary>
    /// Character shown in each of the three slots, and also the index into that slot's icon array.
    /// It keeps its value between ShowUnits calls so the previous icon can be hidden before a new
    /// one is shown.
    /// </summary>
    GlobalDefines.CHARACTER[] charSlotUsage = new GlobalDefines.CHARACTER[] { GlobalDefines.CHARACTER.INVALID_CHARACTER, GlobalDefines.CHARACTER.INVALID_CHARACTER, GlobalDefines.CHARACTER.INVALID_CHARACTER };

    /// <summary>
    /// Per-slot count of squad members of the slot's character, rebuilt as a new three-element
    /// array on each ShowUnits call and null until the first one.
    /// </summary>
    int[] _numUnitsOfType = null;
    /// <summary>
    /// Per-slot price as computed when ShowUnits last ran; BuildUnit charges this cached value
    /// rather than recomputing it.
    /// </summary>
    int[] _currentCosts = null;

    string _dummyString;
    GUIObject _currentMaxUnitsLbl = null;
	
	public enum SUBSCREEN
	{
		UNIT_TYPES = 0,
		SPECIFIC_UNITS,
		NUM_SUBSCREENS
	}
	
	SUBSCREEN _currentSub = SUBSCREEN.UNIT_TYPES;
	
	/// <summary>
	/// Squad characters and currency captured on activation; OnCloseBtnPressed rebuilds this list
	/// and restores this amount when the composition was changed.
	/// </summary>
	GlobalDefines.CHARACTER[] _originalSquadComposition = null;
	int _originalCurrencyValue = 0;
	
	/// <summary>
	/// Set by every buy, sell or RefundAll, and cleared only after a close has restored the
	/// snapshot.
	/// </summary>
	bool _compositionDirty = false;
	
	/// <summary>
	/// Real time of the last sub-screen switch, used to ignore plus/minus presses that arrive
	/// within 0.1 s of it.
	/// </summary>
	float _screenTransitionTime = 0.0f;
	
	/// <summary>
	/// Set when closing with an empty squad; OnUpdateInherited then polls until a member exists
	/// before returning to the game.
	/// </summary>
	bool _waitingForUnitSpawn = false;

    /// <summary>
    /// Each slot array holds one icon per character type, indexed by character value. All icons
    /// start hidden, and the loop assumes slot 2 and 3 arrays are at least as long as slot 1's.
    /// </summary>
    protected override void OnInitialiseInherited()
    {
        totalNumberOfUnits = units_Slot1.Length;

        for (int i = 0; i < totalNumberOfUnits; i++)
        {
            if (units_Slot1[i] != null)
            {
                units_Slot1[i].gameObject.SetActive(false);
            }
            if (units_Slot2[i] != null)
            {
                units_Slot2[i].gameObject.SetActive(false);
            }
            if (units_Slot3[i] != null)
            {
                units_Slot3[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnScreenActivatedInherited()
    {
		ScreenControllerHud.Instance.hidePauseButton();
		ScreenControllerHud.Instance.HideTutorialBox();
        ScreenControllerHud.Instance.HideMapButton();
		
        unitTypeSubScreen.SetActive(true);
        unitBuildSubScreen.SetActive(false);

		// Snapshot taken before any change on this visit, so a close can undo everything bought or
		// sold here.
		_originalSquadComposition = SquadPlayer._pInstance.GetCharacterList();
		_originalCurrencyValue = GlobalInGameData._pCurrency;
		
		_compositionDirty = false;

        totalNumberOfUnits = units_Slot1.Length;

        // All three group panels start faded and non-interactive; only groups this build point
        // offers are re-enabled below.
        SetGroupPanelVisibility(GlobalDefines.GROUP.TROOP, false);
        SetGroupPanelVisibility(GlobalDefines.GROUP.GROUND_VEHICLE, false);
        SetGroupPanelVisibility(GlobalDefines.GROUP.AIR_SHIP, false);

        // Only the icon set matching the player's allegiance is shown; other allegiance values
        // leave both sets as they were.
        switch (ActorAllegiance._pPlayerAllegiance)
        {
            case GlobalDefines.ALLEGIANCE.JEDI:
                sithTroopsIcon.gameObject.SetActive(false);
                sithVehiclesIcon.gameObject.SetActive(false);
                sithShipsIcon.gameObject.SetActive(false);
                jediTroopsIcon.gameObject.SetActive(true);
                jediVehiclesIcon.gameObject.SetActive(true);
                jediShipsIcon.gameObject.SetActive(true);
                break;
            case GlobalDefines.ALLEGIANCE.SITH:
                sithTroopsIcon.gameObject.SetActive(true);
                sithVehiclesIcon.gameObject.SetActive(true);
                sithShipsIcon.gameObject.SetActive(true);
                jediTroopsIcon.gameObject.SetActive(false);
                jediVehiclesIcon.gameObject.SetActive(false);
                jediShipsIcon.gameObject.SetActive(false);
                break;
        }
        
        ShowCurrentUnitRank();

		// Leaving from the specific-units sub-screen leaves _currentSub set to SPECIFIC_UNITS, so
		// this switches back and records a new transition time; if it is already UNIT_TYPES,
		// nothing changes.
		ChangeSubScreen(SUBSCREEN.UNIT_TYPES);

        if (GlobalInGameData._pCurrentBuildPoint != null)
        {
            GlobalDefines.GROUP[] possibleGroups = GlobalInGameData._pCurrentBuildPoint._pPossibleGroups;

            for (int i = 0; i < possibleGroups.Length; ++i)
            {
                if (i > unitTypeMarkers.Length)
                    break;

                bool affordAnyInGroup = CanAffordUnitInGroup(possibleGroups[i]);
                bool squadIsEmpty = SquadPlayer._pInstance._pNumMembers == 0;

                // A group is usable when the squad already has members, or when the squad is empty
                // and at least one character in the group is affordable at its base price. For
                // example, with an empty squad and 50 currency, a group whose cheapest unit costs
                // 80 stays faded.
                bool shouldBePresent = !squadIsEmpty || (squadIsEmpty && affordAnyInGroup);

                SetGroupPanelVisibility(possibleGroups[i], shouldBePresent);
            }
        }
    }

    protected override void OnScreenDeactivatedInherited()
    {
        SetGroupPanelVisibility(GlobalDefines.GROUP.TROOP, false);
        SetGroupPanelVisibility(GlobalDefines.GROUP.GROUND_VEHICLE, false);
        SetGroupPanelVisibility(GlobalDefines.GROUP.AIR_SHIP, false);
    }

    /// <summary>
    /// Unfreezes the game, flags the build screen as active and restores every squad member to full
    /// health on arrival.
    /// </summary>
    protected override void OnLocationChangeInherited(string[] info)
    {
        SoundManager.Instance.PlayOneShotSoundHud("hu_unit_open");

        FreezeGame(false);
        GlobalInGameData._pBuildScreenActive = true;

        SquadPlayer._pInstance.RestoreAllMemberHealth();
    }

    protected override void OnUpdateInherited()
    {
        if (_currentMaxUnitsLbl != null && SquadPlayer._pInstance != null)
        {
            // Builds the "members/max" label each frame; with 2 members and a maximum of 4 it
            // reads "2/4".
            _dummyString = SquadPlayer._pInstance._pNumMembers.ToString();
            _dummyString += "/";
            _dummyString += GlobalDefines.GameDefines._cPlayerSquadMembersMax.ToString();

            _currentMaxUnitsLbl.guiText = _dummyString;
        }

        // The label turns unitsMaxedCol only when the squad is exactly at the maximum size.
        if(SquadPlayer._pInstance._pNumMembers == GlobalDefines.GameDefines._cPlayerSquadMembersMax)
        {
            _currentMaxUnitsLbl_Ed.topLeft = unitsMaxedCol;
            _currentMaxUnitsLbl_Ed.topRight = unitsMaxedCol;
            _currentMaxUnitsLbl_Ed.bottomLeft = unitsMaxedCol;
            _currentMaxUnitsLbl_Ed.bottomRight = unitsMaxedCol;
        }
        else
        {
            _currentMaxUnitsLbl_Ed.topLeft = unitsNotMaxedCol;
            _currentMaxUnitsLbl_Ed.topRight = unitsNotMaxedCol;
            _currentMaxUnitsLbl_Ed.bottomLeft = unitsNotMaxedCol;
            _currentMaxUnitsLbl_Ed.bottomRight = unitsNotMaxedCol;
        }
		
		// Completes a close started with an empty squad: the link to "Game" is followed on the
		// first frame the squad reports a member.
		if(_waitingForUnitSpawn)
		{
			if(SquadPlayer._pInstance._pNumMembers != 0)
			{
				Debug.Log("Waited for the squad to be populated, now going back to game");
				_waitingForUnitSpawn = false;
				FollowLink("Game", true);
			}
		}
    }

    protected override void OnFindGuiObjects()
    {
        FindSingleGuiObject(ref _currentMaxUnitsLbl_Ed, ref _currentMaxUnitsLbl);
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }
	
	/// <summary>
	/// For each group, icon i is shown when i+1 is no greater than the group's rank; with rank 2
	/// and three icons, the first two show and the third is hidden. Null entries are skipped.
	/// </summary>
	public void ShowCurrentUnitRank()
	{
		int troopRank = GlobalInGameData.GetRankForGroup(GlobalDefines.GROUP.TROOP);
		
		if(troopersRankIcons != null)
		{
			for(int i = 0; i < troopersRankIcons.Length; i++)
			{
				if(troopersRankIcons[i] == null)
					continue;
				
				troopersRankIcons[i].gameObject.SetActive(((i+1) <= troopRank));
			}
		}
		
		
		int vehicleRank = GlobalInGameData.GetRankForGroup(GlobalDefines.GROUP.GROUND_VEHICLE);
		
		if(vehiclesRankIcons != null)
		{
			for(int i = 0; i < vehiclesRankIcons.Length; i++)
			{
				if(vehiclesRankIcons[i] == null)
					continue;
				
				vehiclesRankIcons[i].gameObject.SetActive(((i+1) <= vehicleRank));
			}
		}
		
		int shipRank = GlobalInGameData.GetRankForGroup(GlobalDefines.GROUP.AIR_SHIP);
		
		if(shipsRankIcons != null)
		{
			for(int i = 0; i < shipsRankIcons.Length; i++)
			{
				if(shipsRankIcons[i] == null)
					continue;
				
				shipsRankIcons[i].gameObject.SetActive(((i+1) <= shipRank));
			}
		}
	}

    //Minus button pressed on specific unit
    public void OnMinusBtnPressed(GUIEd_Object btnPressed)
    {
        // Presses within 0.1 s of a sub-screen change are dropped. The button's object name picks
        // the slot, and names other than minusBtn_1 to minusBtn_3 do nothing.
        if(Time.realtimeSinceStartup - _screenTransitionTime < 0.1f)
            return;
		
        switch (btnPressed.name)
        {
            case ("minusBtn_1"):
                {
                    RefundUnit(0);
                    break;
                }
            case ("minusBtn_2"):
                {
                    RefundUnit(1);
                    break;
                }
            case ("minusBtn_3"):
                {
                    RefundUnit(2);
                    break;
                }
        }
    }

    //Plus button pressed on specific unit
    public void OnPlusBtnPressed(GUIEd_Object btnPressed)
    {
        // Same debounce and name-to-slot mapping as the minus handler, using plusBtn_1 to
        // plusBtn_3.
        if(Time.realtimeSinceStartup - _screenTransitionTime < 0.1f)
            return;
		
        switch (btnPressed.name)
        {
            case ("plusBtn_1"):
                {
                    BuildUnit(0);
                    break;
                }
            case ("plusBtn_2"):
                {
                    BuildUnit(1);
                    break;
                }
            case ("plusBtn_3"):
                {
                    BuildUnit(2);
                    break;
                }
        }
    }
	
	/// <summary>
	/// Buys one unit of the slot's character. It refuses on the unit-type sub-screen (the per-slot
	/// arrays may not be filled yet), when the build point cannot build, or when currency is below
	/// the slot's cached cost.
	/// </summary>
	void BuildUnit(int slot)
	{
        if (_currentSub == SUBSCREEN.UNIT_TYPES)
        {
            return;
        }
		
		if(!GlobalInGameData._pCurrentBuildPoint.CanBuild())
		{
			return;
		}
        if (GlobalInGameData._pCurrency < _currentCosts[slot])
        {
            return;
        }
		
		_compositionDirty = true;
		
		GlobalInGameData._pCurrentBuildPoint.BuildUnit(charSlotUsage[slot]);
		// Charges the cost cached by ShowUnits, so a cost of 120 against 300 currency leaves 180.
		GlobalInGameData._pCurrency -= _currentCosts[slot];
		
		_numUnitsOfType[slot]++;
		unitCountLabels[slot].textid = _numUnitsOfType[slot].ToString();

        SoundManager.Instance.PlayOneShotSoundHud("hu_unit_plus");

        // Currency changed, so every filled slot's plus button is re-evaluated, not only the slot
        // that was bought.
        for (int i = 0; i < 3; i++)
        {
            GUIEd_Object[] unitSlot = null;
            switch (i)
            {
                case 0:
                    {
                        unitSlot = units_Slot1;
                        break;
                    }
                case 1:
                    {
                        unitSlot = units_Slot2;
                        break;
                    }
                case 2:
                    {
                        unitSlot = units_Slot3;
                        break;
                    }
            }

            if (charSlotUsage[i] != GlobalDefines.CHARACTER.INVALID_CHARACTER && unitSlot[(int)charSlotUsage[i]] != null)
            {
                enableDisableButtonsOnCurrencyChange(i);
            }
        }
		
		CheckForEmptySquad();
	}
	
	/// <summary>
	/// Sells one unit of the slot's character. It does nothing on the unit-type sub-screen, for a
	/// slot beyond the count array, or when the slot's count is already zero.
	/// </summary>
	void RefundUnit(int slot)
	{
		if(_currentSub == SUBSCREEN.UNIT_TYPES)
		{
			return;
		}
		
		if( (_numUnitsOfType.Length-1) < slot )
		{
			return;
		}
		
		if(_numUnitsOfType[slot] == 0)
		{
			return;
		}
		
		_compositionDirty = true;
		
		RemoveUnitOfCharacterType(charSlotUsage[slot]);
		// The credit is the character's sellValue, not the price paid, so if a unit bought for 120
		// had a sellValue of 60, buying then selling it would cost 60 overall.
		GlobalInGameData._pCurrency += GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[slot]].sellValue;
		
		_numUnitsOfType[slot]--;
		unitCountLabels[slot].textid = _numUnitsOfType[slot].ToString();
		
        SoundManager.Instance.PlayOneShotSoundHud("hu_unit_minus");

        for (int i = 0; i < 3; i++)
        {
            GUIEd_Object[] unitSlot = null;
            switch (i)
            {
                case 0:
                    {
                        unitSlot = units_Slot1;
                        break;
                    }
                case 1:
                    {
                        unitSlot = units_Slot2;
                        break;
                    }
                case 2:
                    {
                        unitSlot = units_Slot3;
                        break;
                    }
            }

            if (charSlotUsage[i] != GlobalDefines.CHARACTER.INVALID_CHARACTER && unitSlot[(int)charSlotUsage[i]] != null)
            {
                enableDisableButtonsOnCurrencyChange(i);
            }
        }
		
		CheckForEmptySquad();
	}
	
	/// <summary>
	/// While the squad is empty, every tick button's parent is made non-interactive and tinted
	/// buttonFadeCol; otherwise it is enabled and drawn white.
	/// </summary>
	void CheckForEmptySquad()
	{
		bool squadIsNotEmpty = SquadPlayer._pInstance._pNumMembers != 0;
		Color tickColor = (squadIsNotEmpty ? Color.white : buttonFadeCol);
		
		for(int i = 0; i < tickButtons.Length; i++)
		{
			//Enable or disable the button based on the squad populus
			tickButtons[i].parent.isInteractive = squadIsNotEmpty;
			
			//fade the buttons if they should not be used
			tickButtons[i].bottomRight = tickButtons[i].bottomLeft = tickButtons[i].topRight = tickButtons[i].topLeft = tickColor;
			tickButtons[i].PollVertexColors();
		}
	}

    /// <summary>
    /// Credits the sellValue of every character in the activation snapshot, not the current
    /// members, then frees each current member and refreshes button states. OnCloseBtnPressed
    /// overwrites the currency with the snapshot value afterward.
    /// </summary>
    void RefundAll()
    {
		_compositionDirty = true;
		
		///Refund all the current units in this squad
		int totalRefund = 0;
		for(int i = 0; i < _originalSquadComposition.Length; i++)
		{
			totalRefund += GlobalDefines.GameDefines._cCharacterData[(int)_originalSquadComposition[i]].sellValue;
		}
		GlobalInGameData._pCurrency += totalRefund;
		
		///remove all units in the squad
		GlobalDefines.CHARACTER[] members = SquadPlayer._pInstance.GetCharacterList();
		// The list is fetched once before removing, so freeing members does not change what is
		// being iterated.
		foreach(GlobalDefines.CHARACTER member in members)
		{
			RemoveUnitOfCharacterType(member);
		}
		
		///re-evaluate button states
        for (int i = 0; i < 3; i++)
        {
            GUIEd_Object[] unitSlot = null;
            switch (i)
            {
                case 0:
                    {
                        unitSlot = units_Slot1;
                        break;
                    }
                case 1:
                    {
                        unitSlot = units_Slot2;
                        break;
                    }
                case 2:
                    {
                        unitSlot = units_Slot3;
                        break;
                    }
            }

            if (charSlotUsage[i] != GlobalDefines.CHARACTER.INVALID_CHARACTER && unitSlot[(int)charSlotUsage[i]] != null)
            {
                enableDisableButtonsOnCurrencyChange(i);
            }
        }
		
		CheckForEmptySquad();
    }
	
	/// <summary>
	/// Frees one actor of the given character type back to the pool, using the squad's index for
	/// such a member. If the squad has none of that type or returns -1, it does nothing.
	/// </summary>
	void RemoveUnitOfCharacterType(GlobalDefines.CHARACTER charType)
	{
		if(SquadPlayer._pInstance.GetNumMembersOfCharacterType(charType) > 0)
		{
			int actorIndex = SquadPlayer._pInstance.GetMemberOfCharacterType(charType);
			
			if(actorIndex != -1)
			{
                ActorPool._pInstance.FreeActorOfType(GlobalDefines.GameDefines.GetClassTypeFromCharacterType(charType), actorIndex);
			}
		}
	}

    /// <summary>
    /// Works only from the unit-type sub-screen and only when the vehicle panel object is active. A
    /// squad holding another group is emptied first, so the squad never mixes groups.
    /// </summary>
    public void OnVehiclesPressed()
    {
		if(_currentSub != SUBSCREEN.UNIT_TYPES)
			return;
		
        if (vehiclePanel.gameObject.activeSelf == false)
            return;

		_groupToShow = GlobalDefines.GROUP.GROUND_VEHICLE;
		
        if (SquadPlayer._pInstance._pMemberGroup != _groupToShow)
        {
            RefundAll();	
        }
		
		// The sub-screen change also stamps the transition time that the plus/minus debounce
		// checks.
		ChangeSubScreen(SUBSCREEN.SPECIFIC_UNITS);

        GlobalDefines.CHARACTER[] availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleVehicles;

        ShowUnits(availableCharacters);
    }
	
	public void OnTroopsPressed()
    {
		if(_currentSub != SUBSCREEN.UNIT_TYPES)
			return;
		
        if (trooperPanel.gameObject.activeSelf == false)
            return;

		_groupToShow = GlobalDefines.GROUP.TROOP;
		
        if (SquadPlayer._pInstance._pMemberGroup != _groupToShow)
        {
            RefundAll();
        }
		
		ChangeSubScreen(SUBSCREEN.SPECIFIC_UNITS);

        GlobalDefines.CHARACTER[] availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleTroops;

        ShowUnits(availableCharacters);
    }
	
	public void OnShipsPressed()
    {
		if(_currentSub != SUBSCREEN.UNIT_TYPES)
			return;
		
        if (shipPanel.gameObject.activeSelf == false)
            return;

        _groupToShow = GlobalDefines.GROUP.AIR_SHIP;

        if (SquadPlayer._pInstance._pMemberGroup != _groupToShow)
        {
            RefundAll();
        }
		
		ChangeSubScreen(SUBSCREEN.SPECIFIC_UNITS);

        GlobalDefines.CHARACTER[] availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleShips;

        ShowUnits(availableCharacters);
    }

    /// <summary>
    /// Returns true when any character of the group has a base purchaseValue no greater than the
    /// current currency. Inflation is not applied here.
    /// </summary>
    bool CanAffordUnitInGroup(GlobalDefines.GROUP unitGroup)
    {
        GlobalDefines.CHARACTER[] availableCharacters = null;

        switch (unitGroup)
        {
            case GlobalDefines.GROUP.GROUND_VEHICLE:
                availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleVehicles;
                break;
            case GlobalDefines.GROUP.TROOP:
                availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleTroops;
                break;
            case GlobalDefines.GROUP.AIR_SHIP:
                availableCharacters = GlobalInGameData._pCurrentBuildPoint._pPossibleShips;
                break;
        }

        bool canAfford = false;
        for (int i = 0; i < availableCharacters.Length; i++)
        {
            if (GlobalDefines.GameDefines._cCharacterData[(int)availableCharacters[i]].purchaseValue <= GlobalInGameData._pCurrency)
                canAfford = true;
        }

        return canAfford;
    }

    /// <summary>
    /// Fills up to three slots from the given characters in order. For each one it swaps the slot
    /// icon, sets the plus button, cost, name and count, then hides the icons and panels of any
    /// remaining slots. The count and cost arrays are recreated on every call, so a slot skipped
    /// below keeps count and cost 0.
    /// </summary>
    void ShowUnits(GlobalDefines.CHARACTER[] availableCharacters)
    {
        int i = 0;
        
        _numUnitsOfType = new int[3];
        _currentCosts = new int[3];

        for (; i < availableCharacters.Length; i++)
        {
            unitPanels[i].gameObject.SetActive(true);

            GUIEd_Object[] unitSlot = null;

            switch (i)
            {
                case 0:
                    {
                        unitSlot = units_Slot1;
                        break;
                    }
                case 1:
                    {
                        unitSlot = units_Slot2;
                        break;
                    }
                case 2:
                    {
                        unitSlot = units_Slot3;
                        break;
                    }
            }

            if (unitSlot == null)
                continue;
			
			// Hides the icon of the character this slot showed last time before assigning the new
			// one.
			if(charSlotUsage[i] != GlobalDefines.CHARACTER.INVALID_CHARACTER && unitSlot[(int)charSlotUsage[i]] != null)
			{
                unitSlot[(int)charSlotUsage[i]].gameObject.SetActive(false);
			}
			
			charSlotUsage[i] = availableCharacters[i];

            // A character with no icon in this slot's array is logged and skipped, leaving its
            // panel visible without icon, price, name or count update.
            if (unitSlot[(int)charSlotUsage[i]] == null)
            {
                Debug.LogWarning("ScreenControllerUnitBuildScreen::ShowUnits - No visual icon for unit: " + charSlotUsage[i].ToString() + " (" + (int)charSlotUsage[i] + ") in slot: " + (i + 1));
                continue;
            }
            
            unitSlot[(int)charSlotUsage[i]].gameObject.SetActive(true);

            enableDisableButtonsOnCurrencyChange(i);

            // Inflation grows linearly with minutes since level start. With costOverTime 0.5 after
            // 5 minutes, costInflation is 2.5, and RoundToInt gives 2, so the base price is
            // doubled. Below 0.5 it rounds to 0 and Max keeps the base price, so the price never
            // drops under purchaseValue.
            // The multiplier is rounded to a whole number before multiplying, so prices move in
            // whole multiples of the base price (1x, 2x, 3x), never fractional steps.
            int inflatedCost = GlobalInGameData._pCurrentBuildPoint.GetInflatedCost(GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[i]].purchaseValue);

            // The inflated price is shown and cached in _currentCosts, which BuildUnit charges
            // later.
            unitCostLabels[i].textid = inflatedCost.ToString();

            // The name label gets a text id built from the character's name in upper case after
            // the UNITNAME_ prefix.
            unitNamePanels[i].textid = "UNITNAME_" + GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[i]].name.ToUpper();

            _currentCosts[i] = inflatedCost;

            // Counts come from the live squad, so returning to a group shows members already
            // bought.
            _numUnitsOfType[i] = SquadPlayer._pInstance.GetNumMembersOfCharacterType(charSlotUsage[i]);
			
			unitCountLabels[i].textid = _numUnitsOfType[i].ToString();
        }

        // i continues from the number of available characters; with two characters, only slot 3 is
        // cleared here.
        for (; i < 3; i++)
        {
            GUIEd_Object[] unitSlot = null;

            switch (i)
            {
                case 0:
                    {
                        unitSlot = units_Slot1;
                        break;
                    }
                case 1:
                    {
                        unitSlot = units_Slot2;
                        break;
                    }
                case 2:
                    {
                        unitSlot = units_Slot3;
                        break;
                    }
            }

            if (unitSlot == null)
                continue;
			
			if(charSlotUsage[i] != GlobalDefines.CHARACTER.INVALID_CHARACTER && unitSlot[(int)charSlotUsage[i]] != null)
			{
                unitSlot[(int)charSlotUsage[i]].gameObject.SetActive(false);
			}
			
            unitPanels[i].gameObject.SetActive(false);
        }
    }

    //on close button pressed
    public void OnCloseBtnPressed()
    {
		// An empty activation snapshot blocks closing, so a squad that started empty can leave
		// only through the tick button.
		if(_originalSquadComposition.Length == 0)
		{
			return;
		}
		
		//Didn't build anything
		if(SquadPlayer._pInstance._pNumMembers == 0)
		{
			// When the squad is empty at close, the final switch to the game is postponed until
			// OnUpdateInherited sees a member.
			_waitingForUnitSpawn = true;
		}
		
		// A changed composition is undone by emptying the squad, rebuilding every snapshot
		// character at the build point and restoring the snapshot currency, which overwrites the
		// refunds credited by RefundAll.
		if(_compositionDirty)
		{
			///Return to the original composition
			RefundAll();
			
			//Rebuild them all
			for(int i = 0; i < _originalSquadComposition.Length; i++)
			{
				GlobalInGameData._pCurrentBuildPoint.BuildUnit(_originalSquadComposition[i]);
			}
			GlobalInGameData._pCurrency = _originalCurrencyValue;
			_compositionDirty = false;
		}
		
        SoundManager.Instance.PlayOneShotSoundHud("hu_unit_close");

		ScreenControllerHud.Instance.showPauseButton();
		ScreenControllerHud.Instance.ShowMapButton();
		
		// Without the wait flag, the link is followed immediately; with it, OnUpdateInherited
		// follows it later.
		if(_waitingForUnitSpawn == false)
		{
        	FollowLink("Game", true);	
		}
    }
	
    /// <summary>
    /// Panels are not hidden: the flag only sets interactivity and tints the group's up-state
    /// sprites white or buttonFadeCol. Groups outside the three handled cases are ignored.
    /// </summary>
    private void SetGroupPanelVisibility(GlobalDefines.GROUP type, bool visiblity)
    {
        Color bw = (visiblity == true ? Color.white : buttonFadeCol);

        switch (type)
        {
            case (GlobalDefines.GROUP.TROOP):
                {
                    trooperPanel.isInteractive = visiblity;
                    for (int i = 0; i < trooperPanelUpStates.Length; i++)
                    {
                        trooperPanelUpStates[i].topLeft = trooperPanelUpStates[i].topRight = trooperPanelUpStates[i].bottomLeft = trooperPanelUpStates[i].bottomRight = bw;
                        trooperPanelUpStates[i].PollVertexColors();
                    }
                    break;
                }
            case (GlobalDefines.GROUP.GROUND_VEHICLE):
                {
                    vehiclePanel.isInteractive = visiblity;
                    for (int i = 0; i < vehiclePanelUpStates.Length; i++)
                    {
                        vehiclePanelUpStates[i].topLeft = vehiclePanelUpStates[i].topRight = vehiclePanelUpStates[i].bottomLeft = vehiclePanelUpStates[i].bottomRight = bw;
                        vehiclePanelUpStates[i].PollVertexColors();
                    }
                    break;
                }
            case (GlobalDefines.GROUP.AIR_SHIP):
                {
                    shipPanel.isInteractive = visiblity;
                    for (int i = 0; i < shipPanelUpStates.Length; i++)
                    {
                        shipPanelUpStates[i].topLeft = shipPanelUpStates[i].topRight = shipPanelUpStates[i].bottomLeft = shipPanelUpStates[i].bottomRight = bw;
                        shipPanelUpStates[i].PollVertexColors();
                    }
                    break;
                }
        }
    }
	
	/// <summary>
	/// Re-entering the current sub-screen does nothing and leaves the transition time unchanged.
	/// </summary>
	private void ChangeSubScreen(SUBSCREEN newSub)
	{
		if(_currentSub == newSub)
			return;

        _screenTransitionTime = Time.realtimeSinceStartup;
		switch(newSub)
		{
			case (SUBSCREEN.UNIT_TYPES):
                {
                    SoundManager.Instance.PlayOneShotSoundHud("hu_unit_open");

                    unitBuildSubScreen.gameObject.SetActive(false);
				    unitTypeSubScreen.gameObject.SetActive(true);
				    break;
                }
			case (SUBSCREEN.SPECIFIC_UNITS):
                {
                    SoundManager.Instance.PlayOneShotSoundHud("hu_unit_open");

                    unitBuildSubScreen.gameObject.SetActive(true);
                    unitTypeSubScreen.gameObject.SetActive(false);
				    break;
                }
		}
		
		_currentSub = newSub;
	}

    /// <summary>
    /// Compares currency with the inflated price recalculated now, not the value cached in
    /// _currentCosts. The slot must already hold a valid character, because charSlotUsage is used
    /// as an index. Slot numbers other than 0 to 2 do nothing.
    /// </summary>
    public void enableDisableButtonsOnCurrencyChange(int slotNumber)
    {
        switch (slotNumber)
        {
            case 0:
                {
                    // The check uses the inflated price, as BuildUnit charges it.
                    if (GlobalInGameData._pCurrency < GlobalInGameData._pCurrentBuildPoint.GetInflatedCost(GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[0]].purchaseValue))
                        disablePlusButton(plusButton_Slot1);
                    else
                        enablePlusButton(plusButton_Slot1);

                    break;
                }
            case 1:
                {
                    if (GlobalInGameData._pCurrency < GlobalInGameData._pCurrentBuildPoint.GetInflatedCost(GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[1]].purchaseValue))
                        disablePlusButton(plusButton_Slot2);
                    else
                        enablePlusButton(plusButton_Slot2);

                    break;
                }
            case 2:
                {
                    if (GlobalInGameData._pCurrency < GlobalInGameData._pCurrentBuildPoint.GetInflatedCost(GlobalDefines.GameDefines._cCharacterData[(int)charSlotUsage[2]].purchaseValue))
                        disablePlusButton(plusButton_Slot3);
                    else
                        enablePlusButton(plusButton_Slot3);

                    break;
                }
        }
    }

    /// <summary>
    /// The fade tint is set on the button while interactivity is switched off on its parent.
    /// PollVertexColors is called after the corner colours change.
    /// </summary>
    public void disablePlusButton(GUIEd_Object button)
    {
        button.topLeft = buttonFadeCol;
        button.topRight = buttonFadeCol;
        button.bottomLeft = buttonFadeCol;
        button.bottomRight = buttonFadeCol;

        button.parent.isInteractive = false;
        button.PollVertexColors();
    }

    public void enablePlusButton(GUIEd_Object button)
    {
        button.topLeft = Color.white;
        button.topRight = Color.white;
        button.bottomLeft = Color.white;
        button.bottomRight = Color.white;

        button.parent.isInteractive = true;
        button.PollVertexColors();
    }
	
	/// <summary>
	/// Confirms the squad as it stands and returns to the game, keeping all purchases; an empty
	/// squad blocks the press.
	/// </summary>
	public void OnTickBtnPressed()
	{
		if(SquadPlayer._pInstance._pNumMembers == 0)
		{
			return;
		}
				
		ScreenControllerHud.Instance.showPauseButton();
		ScreenControllerHud.Instance.ShowMapButton();
        SoundManager.Instance.PlayOneShotSoundHud("hu_unit_close");
		FollowLink("Game", true);
	}

    /// <summary>
    /// Clears the in-build-point flag before the base class handles leaving.
    /// </summary>
    protected override void OnScreenLeave()
    {
        GlobalInGameData._pInBuildPoint = false;

        base.OnScreenLeave();
    }
}
