/*
 * Adds nothing to TAGSubstance; its distinct type alone identifies this substance.
 */
using UnityEngine;

public class TAGSubstanceWoodObstacle : TAGSubstance {
}
