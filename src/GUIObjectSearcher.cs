/// <summary>
/// Fills GUIObject references by name from the "Game" dock, looking each one up only while its ref
/// is still null. The overloads chain up to three lookups with short-circuiting &amp;&amp;, so a
/// failed lookup leaves any later refs untouched.
/// </summary>
public class GUIObjectSearcher
{
	public static bool SearchForGUIObjects(ref GUIObject obj1, string name1)
	{
		return _SearchForGUIObject (ref obj1, name1);
	}
	
	public static bool SearchForGUIObjects(ref GUIObject obj1, string name1, ref GUIObject obj2, string name2)
	{
		return _SearchForGUIObject (ref obj1, name1) && 
			_SearchForGUIObject (ref obj2, name2);
	}
	
	public static bool SearchForGUIObjects(ref GUIObject obj1, string name1, ref GUIObject obj2, string name2,
	                                       ref GUIObject obj3, string name3)
	{
		return _SearchForGUIObject (ref obj1, name1) && 
			_SearchForGUIObject (ref obj2, name2) &&
			_SearchForGUIObject (ref obj3, name3);
	}
	
	private static bool _SearchForGUIObject(ref GUIObject obj, string name)
	{
		// A reference that is already set is kept, and the dock is not queried.
		if (obj != null)
			return true;
		var dock = Facades<GUILayoutFacade>.Instance.GetDock ("Game");
		if (dock != null)
			obj = dock.getNeuron (name) as GUIObject;
		return (obj != null);
	}
}
