/*
 * Five damage kinds 0–4; INVALID is 5, no count member.
 */
namespace GlobalDefines
{
    public enum DAMAGE_TYPE
    {
        LAZER,
        SABER,
        ELECTRICITY,
        BLUNT,
        CANNON,
        INVALID
    }
}
