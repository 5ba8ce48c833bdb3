/*
 * Draws three invisible buttons that open the link fields, exposes its object through a static
 * field and starts inactive.
 */
using UnityEngine;

public class AboutScript : MonoBehaviour
{
	public static GameObject gameObj;
	public GUISkin skin;
	public string playStoreLink;
	public string youtubeLink;
	public string facebookLink;
	private Rect youtubeRect;
	private Rect facebookRect;
	private Rect playstoreRect;

	// Use this for initialization
	private void Awake()
	{
		// The rects are computed once here from the current screen size and are not recomputed
		// later.
		gameObj = gameObject;
		youtubeRect = RectClass.ResizeToScreen(new Rect(7.9f, 1.9f, 16.02f, 8.27f));
		facebookRect = RectClass.ResizeToScreen(new Rect(7.92f, 1.33f, 16.13f, 9.57f));
		playstoreRect = RectClass.ResizeToScreen(new Rect(2.98f, 1.32f, 5.54f, 10.6f));
		gameObj.SetActive(false);
	}

	private void OnGUI()
	{
		GUI.skin = this.skin;
		// GUI.Button is evaluated first, so each button is drawn even when its link is empty; only
		// the opening is skipped.
		if (GUI.Button(youtubeRect, string.Empty) && youtubeLink != string.Empty)
		{
			Application.OpenURL(youtubeLink);
		}
		if (GUI.Button(facebookRect, string.Empty) && facebookLink != string.Empty)
		{
			Application.OpenURL(facebookLink);
		}
		if (GUI.Button(playstoreRect, string.Empty) && playStoreLink != string.Empty)
		{
			Application.OpenURL(playStoreLink);
		}
	}
}
