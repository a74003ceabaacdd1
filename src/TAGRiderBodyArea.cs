/*
 * Empty component type that declares no fields, methods or behaviour.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class TAGRiderBodyArea : MonoBehaviour
{
}
