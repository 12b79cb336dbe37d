/*
 * Five classes 0–4; NUM_CLASSES equals INVALID_CLASS, both 5.
 */
namespace GlobalDefines
{
    public enum CLASS
    {
        TROOP,
        VEHICLE,
        SHIP,
        COLLATERAL,
        DUMMY_TARGET,
        INVALID_CLASS,

        NUM_CLASSES = INVALID_CLASS
    }
}
