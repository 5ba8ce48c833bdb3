/*
 * On a click, plays the press animation and calls the named public MainMenu method on the main
 * camera by reflection. It then plays the second clip once the first one's length has passed, and
 * blocks repeat clicks until then.
 */
using System.Collections;
using UnityEngine;

public class Button3D : MonoBehaviour
{
	public Animation pixel;
	public string functionName;
	private MainMenu script;
	private System.Reflection.MethodInfo info;
	private bool beingUsed;

	private void Awake()
	{
		script = Camera.main.GetComponent(typeof(MainMenu)) as MainMenu;
		info = script.GetType().GetMethod(functionName);
	}

	private void OnMouseDown()
	{
		if (!beingUsed)
		{
			StartCoroutine(RotateRoutine());
		}
	}

	private IEnumerator RotateRoutine()
	{
		beingUsed = true;
		pixel.Play("Take 0010");
		this.info.Invoke(script, null);
		yield return new WaitForSeconds(pixel["Take 0010"].length);
		pixel.Play("Take 001");
		beingUsed = false;
	}
}
