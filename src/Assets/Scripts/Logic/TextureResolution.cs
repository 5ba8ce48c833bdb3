/*
 * Each frame, sizes the GUITexture as screen dimensions divided by the rect fields.
 */
using UnityEngine;

public class TextureResolution : MonoBehaviour
{
	public Rect rect;
	
	void Update()
	{
		guiTexture.pixelInset =  new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);
	}
}
