/*
 * MOVE, ATTACK, MISC are 0–2; NUM_BTYPE equals 3.
 */
namespace BrainsAndBehaviours
{
    public enum BTYPE
    {
        MOVE,
        ATTACK,
        MISC,

        NUM_BTYPE
    }
}
