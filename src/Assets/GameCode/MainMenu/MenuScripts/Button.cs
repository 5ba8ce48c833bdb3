/*
 * Runs a GUITexture menu button that alternates between two coroutines. Outside the rect,
 * HoverCheck shows the normal texture and recomputes the rect every frame. Inside, Hover shows the
 * hover texture and, on a left click while enabled, sends functionName to the object named
 * objName.
 */
using System.Collections;
using UnityEngine;

public class Button : MonoBehaviour
{
	public string functionName;
	public string objName;
	public Texture normal;
	public Texture hover;
	public Rect rect;
	private Rect newRect;
	public bool enable = true;
	public bool draw = true;

	private void Awake()
	{
		// Each field is a divisor of the screen size; for example, x = 4 on an 800-pixel screen
		// puts the left edge at 200.
		newRect = new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);
		if (draw)
		{
			guiTexture.pixelInset = newRect;
		}
		StartCoroutine(HoverCheck());
	}

	private IEnumerator HoverCheck()
	{
		if (draw)
		{
			guiTexture.texture = normal;
		}
		while (!newRect.Contains(Input.mousePosition))
		{
			yield return 0;
			newRect = new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);
			if (draw)
			{
				guiTexture.pixelInset = newRect;
			}
		}
		StartCoroutine(Hover());
	}

	private IEnumerator Hover()
	{
		if (draw)
		{
			guiTexture.texture = hover;
		}
		// The rect is not recomputed while the pointer stays inside.
		while (newRect.Contains(Input.mousePosition))
		{
			if (Input.GetMouseButtonDown(0) && enable)
			{
				GameObject.Find(objName).SendMessage(functionName);
			}
			yield return 0;
		}
		StartCoroutine(HoverCheck());
	}
}
