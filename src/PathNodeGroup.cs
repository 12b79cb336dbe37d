using UnityEngine;

/// <summary>
/// A group of path nodes placed in a level; a spawn point can send the actors it spawns along one.
/// </summary>
public class PathNodeGroup : MonoBehaviour
{
}
