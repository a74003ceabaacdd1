// Stand-in for Amplify Motion (Amplify Creations): AmplifyMotionEffect, the camera motion blur; holds its scale, draws nothing.
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
    // How strong the blur is; the scene sets it, CameraScript raises it while nitro is on.
    public float MotionScale = 1f;
}
