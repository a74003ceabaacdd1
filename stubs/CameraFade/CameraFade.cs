// Stand-in for CameraFade (Unify community wiki script): a full-screen colour overlay that fades on real time and calls back when done.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    static CameraFade instance;

    Color fromColor = new Color(0f, 0f, 0f, 0f);
    Color toColor = new Color(0f, 0f, 0f, 0f);
    Color currentColor = new Color(0f, 0f, 0f, 0f);
    float startTime;        // realtime at which the fade begins (after its delay)
    float duration;
    Action onFadeFinish;
    bool fading;
    Texture2D overlayTexture;

    // The overlay's colour now (host side, not the script's API).
    public static Color HostCurrentColor
    {
        get { return instance != null ? instance.currentColor : new Color(0f, 0f, 0f, 0f); }
    }

    // isFadeIn false: from clear to color; true: from color to clear.
    public static void StartAlphaFade(Color color, bool isFadeIn, float duration)
    {
        StartAlphaFade(color, isFadeIn, duration, 0f, null);
    }

    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFadeFinish)
    {
        CameraFade fade = GetInstance();
        Color clear = new Color(color.r, color.g, color.b, 0f);
        fade.fromColor = isFadeIn ? color : clear;
        fade.toColor = isFadeIn ? clear : color;
        fade.currentColor = fade.fromColor;
        fade.startTime = Time.realtimeSinceStartup + delay;
        fade.duration = duration;
        fade.onFadeFinish = onFadeFinish;
        fade.fading = true;
        fade.Advance();
    }

    // The one overlay; it stays across level loads so that a fade to black in one level holds until the next fades in.
    static CameraFade GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("CameraFade");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<CameraFade>();
        }
        return instance;
    }

    // Update runs while timeScale is 0 too, and the fade goes by real time.
    void Update()
    {
        Advance();
    }

    void Advance()
    {
        if (!fading)
            return;
        float now = Time.realtimeSinceStartup;
        if (now < startTime)
            return;
        float progress = duration > 0f ? (now - startTime) / duration : 1f;
        if (progress < 1f)
        {
            currentColor = Color.Lerp(fromColor, toColor, progress);
            return;
        }
        currentColor = toColor;
        fading = false;
        Action finished = onFadeFinish;
        onFadeFinish = null;
        if (finished != null)
            finished();
    }

    void OnGUI()
    {
        if (currentColor.a <= 0f)
            return;
        if (overlayTexture == null)
        {
            overlayTexture = new Texture2D(1, 1);
            overlayTexture.name = "CameraFade";
        }
        Color oldColor = GUI.color;
        GUI.depth = -1000;
        GUI.color = currentColor;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), overlayTexture);
        GUI.color = oldColor;
    }
}
