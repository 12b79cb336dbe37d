/*
 * Six stat rules numbered 0–5, with no count sentinel.
 */
namespace GlobalDefines
{
    public enum STAT_RULE
    {
        OVERRIDE = 0,
        INCREMENT,
        KEEP_HIGHEST,
        KEEP_LOWEST,
        MULTIPLY,
        DIRTY
    }
}
