/*
 * Makes this object follow tran every frame, with one coroutine per enabled channel. Each channel
 * adds its own offset to the target's position, rotation or scale.
 */
using UnityEngine;
using System.Collections;

public class InheritTransform : MonoBehaviour
{
	public Transform tran;
	public bool inheritPosition, inheritRotation, inheritScale;
	public Vector3 rotationOffset, positionOffset, scaleOffset;
	private Transform t;
	
	void Awake ()
	{
		t = transform;
		// With no target, no coroutine starts and the object stays where it is.
		if(!tran) 
		{
			Debug.LogWarning("'tran' is not assigned!");
			return;
		}
		if(inheritPosition) StartCoroutine(InheritPosition());
		if(inheritRotation) StartCoroutine(InheritRotation());
		if(inheritScale) StartCoroutine(InheritScale());
	}
	
	IEnumerator InheritScale ()
	{
		while(true)
		{
			t.localScale = tran.localScale + scaleOffset;
			yield return 0;
		}
	}
	
	IEnumerator InheritPosition ()
	{
		while(true)
		{
			t.position = tran.position + positionOffset;
			yield return 0;
		}
	}
	
	IEnumerator InheritRotation ()
	{
		while(true)
		{
			// Offsets are added to the Euler angles component by component, in degrees.
			t.eulerAngles = tran.eulerAngles + rotationOffset;
			yield return 0;
		}
	}
}
