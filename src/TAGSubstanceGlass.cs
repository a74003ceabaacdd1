/*
 * Adds nothing to TAGSubstance; only its own type tells this substance apart.
 */
using UnityEngine;

public class TAGSubstanceGlass : TAGSubstance {
}
