// Stand-in for Amplify Motion (Amplify Creations): AmplifyMotionObject, on an object that the camera's motion blur blurs (while enabled); draws nothing.
using UnityEngine;

public class AmplifyMotionObject : MonoBehaviour
{
}
