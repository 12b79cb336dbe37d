/*
 * Lists each weapon as a zero-based value, grouped by blank lines into families that do not affect
 * numbering. Inserting a member shifts every later value.
 */
namespace GlobalDefines
{
    public enum WEAPON
    {
        BLASTER_HEAVY_01_BLUE = 0,
        BLASTER_HEAVY_01_GREEN,
        BLASTER_HEAVY_01_RED,
        BLASTER_LIGHT_01_BLUE,
        BLASTER_LIGHT_01_GREEN,
        BLASTER_LIGHT_01_RED,
        BLASTER_ATST,
        BLASTER_ATTE,
        BLASTER_BARCSPEEDOR_GREEN,
        BLASTER_BARCSPEEDOR_BLUE,
        BLASTER_DROIDSPEEDOR,
        BLASTER_Z95HEADHUNTER,
        BLASTER_AWING,
        BLASTER_XWING,
        BLASTER_TIEFIGHTER,
        BLASTER_GAUNTLET,
        BLASTER_DROIDEKA_BLUE,
        BLASTER_DROIDEKA_RED,
        BLASTER_UMBRANHEAVYCANNON,
        BLASTER_CORPALLDROID,
        BLASTER_HSD,
        BLASTER_OBI_WAN,
        BLASTER_501ST,
        BLASTER_UMBARAAN_SOLDIER,
        BLASTER_YODA,
        BLASTER_MACE_WINDU,
        BLASTER_CLONE_TROOPER,
        BLASTER_WALL_CANNON,

        /// <summary>
        /// Blasters occupy 0–27, so LIGHTNING_01 is 28 and lightsabers start at 29.
        /// </summary>
        LIGHTNING_01,

        LIGHTSABER_01,
        LIGHTSABER_02,
        LIGHTSABER_03,
        LIGHTSABER_04,
        LIGHTSABER_05,
        LIGHTSABER_OBI_WAN,
        LIGHTSABER_GREVIOUS_01,
        LIGHTSABER_GREVIOUS_03,

        STAFF_01,
        STAFF_02,

        RANCOR_ARM,
        AXE,

        /// <summary>
        /// AXE is 40, so INVALID_WEAPON is 41 and NUM_WEAPONS equals it.
        /// </summary>
        INVALID_WEAPON,
        NUM_WEAPONS = INVALID_WEAPON
    }
}
