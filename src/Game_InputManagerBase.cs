/*
 * Base for game input. Awake picks the subclass hook for the input mode chosen in the inspector.
 * In Daydream mode, Update classifies the controller touchpad every frame into a state (none,
 * touching or clicking) and a region whose layout follows touchMode. InputEvent wraps a boolean
 * query so subclasses can expose inputs whose value is re-evaluated on each read.
 */
using UnityEngine;

public class Game_InputManagerBase : MonoBehaviour
{
    public delegate bool Dele();

    public class InputEvent
    {
        protected Dele dele;
        public InputEvent(Dele _dele = null)
        {
            // A missing query becomes one that always returns false, so value never invokes null.
            if (_dele == null)
            {
                _dele = () =>
                {
                    return false;
                };
            }
            dele = _dele;
        }
        public bool value { get { return dele(); } }

    }



    enum InputMode
    {
        Keyboard,
        Daydream
    }
    [SerializeField]
    InputMode inputMode;

    public enum TouchMode
    {
        LR,
        LRUD,
        LRUDC
    }
    public TouchMode touchMode;




    public enum TouchPadState
    {
        None,
        Touching,
        Clicking
    }

    public enum TouchPadPos
    {
        None,
        Up,
        Down,
        Left,
        Right,
        Center
    }

    [SerializeField]
    TouchPadState _touchPadState;
    [SerializeField]
    TouchPadPos _touchPadPos;
    public TouchPadState touchPadState
    {
        get
        {
            return _touchPadState;
        }
        // Assigns only on change and raises nothing, so readers must poll.
        set
        {
            if (_touchPadState != value)
            {
                _touchPadState = value;
            }
        }
    }

    public TouchPadPos touchPadPos
    {
        get
        {
            return _touchPadPos;
        }
        set
        {
            if (_touchPadPos != value)
            {
                _touchPadPos = value;
            }
        }
    }

    protected void Awake()
    {        
        SetMode(inputMode);
    }

    void SetMode(InputMode m)
    {
        if (m == InputMode.Keyboard)
        {
            SetMode_Keyboard();
        }
        else
        {
            SetMode_Daydream();
        }
    }

    protected virtual void SetMode_Keyboard()
    {

    }
    protected virtual void SetMode_Daydream()
    {

    }

    void RefreshTouchPadState()
    {
        if (GvrController.IsTouching)
        {
            // Clicking also needs a finger on the pad; when not touching, the state is None even
            // while the button reads as down.
            if (GvrController.ClickButton)
            {
                touchPadState = TouchPadState.Clicking;
            }
            else
            {
                touchPadState = TouchPadState.Touching;

            }
        }
        else
        {
            touchPadState = TouchPadState.None;
        }
    }

    void RefreshTouchPadPos(TouchMode _touchMode)
    {

        if (GvrController.IsTouching)
        {

            Vector2 touchPos = GvrController.TouchPos;
            float x = touchPos.x;
            float y = touchPos.y;


            // Coordinates run from 0 to 1. In LR only x matters, e.g. x 0.7 is Right and exactly
            // 0.5 is Left.
            if (_touchMode == TouchMode.LR)
            {
                if (x > 0.5f)
                {
                    touchPadPos = TouchPadPos.Right;
                }
                else
                {
                    touchPadPos = TouchPadPos.Left;
                }

            }
            else if (_touchMode == TouchMode.LRUD)
            {
                // The diagonals y = x and y = 1 - x cut the pad into four triangles, with larger y
                // counted as Down. For example, (0.5, 0.9) passes both tests and is Down, while
                // (0.1, 0.5) is Left. A point on a diagonal, such as (0.2, 0.2), matches no branch
                // and keeps the previous position.
                if (y > x && y > 1 - x)
                {
                    touchPadPos = TouchPadPos.Down;
                }
                else if (y < x && y < 1 - x)
                {
                    touchPadPos = TouchPadPos.Up;

                }
                else if (y > x && y < 1 - x)
                {
                    touchPadPos = TouchPadPos.Left;

                }
                else if (y < x && y > 1 - x)
                {
                    touchPadPos = TouchPadPos.Right;

                }
            }
            else if (_touchMode == TouchMode.LRUDC)
            {
                // The centre square is tested first with strict bounds, so (0.5, 0.5) is Center
                // while (0.3, 0.5) falls through to the triangles and is Left.
                if (x > 0.3f && x < 0.7f && y > 0.3f && y < 0.7f)
                {
                    touchPadPos = TouchPadPos.Center;
                }
                else if (y > x && y > 1 - x)
                {
                    touchPadPos = TouchPadPos.Down;
                }
                else if (y < x && y < 1 - x)
                {
                    touchPadPos = TouchPadPos.Up;

                }
                else if (y > x && y < 1 - x)
                {
                    touchPadPos = TouchPadPos.Left;

                }
                else if (y < x && y > 1 - x)
                {
                    touchPadPos = TouchPadPos.Right;

                }
            }
        }
        else
        {
            touchPadPos = TouchPadPos.None;
        }

    }


    // Update is called once per frame
    protected void Update()
    {
        // Keyboard mode updates neither property, so both keep their last values.
        if (inputMode == InputMode.Daydream)
        {
            RefreshTouchPadState();
            RefreshTouchPadPos(touchMode);

           
            
        }
    }
}
