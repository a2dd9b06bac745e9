/*
 * Binds six named player actions (change mode, move, rotate, speed up) either to Daydream
 * controller input or to the R, W/S/A/D and Space keys, each wrapped in an InputEvent around a
 * polling delegate; each SetMode_ call replaces all six objects.
 */
using UnityEngine;

public class Game_InputManager_MSL : Game_InputManagerBase
{
    public static Game_InputManager_MSL instance;

    public InputEvent ChangeMode;
    public InputEvent MoveForward;
    public InputEvent MoveBackward;
    public InputEvent RotateLeft;
    public InputEvent RotateRight;
    public InputEvent SpeedUp;

    void Awake()
    {
        base.Awake();

        // The most recently awakened instance becomes the shared static reference.
        instance = this;
    }

    protected override void SetMode_Daydream()
    {
        ChangeMode = new InputEvent(() => { return GvrController.AppButtonDown; });
        // touchPadPos holds a single value, so at most one of the four direction events is true at
        // a time.
        MoveForward = new InputEvent(() => { return touchPadPos == TouchPadPos.Up; });
        MoveBackward = new InputEvent(() => { return touchPadPos == TouchPadPos.Down; });
        RotateLeft = new InputEvent(() => { return touchPadPos == TouchPadPos.Left; });
        RotateRight = new InputEvent(() => { return touchPadPos == TouchPadPos.Right; });
        SpeedUp = new InputEvent(() => { return GvrController.ClickButton; });
    }

    protected override void SetMode_Keyboard()
    {
        // GetKeyDown is true only on the press frame, unlike the held-key checks below.
        ChangeMode = new InputEvent(() => { return Input.GetKeyDown(KeyCode.R); });
        MoveForward = new InputEvent(() => { return Input.GetKey(KeyCode.W); });
        MoveBackward = new InputEvent(() => { return Input.GetKey(KeyCode.S); });
        RotateLeft = new InputEvent(() => { return Input.GetKey(KeyCode.A); });
        RotateRight = new InputEvent(() => { return Input.GetKey(KeyCode.D); });
        SpeedUp = new InputEvent(() => { return Input.GetKey(KeyCode.Space); });
    }
}
