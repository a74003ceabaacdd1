/*
 * Mirrors this camera horizontally and places it as a sub-rectangle of a main camera's viewport.
 * It destroys itself for any AI-driven actor.
 */
using UnityEngine;

public class RearviewMirrorCameraScript : PimpedMonoBehaviour 
{
	
	public ActorReferencesScript myActorReferences;
	
	void Start () 
	{
		if (myActorReferences.myInputManager.inputDevice == InputManagerScript.EnumInputDevice.AI)
		{
			Destroy(gameObject);
		}
	}

	public void SetViewPortOnScreen(Rect rearViewRect, Rect mainCameraRect)
	{
		Camera rearviewMirror = GetComponent<Camera>();
		// rearViewRect is relative to mainCameraRect: a main rect of (0.5,0,0.5,1) and a rear rect
		// of (0.25,0.8,0.5,0.2) give (0.625,0.8,0.25,0.2).
		rearviewMirror.rect = new Rect(mainCameraRect.x + (mainCameraRect.width * rearViewRect.x), mainCameraRect.y + (mainCameraRect.height * rearViewRect.y), mainCameraRect.width * rearViewRect.width, mainCameraRect.height * rearViewRect.height);
		FlipCamera();
	}
	
	void FlipCamera()
	{
		Matrix4x4 m = camera.projectionMatrix;
		m *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
		camera.projectionMatrix = m;
	}
	
	void OnPreRender()
	{
		// The negative x scale reverses triangle winding, so backface handling is inverted only
		// while this camera renders and is restored afterwards.
		GL.SetRevertBackfacing(true);
	}
	
	void OnPostRender()
	{
		GL.SetRevertBackfacing(false);
	}
}
