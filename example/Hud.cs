// The HUD's inspector values on the level's scene controller (GUIScript), and the GUI element values the missions
// and the tutorial hold: where on a player's viewport each element goes, its size at 1280x720, its font size.
using UnityEngine;

public static class Hud
{
    /// <summary>
    /// Fills the GUIScript's HUD fields in place. Positions are fractions of the player's viewport
    /// (x, y) and sizes are pixels at 1280x720. Sounds are attached to the GUIScript's own object,
    /// so it must already sit on a GameObject.
    /// </summary>
    public static void Setup(GUIScript gui)
    {
        // Each call of Setup builds its own popup prefab.
        gui.PopupTextMeshPrefab = PopupTextMesh();
        gui.showWaterMark = true;
        gui.waterMarkTexture = Image("RoadRedemptionAlphaWatermark", 0.35f, 0.02f, 400f, 60f);
        gui.showHUD = true;
        gui.showAlphaBuildElements = true;
        gui.WeaponInventoryBaseGUITexture = Image("WeaponDpadBase", 0.82f, 0.3f, 180f, 180f);
        gui.WeaponInventoryOverlayGUITexture = Image("WeaponDpadOverlay", 0.82f, 0.3f, 180f, 180f);
        // These three weapon slot images get a null texture (Image skips Art.Texture for null).
        // Only their place and 60x60 size are set here.
        gui.WeaponLeftGUITexture = Image(null, 0.82f, 0.22f, 60f, 60f);
        gui.WeaponUpGUITexture = Image(null, 0.87f, 0.3f, 60f, 60f);
        gui.WeaponRightGUITexture = Image(null, 0.91f, 0.22f, 60f, 60f);
        gui.dollarSignTexture = Image("DollarSign", 0.02f, 0.82f, 40f, 40f);
        gui.moneyString = Text("", 0.06f, 0.82f, 24);
        // Placed at the viewport's origin with the full 1280x720 size, so it covers the whole
        // view.
        gui.blackSquareTexture = Image("BlackSquare", 0f, 0f, 1280f, 720f);
        gui.gamePadControlsOverlayTexture = Image("GamepadControls", 0.1f, 0.05f, 1024f, 460f);
        gui.keyboardControlsOverlayTexture = Image("KeyboardControls", 0.1f, 0.05f, 1024f, 460f);
        gui.getBackOnTrackTexture = Image("GetBackOnTrack", 0.35f, 0.4f, 400f, 100f);
        gui.HealthMeterElements = Meter("HealthMeter", 0.02f, 0.95f);
        gui.NitroMeterElements = Meter("NitroMeter", 0.02f, 0.9f);
        gui.CrosshairTexture = Image("Crosshair", 0.5f, 0.5f, 48f, 48f);
        gui.RearViewMirrorShrinkMultiplier = 0.7f;
        gui.GUIElementFadeoutTime = 1f;
        gui.killPopupString = Text("", 0.4f, 0.7f, 30);
        gui.weaponAcquiredString = Text("", 0.4f, 0.6f, 24);
        gui.gameOverString = Text("游戏结束", 0.42f, 0.55f, 48);
        gui.multiPlayerGameOverString = Text("你已经死了", 0.42f, 0.55f, 36);
        gui.levelString = Text("", 0.02f, 0.78f, 20);
        gui.alphaMessageString = Text("Road Redemption 阿尔法测试版", 0.02f, 0.74f, 15);
        gui.difficultyString = Text("", 0.02f, 0.7f, 15);
        gui.graphicsQualityString = Text("", 0.02f, 0.6f, 15);
        // The warning image is set as a raw texture with separate width, height and position
        // multipliers rather than through Image.
        gui.WarningTexture = Art.Texture("OncomingObstacleWarning");
        gui.WarningTexWidth = 120f;
        gui.WarningTexHeight = 120f;
        gui.WarningGuiYPosMultiplier = 0.6f;
        gui.WarningXPosMultiplierLeft = 0.1f;
        gui.WarningXPosMultiplierRight = 0.8f;
        gui.HealthPickupAudio = Art.Sound(gui.gameObject, "HealthPickup");
        gui.NitroPickupAudio = Art.Sound(gui.gameObject, "NitroPickup");
        gui.MoneyPickupAudio = Art.Sound(gui.gameObject, "MoneyPickup");
        gui.m_FadeTexture = Art.Texture("Fade");
        gui.ControlBoxBackgroundTexture = Art.Texture("ControlBoxBackground");
    }

    /// <summary>
    /// Each element gets a new GUIStyle, so no two strings share a style object.
    /// </summary>
    public static SimpleGUITextString Text(string text, float x, float y, int fontSize)
    {
        return new SimpleGUITextString { text = text, viewportPercentX = x, viewportPercentY = y, style = new GUIStyle(), standardFontSize = fontSize };
    }

    /// <summary>
    /// A null name gives an image with no texture; any other name is loaded through Art.Texture.
    /// </summary>
    public static SimpleGUITexture Image(string texture, float x, float y, float width, float height)
    {
        return new SimpleGUITexture
        {
            texture = texture == null ? null : Art.Texture(texture),
            viewportPercentX = x, viewportPercentY = y, standardWidth = width, standardHeight = height,
        };
    }

    /// <summary>
    /// Both textures come from the name: "HealthMeter" loads "HealthMeterBackdrop" and
    /// "HealthMeterFill". Every meter has the same 300x30 size.
    /// </summary>
    static FillableMeterGUITexture Meter(string name, float x, float y)
    {
        return new FillableMeterGUITexture
        {
            meterBackdropTexture = Art.Texture(name + "Backdrop"), meterFillTexture = Art.Texture(name + "Fill"),
            viewportPercentX = x, viewportPercentY = y, standardWidth = 300f, standardHeight = 30f,
        };
    }

    /// <summary>
    /// The text mesh, its renderer and the popup script are all added before Engine.Prefab is
    /// called, so the returned prefab holds all three. The popup rises and fades at the same speed,
    /// 1.2.
    /// </summary>
    static GameObject PopupTextMesh()
    {
        GameObject go = new GameObject("PopupTextMesh");
        Scenes.Add<TextMesh>(go);
        Scenes.Add<MeshRenderer>(go);
        Serialized.Add<PopupIndicatorScript>(go, p => { p.FloatUpwardSpeed = 1.2f; p.FadeOutSpeed = 1.2f; });
        return Engine.Prefab(go);
    }
}
