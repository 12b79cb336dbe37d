/*
 * Five rank effects 0–4; NUM_RANK_EFFECTS equals INVALID_RANK_EFFECT (5).
 */
namespace GlobalDefines
{
    public enum RANK_EFFECT
    {
        HEALTH = 0,
        DAMAGE,
        SPEED,
        RATE,
        CONE,

        INVALID_RANK_EFFECT,
        NUM_RANK_EFFECTS = INVALID_RANK_EFFECT
    }
}
