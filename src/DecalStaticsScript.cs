using UnityEngine;

//Puts decals (bullet holes, scorch marks) onto what was hit, through the decal system.
//A decal here is its prefab's copy lying on the surface: placed at the hit point, its up along the surface normal, and
//parented to what was hit so it moves with it.  (The decal system would also project and clip the decal's mesh onto the
//surface and pick its part of the texture atlas; there is no art here, so that part is left out.)
public static class DecalStaticsScript
{
	//a decal projected along a ray (from just in front of a bullet's hit point): it lands where the ray meets the collider
	//that was hit
	public static void CreateDecal(GameObject decalPrefab, bool parentToHitObject, Vector3 rayOrigin, Vector3 rayDirection, Collider colliderHit, Vector3 hitNormal)
	{
		if (decalPrefab == null)
		{
			return;	//this gun leaves no decal
		}
		
		Transform parent = parentToHitObject ? colliderHit.transform : null;
		// Hits on other colliders along the ray are skipped. If the ray misses colliderHit, no
		// decal is placed.
		foreach (RaycastHit hit in Physics.RaycastAll(rayOrigin, rayDirection))
		{
			if (hit.collider == colliderHit)
			{
				PlaceDecal(decalPrefab, parent, hit.point, hitNormal);
			}
		}
	}
	
	public static void CreateDecalSimple(DS_Decals decalPrefab, Transform parent, Vector3 point, Vector3 normal, Vector2 uvOffset, Vector2 uvScale)
	{
		// Places the decal straight at the given point, with no ray.
		PlaceDecal(decalPrefab.gameObject, parent, point, normal);
	}
	
	private static void PlaceDecal(GameObject decalPrefab, Transform parent, Vector3 point, Vector3 normal)
	{
		// FromToRotation turns the prefab's up onto the normal. Its spin around the normal is
		// whatever that rotation gives.
		GameObject decal = Object.Instantiate(decalPrefab, point, Quaternion.FromToRotation(Vector3.up, normal)) as GameObject;
		// With a null parent the decal stays at the scene root and won't follow what was hit.
		decal.transform.parent = parent;
	}
}
