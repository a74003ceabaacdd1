/*
 * Adds nothing to TAGSubstanceRoad, so type checks for that road class match it.
 */
using UnityEngine;

public class TAGSubstanceSnowyRoad : TAGSubstanceRoad {
}
