/*
 * Draws one full-screen texture over the scene's GUI while showGUI is set; SwitchTutorialTexture
 * shows a new texture and HideGUI hides it, through a shared instance created on first request.
 */
using UnityEngine;

public class GUITutorial : MonoBehaviour {
	public bool showGUI;
	public Texture showTexture;
	public int j=0;
	
	public static GUITutorial instance;
    public static GUITutorial GetInstance() {
        if(instance == null) {
            instance = new GameObject("_GUITutorialManager", typeof(GUITutorial)).GetComponent(typeof(GUITutorial)) as GUITutorial;
        }
        return instance;
    }
	
	void OnGUI() {
		if (!showGUI) return;	
		// A lower depth draws this on top of other GUI calls.
		GUI.depth = -1;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), showTexture);
	}
	
	public void SwitchTutorialTexture(Texture newTexture) {
		showTexture = newTexture;
		showGUI = true;
	}
	
	public void HideGUI() {
		showGUI = false;
	}
}
