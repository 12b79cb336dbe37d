/*
 * Declares what a GUI element exposes: owning group, anchor, GUI and screen bounds, depth, active
 * and interactive flags, and its Unity GameObject.
 */
using UnityEngine;

/// <summary>
/// The base interface for GUIObjects.
/// </summary>
public interface IGUIObject
{
        IGUIObject uiGroup { get; }

        IGUIAnchor anchor { get; }

        GUIRect bounds { get; }

        Rect screenBounds { get; }
		
        float depth { get; }
                
        /// <summary>
        /// The ScreenSpace argument picks TLOrigin or BLOrigin.
        /// </summary>
        Rect GetNormalizedScreenRect(ScreenSpace screenSpace);

        bool active { get; set; }
        
        bool interactive { get; set; }

        GameObject gameObject { get; }
}
