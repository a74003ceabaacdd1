using UnityEngine;

/// <summary>
/// Floats a text mesh upward while fading it out. SetStartingColor should run before the first
/// Update, because every frame rebuilds the colour from StartingColor. For example, with
/// FadeOutSpeed 0.1 the alpha goes from 1 to 0 in 10 seconds.
/// </summary>
public class PopupIndicatorScript : PimpedMonoBehaviour {

    Color StartingColor;
    [Tooltip("The speed that the icon will slowly float up toward the sky.")]
    public float FloatUpwardSpeed = 0.1f;
    [Tooltip ("How quickly the text mesh will fade to completely transparent.")]
    public float FadeOutSpeed = 0.1f;
    float currentAlpha = 1.0f;
    public float floatDEBUG1;


    //This should be called by whichever script is creating these text mesh popups.
    public void SetText(string textToDisplay)
    {
        gameObject.GetComponent<TextMesh>().text = textToDisplay;
        return;
    }

    //This should be called by whichever script is creating these text mesh popups.
    public void SetStartingColor(Color textMeshStartingColor)
    {
        StartingColor = textMeshStartingColor;
        // Reading material gives this renderer its own material instance, so fading this popup
        // leaves others untouched.
        gameObject.GetComponent<MeshRenderer>().material.color = StartingColor;
    }

    void Update()
    {
        FloatUpAndFadeAway();
        return;
    }

    void FloatUpAndFadeAway()
    {
        // This moves the local position, so once glued to a camera pivot the rise is relative to
        // that pivot.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + FloatUpwardSpeed * Time.deltaTime, transform.localPosition.z);

        // Alpha only ever decreases here and is not clamped.
        currentAlpha -= FadeOutSpeed * Time.deltaTime;
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(StartingColor.r, StartingColor.g, StartingColor.b, currentAlpha);

        return;
    }

    //use the following function if you want our popup text mesh to move with the actors (ie, jump with a jumping actor, etc)
    public void GluePopupToPlayerCamera(GameObject playerToGlueTo)
    {
        GameObject targetCamera = playerToGlueTo.GetComponent<ActorReferencesScript>().myCameraPivot;
        if (targetCamera)
        {
            // Facing is matched to the pivot before parenting, so the popup keeps that facing
            // relative to the pivot as it moves.
            transform.forward = targetCamera.transform.forward;
            transform.parent = targetCamera.transform;
        }
        else
        {
            Debug.Log("WARNING!!! Attempting to glue a 3d popup to an actor that doesn't have a camera pivot!", gameObject);
        }
        return;
    }
}
