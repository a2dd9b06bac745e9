/*
 * Binds the Fire, Left and Right input events to polling lambdas for either a Daydream controller
 * or the keyboard, replacing all three each time a mode override runs. Awake publishes this object
 * through a static field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class Game_InputManager_MAV : Game_InputManagerBase
{
    public static Game_InputManager_MAV instance;
    public InputEvent Fire;
    public InputEvent Left;
    public InputEvent Right;


    // ------------------------------------
    #region Unity Events
    // ------------------------------------

    void Awake()
    {
        base.Awake();
        // Set after base.Awake, so a later Awake on another copy overwrites it.
        instance = this;
    }
    #endregion

    // ------------------------------------
    #region Functions
    // ------------------------------------

    protected override void SetMode_Daydream()
    {
        Fire = new InputEvent(() =>
        {
            return GvrController.ClickButton;
        });
        Left = new InputEvent(() =>
        {
            // Lambdas read the inherited touchPadPos when polled, not when created.
            return touchPadPos == TouchPadPos.Left;
        });
        Right = new InputEvent(() =>
        {
            return touchPadPos == TouchPadPos.Right;
        });
    }

    protected override void SetMode_Keyboard()
    {
        Fire = new InputEvent(() =>
        {
            // GetKey stays true while held, not just on the press frame.
            return Input.GetKey(KeyCode.W);
        });
        Left = new InputEvent(() =>
        {
            return Input.GetKey(KeyCode.A);
        });
        Right = new InputEvent(() =>
        {
            return Input.GetKey(KeyCode.D);
        });
    }
    #endregion
}
