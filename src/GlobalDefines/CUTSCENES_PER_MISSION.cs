/*
 * INTRO is 0, OUTRO 1; NUM_CUTSCENES equals 2.
 */
namespace GlobalDefines
{
    public enum CUTSCENES_PER_MISSION
    {
        INTRO = 0,
        OUTRO,

        NUM_CUTSCENES
    }
}
