using UnityEngine;

//The tag and layer names we use from code, in one place.
public static class TagAndLayerHolder
{
	public const string LayerNameVehicleColliders = "VehicleColliders";

	//layer MASK of the traffic vehicles' colliders (for casts); nothing if the project has no such layer.
	public static int LayerVehicleColliders
	{
		get
		{
			int layer = LayerMask.NameToLayer(LayerNameVehicleColliders);
			return layer < 0 ? 0 : 1 << layer;
		}
	}
}
