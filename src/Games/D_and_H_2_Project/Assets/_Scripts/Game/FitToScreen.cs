/*
 * Scales this object to cover the first orthographic camera's view, then turns it 180 degrees. The
 * camera and its corners are static, so only the first instance to wake computes them and others
 * reuse them.
 */
using UnityEngine;

public class FitToScreen : MonoBehaviour {
	
	public static Camera cam;
	public static Vector2 topLeft, bottomRight;
	
	public static Borders screenBorders;
	
	Transform t;
	void Awake () {
		if (!cam) {
			foreach (Camera c in Camera.allCameras) {
				if (c.isOrthoGraphic) {
					cam = c;
					break;
				}
			}
			if (!cam) {
				Debug.LogWarning("No orthographic camera found");
				Destroy(this);
				return;
			}
			// Viewport (0,1) and (1,0) are the top-left and bottom-right corners, taken 5 units in
			// front of the camera.
			topLeft = cam.ViewportToWorldPoint(new Vector3 (0, 1, 5));
			bottomRight = cam.ViewportToWorldPoint(new Vector3 (1, 0, 5));
			screenBorders = new Borders(topLeft.x, bottomRight.x, topLeft.y, bottomRight.y);
		}
		t = transform;
		FitTextureToScreen();
	}
	
	void FitTextureToScreen(){
		t.localScale = new Vector3(Mathf.Abs(screenBorders.left-screenBorders.right),Mathf.Abs(screenBorders.top-screenBorders.bottom),1);
		t.Rotate(0,0,180);
	}

}

public class Borders{
	public float left;
	public float right;
	public float top;
	public float bottom;
	
	public Borders(float left,float right, float top, float bottom){
		this.right = right;
		this.left = left;
		this.top = top;
		this.bottom = bottom;
	}
}
