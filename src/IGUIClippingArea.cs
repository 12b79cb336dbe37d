using UnityEngine;

/// <summary>
/// Interface for use with GUIClippingAreas.  This allows for different custom areas to qualify as a clipping area and be relied upon by GUIObjects to provide the correct input.
/// </summary>
public interface IGUIClippingArea
{
	//If the clipping area is a fixed point (i.e. the clipping area is a fixed size and placed at the anchor),
	//then you will need to supply the input offset position.  Otherwise, just return Vector2.zero.
	Vector2 inputPositionOffset { get; }
	
	//Observes the normal area of the clipping area and returns true if the mouse is inside it.
	//This function should not use the cursor for its calculations, so other objects can check against whether or not their
	//cursor is _really_ inside the clipping area without needing to invoke the GUI.mousePosition property.
	bool cursorIsInsideArea { get; }
}
