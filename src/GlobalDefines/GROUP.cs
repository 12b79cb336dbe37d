/*
 * Four groups 0–3; NUM_GROUPS equals INVALID_GROUP, both 4.
 */
namespace GlobalDefines
{
    public enum GROUP
    {
        TROOP,
        GROUND_VEHICLE,
        AIR_SHIP,
        STATIC,
        INVALID_GROUP,

        NUM_GROUPS = INVALID_GROUP,
    }
}
