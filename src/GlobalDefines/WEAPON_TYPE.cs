/*
 * MELEE is 0, RANGED 1, INVALID 2.
 */
namespace GlobalDefines
{
    public enum WEAPON_TYPE
    {
        MELEE,
        RANGED,
        INVALID
    }
}
