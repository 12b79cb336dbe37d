/*
 * Four planets 0–3; NUM_PLANETS equals INVALID_PLANET, both 4.
 */
namespace GlobalDefines
{
    public enum PLANET
    {
        CORUSCANT,
        TATOOINE,
        GEONOSIS,
        CORUSCANT2,
        INVALID_PLANET,

        NUM_PLANETS = INVALID_PLANET
    }
}
