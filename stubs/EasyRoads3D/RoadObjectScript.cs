// Stand-in for EasyRoads3D (AndaSoft): RoadObjectScript, the road object; holds the road width the scene gives it.
using UnityEngine;

public class RoadObjectScript : MonoBehaviour
{
    public float roadWidth;
}
