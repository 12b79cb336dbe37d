/*
 * Unit behaviour identifiers numbered from zero; NONE, USE_DEFAULT and NO_CHANGE are ordinary
 * members. NUM_BEHAVIOURS comes last and equals 19, so inserting a member renumbers later ones.
 */
namespace BrainsAndBehaviours
{
    public enum BEHAVIOUR
    {
        NONE,
        ATTACK_RANGED,
        MOVE_WITHIN_RANGE,
        MOVE_TO_TARGET,
        ATTACK_MELEE,
        NEUTRAL_FOLLOW_SQUAD_IN_RANGE,
        USE_DEFAULT,
        MOVE_TO_POSIITON,
        NO_CHANGE,
        VCS_AT_NODE_DEFAULT,
        VCS_TRAVERS_LINK_DEFAULT,
        ATTACK_MELEE_RANCOR,
        VCS_TRAVERS_LINK_RANCOR_IN_PIT,
        VCS_TRAVERS_LINK_WAIT_ON_THREAT,
        RETURN_HOME,
        SEEK_PLAYER,
        MOVE_WITHIN_RANGE_OF_SQUAD,
        MOVE_STARSHIP_SWEEP,
        ATTACK_RANGED_STARSHIP_SWEEP,

        NUM_BEHAVIOURS
    };
}
