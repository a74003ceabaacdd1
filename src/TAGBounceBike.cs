/*
 * Declares no members; a GameObject carrying it is recognized only by type.
 */
using UnityEngine;

public class TAGBounceBike : MonoBehaviour {
}
