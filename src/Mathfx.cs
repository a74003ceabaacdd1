using UnityEngine;

namespace Pathfinding
{
	//Our road maths, kept beside the A* Pathfinding Project's (its namespace) where the AI and the traffic look for it.
	public static class Mathfx
	{
		//How far pos is from the road's centre line, the line through the road node behind and the one in front, measured
		//in the horizontal plane (heights ignored).  The distance is not signed: the callers tell the side themselves
		//(AIBikeController dots directionToRoadCenter with the road's side vector; TrafficControllerScript2 negates the
		//left lanes' distances).  dirToRoadCenter: the horizontal unit vector from pos towards the
		//nearest point of that line (zero when pos is on it).
		public static float getDistanceFromRoadCenter(Vector3 nodeBehind, Vector3 nodeInFront, Vector3 pos, out Vector3 dirToRoadCenter)
		{
			Vector3 a = new Vector3(nodeBehind.x, 0f, nodeBehind.z);
			Vector3 b = new Vector3(nodeInFront.x, 0f, nodeInFront.z);
			Vector3 p = new Vector3(pos.x, 0f, pos.z);
			
			Vector3 nearest = a;
			Vector3 along = b - a;
			float lengthSquared = along.sqrMagnitude;
			// When both nodes share one horizontal spot, the distance is measured to that node.
			if (lengthSquared > 0f)
			{
				// This projects onto the infinite line, not the segment. Example: a (0,0,0), b
				// (10,0,0), p (4,0,3) gives nearest (4,0,0), distance 3, direction (0,0,-1).
				nearest = a + along * (Vector3.Dot(p - a, along) / lengthSquared);
			}
			
			Vector3 toCenter = nearest - p;
			float distance = toCenter.magnitude;
			dirToRoadCenter = distance > 0f ? toCenter / distance : Vector3.zero;
			return distance;
		}
	}
}
