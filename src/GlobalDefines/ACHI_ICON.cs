/*
 * Ten achievement icons numbered 0–9; NUM_ACHI_ICONS equals 10 for sizing.
 */
namespace GlobalDefines
{
    public enum ACHI_ICON
    {
        STAR_JEDI,
        STAR_SITH,
        ALL_JEDI,
        ALL_SITH,
        FIND_3PO,
        RESCUE1,
        RESCUE2,
        STUD,
        UNIQUE1,
        UNIQUE2,

        NUM_ACHI_ICONS
    }
}
