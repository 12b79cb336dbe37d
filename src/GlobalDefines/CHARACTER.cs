/*
 * Identifies every playable unit, vehicle, ship, collateral object and dummy target by a
 * zero-based implicit value. Because no member before INVALID_CHARACTER sets a value, adding or
 * reordering one shifts every later number.
 */
namespace GlobalDefines
{
    public enum CHARACTER
    {
        /// <summary>
        /// _501ST_CLONE is 0, and WALL_CANNON, the last real entry, is 57.
        /// </summary>
        _501ST_CLONE,
        AKBAR,
        ANAKIN,
        ANAKIN_CW,
        ARTOO,
        BATTLE_DROID_HEAVY,
        BATTLE_DROID_LIGHT,
        CAD_BANE,
        COMMANDO_DROID_HEAVY,
        COMMANDO_DROID_LIGHT,
        DOOKU,
        GAM_GUARD,
        JANGO_FETT,
        OBI_WAN,
        POGGLE,
        REX,
        THREEPIO,
        TIE_PILOT,
        UMBARAN_SOLDIER,
        YODA,
        Z95_PILOT,
        DROIDEKA,
        AT_ST,
        RANCOR,
        MACE_WINDU,
        CLONE_TROOPER,
        GREVIOUS,
        UMBRAN_HEAVY_CANNON,
        BARC_SPEEDOR,
        COMMANDO_DROID_SPEEDOR,					//	NO DIFFERENT WALKING ANIMS SO THERE IS ONLY ONE
        Z95_HEADHUNTER,
        A_WING,
        X_WING,
        TIE_FIGHTER,
        GAUNTLET,
        COLLATERAL_01,
        AT_TE,
        CLONE_TROOPER_OFFICER,
        CORP_ALLIANCE_DROID,
        HSD,
        JABBA,
        JEK_14,
        R5K6,
        SUPER_BATTLE_DROID,
        WATTO,
        JABBA_DOOR,
        OBI_WAN_CW,
        BATTLE_DROID_LIGHT_02,
        HH87_STARHOPPER,
        JEK_14_ASTROMECH,
        JEK_14_STARFIGHTER,
        MANDALORIAN_SPEEDER,
        DUMMY_XWING,
        DUMMY_TIE_FIGHTER,
        COLLATERAL_02,
        COLLATERAL_03,
        COLLATERAL_04,
        WALL_CANNON,
        /// <summary>
        /// INVALID_CHARACTER takes 58, one past the last real entry, and NUM_CHARACTERS is set
        /// equal to it, so it also counts the entries 0–57.
        /// </summary>
        INVALID_CHARACTER,

        NUM_CHARACTERS	= INVALID_CHARACTER,
    }
}
