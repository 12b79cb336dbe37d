// Stand-in for the game engine's legacy Animation component.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
	}
}
