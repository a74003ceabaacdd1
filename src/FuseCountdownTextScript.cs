using UnityEngine;

/// <summary>
/// SetTransformToFollow must be called before the first Update, because the follow step reads the
/// transform unchecked.
/// </summary>
public class FuseCountdownTextScript : PimpedMonoBehaviour
{
	#region variables

	private Transform 			transformToFollow;								//the transform of the object we'll be following ("us", or our physical bomb model)
	private Transform			playerCameraToFace;
	private	bool				facePlayerCamera;
	private Vector3				positionOffset = new Vector3(0f, 0.3f, 0f);		//an offset (between our text's position and it's object's position) that needs to be applied every frame

	#endregion
	
	#region functions
	
	public void SetText(string textToDisplay)
	{
		gameObject.GetComponent<TextMesh>().text = textToDisplay;
	}
	
	public void SetTransformToFollow(Transform transformOfObject)
	{
		transformToFollow = transformOfObject;
	}
	
	public void SetCameraToFace(Camera cameraToFace)
	{
		playerCameraToFace = cameraToFace.transform;
		facePlayerCamera = true;
	}
	
	private void Update()
	{
		FollowOurTransform();
		
		if (facePlayerCamera)
		{
			FaceOurPlayerCamera();
		}
	}
		
	private void FollowOurTransform()
	{
		transform.position = transformToFollow.position + positionOffset;
	}
	
	private void FaceOurPlayerCamera()
	{
		// Copies the camera's forward rather than pointing at the camera's position, so the text
		// stays parallel to the view.
		transform.forward = playerCameraToFace.forward;
	}
	
	#endregion
}
