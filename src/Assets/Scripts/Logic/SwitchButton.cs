/*
 * Implements a clickable sound toggle on a GUITexture. Its rectangle is computed as screen size
 * divided by the rect fields. Two coroutines hand control back and forth: HoverCheck waits for the
 * cursor to enter, and Hover handles clicks until the cursor leaves.
 */
using UnityEngine;
using System.Collections;

public class SwitchButton : MonoBehaviour 
{
	public Texture normal;
	public Texture normal2;
	public Texture normal3;
	public int buttonState;
	
	public Rect rect;
	private Rect newRect;

    public bool enable = true;
    public bool draw = true;

    void Awake()
    {
        AudioListener.volume = 0.5f;
        // Each rect field is a divisor, so on a 1000-pixel-wide screen rect.x = 4 places the left
        // edge at 250 pixels.
        newRect = new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);

        if (draw)
            guiTexture.pixelInset = newRect;

        guiTexture.texture = normal;

        StartCoroutine(HoverCheck());
    }

    IEnumerator HoverCheck()
    {
        while (!newRect.Contains(Input.mousePosition))
        {
            yield return 0;
            // Recomputed every frame while the cursor is outside, so the button follows resolution
            // changes.
            newRect = new Rect(Screen.width / rect.x, Screen.height / rect.y, Screen.width / rect.width, Screen.height / rect.height);
            if (draw)
                guiTexture.pixelInset = newRect;
        }
       
		StartCoroutine(Hover());
	}

	IEnumerator Hover()
	{
		while(newRect.Contains(Input.mousePosition))
		{
            if (Input.GetMouseButtonDown(0) && enable)
            {   
				Click();
			}
			yield return 0;
		}
		
		StartCoroutine(HoverCheck());
	}
    
    void Click()
    {
		// The state alternates between 0 and 1. Starting from 0, the first click gives 1, which
		// mutes audio; the next click gives 0, which sets full volume.
		buttonState++;
		if (buttonState == 2)	buttonState = 0;
        switch (buttonState)
        {
			case 0:
				guiTexture.texture = normal2;
				AudioListener.volume = 1;
				break;
			case 1:
				guiTexture.texture = normal3;
				AudioListener.volume = 0;
				break;
		}
    }
}
