/*
 * Flies the landing vehicle's rigidbody from the shared MAV input manager: Fire thrusts along the
 * body's local forward axis each physics step, and Left or Right apply yaw torque about its local
 * Y axis, with Left winning when both are held.
 */
using UnityEngine;

public class Game_MAVManager : MonoBehaviour {
    Rigidbody MAV;
    Game_InputManager_MAV input;

    [Range(0, 5)]
    public float centerOfMass = 2;
    public int force_Up = 3000;
    public int torque = 10000;

    void Awake() {
        MAV = GameObject.Find("Veh_MAV_Landing").GetComponent<Rigidbody>();
        // Moves the centre of mass back along local Z, so the default of 2 gives (0, 0, -2).
        MAV.centerOfMass = -Vector3.forward * centerOfMass;
    }

    void Start() {
        input = Game_InputManager_MAV.instance;
        if (!input) {
            Debug.LogError("No Input Manager");
            // Disabling the component stops FixedUpdate, which reads input on every physics step.
            enabled = false;
        }
    }

    void FixedUpdate() {
        if (input.Fire.value) {
            MAV.AddRelativeForce(Vector3.forward * force_Up);
        }

        if (input.Left.value) {
            MAV.AddRelativeTorque(0, -torque, 0);
        }
        else if (input.Right.value) {
            MAV.AddRelativeTorque(0, torque, 0);
        }
    }
}
