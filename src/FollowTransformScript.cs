using UnityEngine;

public class FollowTransformScript : PimpedMonoBehaviour 
{
	#region variables
	
	private Transform				transformToFollow;			//the position we'll be following around
	private Vector3					positionOffset;				//the offset between the object we'll be following, and us
	
	#endregion
	
	#region functions
	
	/// <summary>
	/// The offset comes from the positions at this call, so place this object before calling it. A
	/// null target leaves this object where it is.
	/// </summary>
	public void SetTransform(Transform theTransform)
	{
		transformToFollow	= theTransform;
		
		//store our offset from the transform we're following
		positionOffset		= transform.position - transformToFollow.position;
	}
		
	private void Update () 
	{
		if (transformToFollow)
		{
			//offset our position by the appropriate amount
			transform.position 			= transformToFollow.position + positionOffset;
		}
	}

	#endregion
}
