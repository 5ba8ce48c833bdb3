using UnityEngine;

public class RectClass
{
	public static Rect ResizeToScreen(Rect rect)
	{
		return new Rect((float)Screen.width / rect.x, (float)Screen.height / rect.y, (float)Screen.width / rect.width, (float)Screen.height / rect.height);
	}
}
