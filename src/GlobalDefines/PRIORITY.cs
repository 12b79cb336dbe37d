/*
 * Levels 200 apart around zero: LOW < MEDIUM < HIGH.
 */
namespace GlobalDefines
{
    public enum PRIORITY
    {
        LOW = -200,
        MEDIUM = 0,
        HIGH = 200
    }
}
