/*
 * Each test builds a one-off scene from a lambda, lets it load, and checks what a single component
 * did to its own object, usually after advancing the player by a zero-length wait. Scene resets
 * the shared player and the static pause and defence state, registers the lambda as the scene
 * "Test", and loads index 0. Assertions compare the printed form of vectors and rects, so expected
 * values are written as those strings.
 */
using UnityEngine;
using Xunit;

// The components that no scene of the code names, each attached as a scene would attach it.
public class ComponentTests
{
	static void Scene(System.Action build)
	{
		// Fresh must come before AddScene, or a scene registered by an earlier test would still be
		// in place when Load runs.
		Play.Fresh();
		Player.AddScene("Test", build);
		Player.Load(0);
	}

	[Fact]
	public void FitToScreenScalesItsObjectToTheOrthographicView()
	{
		Transform fitted = null;
		Scene(() =>
		{
			new GameObject("Camera", typeof(Camera)).GetComponent<Camera>().isOrthoGraphic = true;
			fitted = new GameObject("Background", typeof(FitToScreen)).transform;
		});
		// No Step is taken here, so the fit must already be applied by the time loading returns.
		Assert.Equal("(16.67, 10, 1)", fitted.localScale.ToString());
		Assert.Equal(180, fitted.eulerAngles.z);
	}

	[Fact]
	public void FitToScreenWithoutAnOrthographicCameraWarnsAndRemovesItself()
	{
		GameObject fitted = null;
		Scene(() =>
		{
			new GameObject("Camera", typeof(Camera));
			fitted = new GameObject("Background", typeof(FitToScreen));
		});
		// The warning and the component's removal are checked only after this extra zero-second
		// wait, not right after loading.
		Play.Step(0);
		Assert.Contains("Warning: No orthographic camera found", Play.Log);
		Assert.Null(fitted.GetComponent<FitToScreen>());
	}

	[Fact]
	public void TextureResolutionKeepsTheRectInStepWithTheScreen()
	{
		GUITexture texture = null;
		Scene(() =>
		{
			GameObject go = new GameObject("Bar", typeof(GUITexture), typeof(TextureResolution));
			go.GetComponent<TextureResolution>().rect = new Rect(2, 4, 8, 16);
			texture = go.guiTexture;
		});
		Play.Step(0);
		Assert.Equal("(400, 120, 100, 30)", texture.pixelInset.ToString());
	}

	[Fact]
	public void InheritTransformFollowsPositionRotationAndScale()
	{
		Transform target = null, follower = null;
		Scene(() =>
		{
			target = new GameObject("Target").transform;
			InheritTransform inherit = new GameObject("Follower", typeof(InheritTransform)).GetComponent<InheritTransform>();
			inherit.tran = target;
			inherit.inheritPosition = inherit.inheritRotation = inherit.inheritScale = true;
			inherit.positionOffset = Vector3.up;
			inherit.rotationOffset = new Vector3(0, 90, 0);
			inherit.scaleOffset = Vector3.one;
			follower = inherit.transform;
		});
		// Worked example: the target sits at (3,0,4) and positionOffset is up, giving (3,1,4). A
		// yaw of 45 plus the 90 offset gives 135. A scale of 2 plus the offset of 1 gives 3.
		target.position = new Vector3(3, 0, 4);
		target.eulerAngles = new Vector3(0, 45, 0);
		target.localScale = new Vector3(2, 2, 2);
		Play.Step(0);
		Assert.Equal("(3, 1, 4)", follower.position.ToString());
		Assert.Equal("(0, 135, 0)", follower.eulerAngles.ToString());
		Assert.Equal("(3, 3, 3)", follower.localScale.ToString());
	}

	[Fact]
	public void UnitInstantiationPlacesItsUnitWhenTheMouseButtonIsReleased()
	{
		Scene(() =>
		{
			GameObject unit = new GameObject("Unit");
			Player.AddAsset(null, unit);
			new GameObject("Spawner", typeof(UnitInstantiation)).GetComponent<UnitInstantiation>().unit = unit;
		});
		// Pressing alone must not spawn anything; the clone, named with Unity's "(Clone)" suffix,
		// appears only on release, at x and z of the press and height 1.
		Play.Do("down 10 10");
		Assert.Null(GameObject.Find("Unit(Clone)"));
		Play.Do("up");
		Assert.Equal("(10, 1, 10)", GameObject.Find("Unit(Clone)").transform.position.ToString());
	}
}
