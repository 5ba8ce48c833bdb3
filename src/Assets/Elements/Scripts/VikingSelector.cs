/*
 * Draws a grid of selectable viking portraits and moves the chosen viking into the first free
 * GameUI slot when the player clicks a separate GUITexture button. Awake selects the first viking
 * and sizes the button. It then starts two coroutines that hand off to each other: one waits for
 * the mouse to enter the button area, and the other watches for a left click while the mouse stays
 * inside. The grid clicks and AddViking share the selectedViking index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VikingSelector : MonoBehaviour{
	public List<Viking> vikings;
	public float rectSize;
	public int columns;
	public int lines;

	public Vector2 space;
	public Rect windowRect;
	public GameUI script;

	public GUISkin guiSkin;
	public float sizeX;
	public float sizeY;
	public int selectedViking;
	
	public GUITexture button;
	public Rect rect;
	
	public Color color;
	public int s;
	
	public bool showAdd;

	Rect newRect;
	
	int count;
	
	public static VikingSelector thisScript;
	
	void Awake() {
		thisScript = this;
		showAdd = true;

        script.ChangeInformationText(vikings[count].information);
		selectedViking = count;
        
        button.enabled = true;
		// The rect fields are divisors of the screen size, not pixels. For example, rect.x of 4 on
		// a 1920-wide screen puts the button at x 480.
		newRect = new Rect(Screen.width/rect.x, Screen.height/rect.y, Screen.width/rect.width, Screen.height/rect.height);		
		button.pixelInset = newRect;
		StartCoroutine(HoverCheck());
	}
	
	void OnGUI(){
		if(!showAdd)
			return;
			
		GUI.skin = guiSkin;
		Rect temp = new Rect(Screen.width/windowRect.x, Screen.height/windowRect.y, Screen.width/windowRect.width, Screen.height/windowRect.height);
		GUI.BeginGroup(temp);
		// count is reset on every GUI pass and indexes vikings column by column, so cells fill
		// down each column before moving right.
		count = 0;
		for(int i = 0; i < columns; i++){
			for(int j = 0; j < lines; j++){
				if(count < vikings.Count){
					if(selectedViking == count)
						GUI.color = color;

					//Draw viking
					GUI.DrawTexture(new Rect(i*(Screen.width/space.x), j*(Screen.height/space.y), Screen.width/sizeX, Screen.height/sizeY), vikings[count].texture);


					if(GUI.Button(new Rect(i*(Screen.width/space.x), j*(Screen.height/space.y), Screen.width/sizeX, Screen.height/sizeY), string.Empty)){
						if(selectedViking != count){
                            script.PlayButtonClip();
                            script.ChangeInformationText(vikings[count].information);
                            selectedViking = count;
						}
					}
				}
				
				// Resets the tint so that only the selected cell is drawn with color.
				GUI.color = Color.white;
				count++;
			}
		}
		GUI.EndGroup();
	}

    void AddViking()
    {
        // Adding is still allowed when vikingCount is exactly 5; the loop below only fills empty
        // slots among the first five.
        if (script.vikingCount > 5)
        {
            return;
        }

        script.PlayButtonClip();

        
        for (int i = 0; i < 5; ++i)
        {
            if (script.places[i].texture != null)
                continue;
            if (selectedViking >= vikings.Count)
                continue;
            script.places[i].texture = vikings[selectedViking].texture;
            script.vikings[i] = vikings[selectedViking];
            ++script.vikingCount;
            // Removing the viking shifts later entries down, so the selection resets to index 0.
            // The info text then shows that viking, or is emptied when the list runs out.
            vikings.RemoveAt(selectedViking);
            selectedViking = 0;
            
            if (selectedViking < vikings.Count)
                script.ChangeInformationText(vikings[selectedViking].information);
            else
                script.ChangeInformationText(string.Empty);

            break;
        }
    }
	
	IEnumerator HoverCheck(){
		while(newRect.Contains(Input.mousePosition) == false){
			yield return 0;
			 
			// Recomputed every frame while waiting, so screen size changes reach the button.
			newRect = new Rect(Screen.width/rect.x, Screen.height/rect.y, Screen.width/rect.width, Screen.height/rect.height);		

			button.pixelInset = newRect;
		}
		StartCoroutine(Hover());
	}
	
	IEnumerator Hover() {
		while(newRect.Contains(Input.mousePosition) == true){
			// The click is only checked on frames when the pointer is inside newRect.
			if(Input.GetMouseButtonDown(0)){
				if(selectedViking != -1)
					AddViking();
			}
			
			yield return 0;
		}
		
		StartCoroutine(HoverCheck());
	}
}
