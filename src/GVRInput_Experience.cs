/*
 * Subclass that sets its static Instance in Awake and otherwise keeps the base input handling.
 */
using UnityEngine;

public class GVRInput_Experience : GVRInputManager
{
    public static GVRInput_Experience Instance;
    protected virtual void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

      

    }
}
