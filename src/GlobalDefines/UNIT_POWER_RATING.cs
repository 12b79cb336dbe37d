/*
 * ENGINEER takes 0, so RATING_ONE to RATING_THREE equal 1–3.
 */
namespace GlobalDefines
{
    public enum UNIT_POWER_RATING
    {
        ENGINEER,
        RATING_ONE,
        RATING_TWO,
        RATING_THREE,

        INVALID_RATING
    }
}
