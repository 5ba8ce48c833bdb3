/*
 * Scales a rect by dividing each screen dimension by its matching field.
 */
using UnityEngine;

public class RectClass
{
	public static Rect ResizeToScreen(Rect rect)
	{
		return new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);
	}
}
