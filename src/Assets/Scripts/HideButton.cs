/*
 * Hides a set of GUI objects while the left mouse button is held down on this button, then puts
 * them back. Awake finds the three GUI objects by name and places the button, and the Hover
 * coroutine watches the mouse. Each press inside the button calls ChangeState twice: once on press
 * to save and hide, and once on release to restore. The hidden flag is also passed to GameUI and
 * VikingSelector.
 */
using UnityEngine;
using System.Collections;

public class HideButton : MonoBehaviour
{
	private ObjectState addState, startState, selectionState;
	public Texture normal, hover;
	private bool isHolding;
	/// <summary>
	/// Divisors of the screen size, not pixels: with a screen 800 wide and x = 4, the button's left
	/// edge is at 200.
	/// </summary>
	public Rect rect;
	private Rect newRect;
	
	void Awake ()
	{
		addState = new ObjectState(GameObject.Find("AddViking_GUI"));
		startState = new ObjectState(GameObject.Find("Start_GUI"));
		selectionState = new ObjectState(GameObject.Find("VikingSelectionWindow_GUI"));
		newRect = new Rect(Screen.width/rect.x, Screen.height/rect.y, Screen.width/rect.width,Screen.height/rect.height);
		this.guiTexture.pixelInset = newRect;
		StartCoroutine(Hover ());
	}
	
	IEnumerator Hover ()
	{
		while(true)
		{
			// Waits one frame at a time until the left button is down, so the check below runs
			// once per press.
			do yield return null; while(!Input.GetMouseButton(0));
			if(newRect.Contains(Input.mousePosition))
			{
				ChangeState();
				// A press that began inside keeps everything hidden until release, even if the
				// mouse leaves the button.
				do yield return null; while(Input.GetMouseButton(0));
				ChangeState();
			}
		}
	}
	
	void SetStates ()
	{
		// Saved only when hiding starts, so the release restores what was visible before the
		// press.
		addState.state = addState.obj.activeSelf;
		startState.state = startState.guiTexture.enabled;
		selectionState.state = selectionState.obj.activeSelf;
	}
	
	void ChangeState ()
	{

		isHolding = !isHolding;
		if(isHolding)
			SetStates();
		
		GameUI.thisScript.isHiding = isHolding;
		if(isHolding)
		{
			this.guiTexture.texture = hover;
			VikingSelector.thisScript.showAdd = false;
			addState.obj.SetActive(false);
			startState.guiTexture.enabled = false;
			selectionState.obj.SetActive(false);
		}
		else
		{
			this.guiTexture.texture = normal;
			VikingSelector.thisScript.showAdd = true;
			addState.obj.SetActive(addState.state);
			startState.guiTexture.enabled = startState.state;
			selectionState.obj.SetActive(selectionState.state);
		}
	}
}

/// <summary>
/// Wraps a GameObject with its GUITexture and Button components and one saved visibility flag.
/// </summary>
class ObjectState
{
	public bool state;
	public GameObject obj;
	public GUITexture guiTexture;
	public Button button;
	
	public ObjectState (GameObject obj)
	{
		this.obj = obj;
		this.guiTexture = obj.guiTexture;
		this.button = obj.GetComponent(typeof(Button)) as Button;
	}
}
