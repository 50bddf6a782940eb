/*
 * Draws a tooltip label just above the mouse cursor, sized to its text and kept inside the screen
 * edges.
 */
using UnityEngine;

public class GuiUtils
{
	public static void ShowTooltip(string tooltip)
	{
		ShowTooltip(tooltip, GUI.skin.FindStyle("Label"));
	}
	
	public static void ShowTooltip(string tooltip, GUIStyle style)
	{
		Vector2 size = style.CalcSize(new GUIContent(tooltip));
		
		Vector3 mousePos = Input.mousePosition;
		// Input.mousePosition measures y from the bottom, while GUI rects measure from the top, so
		// y is flipped.
		mousePos.y = Screen.height - mousePos.y;
		
		//center
		mousePos.x -= size.x / 2;
		mousePos.y -= size.y;
		
		//nudge away from the sides
		mousePos.x = Mathf.Max(mousePos.x, 5);
		// If the label is wider than the screen, this Min runs last and wins, so the label's left
		// edge can be negative.
		mousePos.x = Mathf.Min (mousePos.x, Screen.width - 5 - size.x);
		mousePos.y = Mathf.Max (mousePos.y, 5);
		mousePos.y = Mathf.Min (mousePos.y, Screen.height - 5 - size.y);
		
		GUI.Label (new Rect(mousePos.x, mousePos.y, size.x, size.y), tooltip, style);
	}
}
