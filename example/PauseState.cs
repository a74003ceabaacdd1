// What `print graphics` reports: the graphics settings the pause menu's presets apply, as the editor would show them:
// Unity's quality level, shadow distance and anti-aliasing, and each player camera's far clip and image effects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameState;

public static class PauseState
{
    public static string Graphics()
    {
        string text = "quality " + QualitySettings.GetQualityLevel() + " " + QualitySettings.names[QualitySettings.GetQualityLevel()]
            + " shadows " + F(QualitySettings.shadowDistance) + " antiAliasing " + QualitySettings.antiAliasing;
        SceneControllerScript scene = SceneControllerScript.sceneControllerScript;
        if (scene == null || scene.playerActors == null) return text;
        foreach (ActorReferencesScript player in scene.playerActors)
        {
            Camera c = player.myCamera;
            GlobalFog fog = c.GetComponent<GlobalFog>();
            List<string> on = new List<Behaviour>
            {
                fog, c.GetComponent<AmplifyMotionEffect>(), c.GetComponent<DepthOfFieldScatter>(), c.GetComponent<Bloom>(),
                c.GetComponent<Vignetting>(), c.GetComponent<ColorCorrectionCurves>(), c.GetComponent<LensDirtiness>(),
            }.Where(b => b != null && b.enabled).Select(b => b.GetType().Name).ToList();
            text += "\n  " + player.name + " " + c.name + " farClip " + F(c.farClipPlane)
                + (fog != null && fog.enabled ? " fog from " + F(fog.startDistance) : "") + " effects on: " + (on.Count > 0 ? string.Join(" ", on) : "none");
        }
        return text;
    }
}
