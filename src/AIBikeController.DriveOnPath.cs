/*
 * Turns the road path into a steering value for one control update: it picks a look-ahead marker,
 * shifts it sideways by the bike's own distance from the road center, and maps the bike-local
 * sideways bearing to that point onto turnAmountDriveOnPath. It reads the road nodes, normal and
 * side-of-road state left by findRoadNodesBetweenBikeAIPathfinding. It may also run the side
 * traces once per update, so that a turn toward a close obstacle can be dropped.
 */
using UnityEngine;

public partial class AIBikeController
{
    void driveOnPath()
    {
        // Reset because the value is built with += further down, and every early return must leave
        // it at zero.
        turnAmountDriveOnPath = 0f;
        calculateCurrentLookAheadIndexUsingRoadMarkers();

        Vector3 currentPathingTarget;
        // Past the end of the marker list the last marker is used as the target.
        if (AIPathingRoadMarkers.Count > currentLookAheadIndex)
        {
            currentPathingTarget = AIPathingRoadMarkers[currentLookAheadIndex];
        }
        else
        {
            currentPathingTarget = AIPathingRoadMarkers[AIPathingRoadMarkers.Count - 1];
        }

        // The sideways shift keeps the bike at its current offset from the center but never beyond
        // the driveable limit: with a limit of 6 and the bike 8 from center, the shift is 6.
        float distance = maxDriveableRoadRadius;
        if (distanceFromCenterOfRoad < maxDriveableRoadRadius)
        {
            distance = distanceFromCenterOfRoad;
        }

        // A segment to the next marker is needed for the sideways direction, so at the last marker
        // or beyond the method returns with no path steering.
        if ((currentLookAheadIndex + 1) > ((AIRoadMarkers.Length) - 1))
        {
            return;
        }

        Vector3 leftVectorRelativeToPathingDirection;
        if (currentLookAheadIndex == (AIRoadMarkers.Length - 1))
        {
            leftVectorRelativeToPathingDirection = (Vector3.Cross(AIRoadMarkers[currentLookAheadIndex - 1] - AIRoadMarkers[currentLookAheadIndex], roadNormal)).normalized;
        }
        else
        {
            leftVectorRelativeToPathingDirection =
                (Vector3.Cross(AIRoadMarkers[currentLookAheadIndex] - AIRoadMarkers[currentLookAheadIndex + 1], roadNormal)).normalized;
        }

        if (toRightOfRoad)
        {
            currentPathingTarget = currentPathingTarget + (leftVectorRelativeToPathingDirection * distance);
        }
        else
        {
            currentPathingTarget = currentPathingTarget + (-leftVectorRelativeToPathingDirection * distance);
        }

        if (currentDestination)
        {
            currentDestination.transform.position = currentPathingTarget;
        }

        // Only local x (sideways) and z (forward) are kept, so height differences between bike and
        // target do not affect steering.
        Vector3 vectorTowardTarget = bikeTransform.InverseTransformDirection(currentPathingTarget - currentPosition);
        unitVecTowardTarget = new Vector2(vectorTowardTarget.x, vectorTowardTarget.z);

        currentLookAheadDistance = unitVecTowardTarget.magnitude;

        unitVecTowardTarget = unitVecTowardTarget.normalized;

        float horOffset = 0f;

        // The normalized x is the sine of the bearing to the target, so a unit vector with x of
        // 0.1 yields 0.5 and a target straight to the side yields 5; UpdateBikeControls later
        // clamps the result to -1..1.
        horOffset = unitVecTowardTarget.x * 5f;

        turnAmountDriveOnPath += horOffset;

        // A negative local x means the target lies to the bike's left.
        if (horOffset < 0f)
        {
            if (!didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate)
            {
                GetHorizontalObstaclesAndBikesAndPlayers();
            }
            if (leftRelativeToRoadWasHit)
            {
                // Past the driveable limit on this side the computed turn is kept even with an
                // obstacle there.
                if ((!toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
                {
                    return;
                }

                // A trace distance of 0 means no hit, so only a real hit closer than 3 units
                // cancels the turn.
                if ((leftRelativeToRoadTraceDistance < 3f) && (leftRelativeToRoadTraceDistance != 0f))
                {
                    turnAmountDriveOnPath = 0f;
                }
            }
        }
        else
        {
            if (!didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate)
            {
                GetHorizontalObstaclesAndBikesAndPlayers();
            }
            if (rightRelativeToRoadWasHit)
            {
                if ((toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
                {
                    return;
                }
                if ((rightRelativeToRoadTraceDistance < 3f) && (rightRelativeToRoadTraceDistance != 0f))
                {
                    turnAmountDriveOnPath = 0f;
                }
            }
        }
    }
}
