/*
 * Main missions run 0–14 and bonus missions follow them. An alias sets no new position, so the
 * next implicit member continues from its value.
 */
namespace GlobalDefines
{
    public enum MISSION
    {
        CORUSCANT_1,
        CORUSCANT_2,
        CORUSCANT_3,
        CORUSCANT_4,
        TATOOINE_1,
        TATOOINE_2,
        TATOOINE_3,
        TATOOINE_4,
        GEONOSIS_1,
        GEONOSIS_2,
        GEONOSIS_3,
        CORUSCANT2_1,
        CORUSCANT2_2,
        CORUSCANT2_3,
        CORUSCANT2_4,
        /// <summary>
        /// Alias equal to CORUSCANT2_4 (14); BONUS_1 then becomes 15, and BONUS_5 19.
        /// </summary>
        MAIM_MISSION_LAST = CORUSCANT2_4,
        BONUS_1,
        BONUS_2,
        BONUS_3,
        BONUS_4,
        BONUS_5,
        NO_MISSION,
        /// <summary>
        /// NO_MISSION is 20, and both INVALID_MISSION and NUM_MISSIONS are aliases of it.
        /// </summary>
        INVALID_MISSION = NO_MISSION,

        NUM_MISSIONS = NO_MISSION,
    }
}
