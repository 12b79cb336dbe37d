/*
 * TOUCH 0, VISION 1, HEARING 2; INVALID is 3.
 */
namespace KnowledgeSystem
{
    public enum SENSE
    {
        TOUCH = 0,
        VISION,
        HEARING,

        INVALID
    }
}
