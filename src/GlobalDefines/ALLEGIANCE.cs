/*
 * USE_DEFAULT is 0 and is counted; NUM_ALLEGIANCES equals 4.
 */
namespace GlobalDefines
{
    public enum ALLEGIANCE
    {
        USE_DEFAULT,
        JEDI,
        SITH,
        NEUTRAL,

        NUM_ALLEGIANCES
    }
}
