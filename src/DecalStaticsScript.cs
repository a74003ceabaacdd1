using UnityEngine;

//Puts decals (bullet holes, scorch marks) onto what was hit, through the decal system.
public static class DecalStaticsScript
{
	public static void CreateDecal(GameObject decalPrefab, bool parentToHitObject, Vector3 rayOrigin, Vector3 rayDirection, Collider colliderHit, Vector3 hitNormal)
	{
		// filled in issue 7
	}
	
	public static void CreateDecalSimple(DS_Decals decalPrefab, Transform parent, Vector3 point, Vector3 normal, Vector2 uvOffset, Vector2 uvScale)
	{
		// filled in issue 7
	}
}
