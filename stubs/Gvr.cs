// Stand-in for the controller's SDK: the host sets the raw state of the one-hand controller, and
// at each frame start the stand-in derives the one-frame Down/Up flags from the changes.
using UnityEngine;

public static class GvrController
{
    static bool lastClick, lastApp, lastTouch;

    public static Quaternion Orientation { get; set; } = Quaternion.identity;
    public static bool IsTouching { get; set; }
    /// <summary>0..1 on both axes, y down.</summary>
    public static Vector2 TouchPos { get; set; }
    public static bool ClickButton { get; set; }
    public static bool AppButton { get; set; }

    public static bool ClickButtonDown { get; private set; }
    public static bool ClickButtonUp { get; private set; }
    public static bool AppButtonDown { get; private set; }
    public static bool TouchUp { get; private set; }

    internal static void BeginFrame()
    {
        ClickButtonDown = ClickButton && !lastClick;
        ClickButtonUp = !ClickButton && lastClick;
        AppButtonDown = AppButton && !lastApp;
        TouchUp = !IsTouching && lastTouch;
        lastClick = ClickButton;
        lastApp = AppButton;
        lastTouch = IsTouching;
    }

    internal static void Reset()
    {
        Orientation = Quaternion.identity;
        IsTouching = ClickButton = AppButton = false;
        TouchPos = Vector2.zero;
        lastClick = lastApp = lastTouch = false;
        ClickButtonDown = ClickButtonUp = AppButtonDown = TouchUp = false;
        GvrSettings.Handedness = GvrSettings.UserPrefsHandedness.Right;
    }
}

public static class GvrSettings
{
    public enum UserPrefsHandedness { Error, Left, Right }

    /// <summary>Set by the host.</summary>
    public static UserPrefsHandedness Handedness { get; set; } = UserPrefsHandedness.Right;
}
