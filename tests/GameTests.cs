/*
 * Exercises the MAV flight and MSL rover managers and several small scene scripts, each scene
 * built by Load from a lambda that adds its objects and then run with Host playing time.
 * InputManager and Hold let the MAV and MSL theories run once with keyboard keys and once with
 * touchpad input, and both runs expect the same results. The remaining tests check touch zone
 * mapping, flight readouts, spawn placement, grid placement, a mass change driven by contact, zoom
 * steps, calibration models, and PlayMaker actions that set their values once or every frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Xunit;

public class GameTests : EngineTest
{
    /// <summary>An input manager with its serialized inputMode set, as the scene loader sets it.</summary>
    static void InputManager<T>(bool keys) where T : Game_InputManagerBase
    {
        T input = Add<T>("InputManager");
        input.touchMode = Game_InputManagerBase.TouchMode.LRUD;
        // inputMode is private on the base class, so it is set by reflection; keys store the
        // enum's value 0 and touch input its value 1.
        FieldInfo mode = typeof(Game_InputManagerBase).GetField("inputMode", BindingFlags.NonPublic | BindingFlags.Instance);
        mode.SetValue(input, Enum.ToObject(mode.FieldType, keys ? 0 : 1));
    }

    /// <summary>Holds a touchpad zone (U, D, L, R or ' ' for none), with the click for fast, or
    /// its keys W, S, A, D with Space.</summary>
    static void Hold(bool keys, char zone, bool fast, float seconds)
    {
        // Zone ' ' gives index -1, so no key is held, the pad is untouched and TouchPos keeps its
        // last value.
        int i = "UDLR".IndexOf(zone);
        KeyCode[] k = { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D };
        // Every key and button flag used here is set on each call, so the other input source is
        // cleared and nothing from the previous call stays held.
        for (int j = 0; j < 4; j++) Host.SetKey(k[j], keys && i == j);
        Host.SetKey(KeyCode.Space, keys && fast);
        GvrController.IsTouching = !keys && i >= 0;
        GvrController.ClickButton = !keys && fast;
        // U, D, L and R touch at (0.5, 0.1), (0.5, 0.9), (0.1, 0.5) and (0.9, 0.5), the top,
        // bottom, left and right edges of the pad.
        if (i >= 0) GvrController.TouchPos = new Vector2(new[] { .5f, .5f, .1f, .9f }[i], new[] { .1f, .9f, .5f, .5f }[i]);
        Host.Play(seconds);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void MavClickPushesForwardAndTouchesTurn(bool keys)
    {
        Rigidbody mav = null;
        Load("Game_MAV", () =>
        {
            mav = Add<Rigidbody>("Veh_MAV_Landing");
            // Yaw 90 points the vehicle's forward along world +x, so the checks below use its own
            // axes rather than world ones.
            mav.transform.rotation = Quaternion.Euler(0, 90, 0);
            Add<Game_MAVManager>("GameManager");
            InputManager<Game_InputManager_MAV>(keys);
        });
        Hold(keys, 'U', true, 0.2f);
        // With mass 1 and no drag in the physics stub, passing 300 in 0.2 s needs a mean forward
        // force above 1500.
        Assert.True(mav.velocity.magnitude > 300);
        Assert.True(Vector3.Dot(mav.velocity.normalized, mav.transform.forward) > 0.999f);
        Hold(keys, 'L', false, 0.1f);
        // A left turn makes the spin about the vehicle's up axis negative and a right turn
        // positive, each beyond 1 after 0.1 s.
        Assert.True(Vector3.Dot(mav.angularVelocity, mav.transform.up) < -1);
        Hold(keys, 'R', false, 0.1f);
        Assert.True(Vector3.Dot(mav.angularVelocity, mav.transform.up) > 1);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void MslDrivesSteersAndSwitchesMode(bool keys)
    {
        Game_MSLManager msl = null;
        var wheels = new Dictionary<string, HingeJoint>();
        Load("Game_MSL", () =>
        {
            Transform rover = Make("Veh_MSL_DriveSim").transform;
            foreach (string n in new[] { "FL", "FR", "ML", "MR", "RL", "RR" })
            {
                // Front and rear wheels hang under a steering hinge, whose limits steer reads from
                // the wheel's parent; the middle wheels sit straight under the rover.
                Transform parent = n[0] == 'M' ? rover : Add<HingeJoint>("SteerJoint_" + n, rover).transform;
                wheels[n] = Add<HingeJoint>("Wheel_" + n, parent);
                // Front at local y -2, rear at 2, left at x -1.
                (n[0] == 'M' ? wheels[n].transform : parent).localPosition = new Vector3(n[1] == 'L' ? -1 : 1, "FMR".IndexOf(n[0]) * 2 - 2, 0);
            }
            msl = Add<Game_MSLManager>("GameManager");
            InputManager<Game_InputManager_MSL>(keys);
        });
        // Every wheel must have the given target velocity to three decimals, while useMotor is
        // true only for wheels named in the list; reversing, for example, powers only RL and RR
        // but still sets -40 on all six.
        Action<float, string> motors = (target, on) =>
        {
            foreach (var w in wheels)
            {
                Assert.Equal(target, w.Value.motor.targetVelocity, 3);
                Assert.Equal(on.Contains(w.Key), w.Value.useMotor);
            }
        };
        // Each steering hinge must allow a range 0.2 wide, and the sign of its centre, rounded to
        // two places, must match the given sign on front wheels and the opposite sign on rear
        // ones, so a centre within 0.005 of zero counts as straight.
        Action<int> steer = sign =>
        {
            foreach (var w in wheels)
            {
                if (w.Key[0] == 'M') continue;
                JointLimits l = w.Value.transform.parent.GetComponent<HingeJoint>().limits;
                Assert.Equal(0.2f, l.max - l.min, 3);
                Assert.Equal(sign * (w.Key[0] == 'F' ? 1 : -1), Math.Sign(Math.Round(l.max + l.min, 2)));
            }
        };
        Hold(keys, 'U', false, 1.2f);
        motors(40, "FL FR ML MR");
        Hold(keys, 'U', true, 1);
        motors(80, "FL FR ML MR");
        // On release every motor is switched on with target 0, not switched off.
        Hold(keys, ' ', false, 2.5f);
        motors(0, "FL FR ML MR RL RR");
        Hold(keys, 'D', false, 1.2f);
        motors(-40, "RL RR");

        Hold(keys, 'L', false, 0.5f);
        steer(-1);
        // Turning left, the inner (left) wheels turn slower than the outer ones.
        Assert.True(Math.Abs(wheels["ML"].motor.targetVelocity) < Math.Abs(wheels["MR"].motor.targetVelocity) - 1);
        Hold(keys, 'U', false, 1.2f);
        motors(40, "FL FR ML MR");
        Hold(keys, 'R', false, 1.5f);
        steer(1);
        Hold(keys, ' ', false, 1.2f);
        steer(0);

        // Either the controller's app button or the R key switches the control mode to Rotating
        // within 0.2 s.
        GvrController.AppButton = !keys;
        Host.SetKey(KeyCode.R, keys);
        Host.Play(0.2f);
        Assert.Equal(Game_MSLManager.ControlMode.Rotating, msl.controlMode);
    }

    [Fact]
    public void TouchModesSplitThePadIntoZonesWithTheCentreFirst()
    {
        Load("Zones", () => InputManager<Game_InputManager_MSL>(false));
        Game_InputManager_MSL input = Game_InputManager_MSL.instance;
        // LRUDC adds a centre zone that is tested first: (0.5, 0.6) reads Center, while (0.5, 0.9)
        // falls in the bottom zone and reads Clicking with the click held.
        input.touchMode = Game_InputManagerBase.TouchMode.LRUDC;
        Touch(0.5f, 0.6f);
        Assert.Equal(Game_InputManagerBase.TouchPadPos.Center, input.touchPadPos);
        Assert.Equal(Game_InputManagerBase.TouchPadState.Touching, input.touchPadState);
        Touch(0.5f, 0.9f, true);
        Assert.Equal(Game_InputManagerBase.TouchPadPos.Down, input.touchPadPos);
        Assert.Equal(Game_InputManagerBase.TouchPadState.Clicking, input.touchPadState);
        // LR splits the pad only by x, so (0.6, 0.1), near the top, still reads Right.
        input.touchMode = Game_InputManagerBase.TouchMode.LR;
        Touch(0.6f, 0.1f);
        Assert.Equal(Game_InputManagerBase.TouchPadPos.Right, input.touchPadPos);
        Release();
        Assert.Equal(Game_InputManagerBase.TouchPadPos.None, input.touchPadPos);
        Assert.Equal(Game_InputManagerBase.TouchPadState.None, input.touchPadState);
    }

    [Fact]
    public void FlightReadoutsFollowTheirObjects()
    {
        Text[] t = new Text[4];
        DisTest dis = null;
        Transform player = null, grid = null, cam = null;
        Rigidbody lander = null;
        CalibrationHandle cal = null;
        Load("Game_Readouts", () =>
        {
            GetAngular ang = Add<GetAngular>("GetAngular");
            ang.rig_MAV = Add<Rigidbody>("MAV");
            // Each component is shown times 200 with two decimals and no rounding up: 0.0123456
            // gives 2.469, shown as 2.46, while -0.5 gives -100 and 1 gives 200.
            ang.rig_MAV.angularVelocity = new Vector3(0.0123456f, -0.5f, 1);
            ang.text_Pitch = t[0] = Add<Text>("Pitch");
            ang.text_Row = t[1] = Add<Text>("Row");
            ang.text_Yaw = t[2] = Add<Text>("Yaw");
            dis = Add<DisTest>("DisTest");
            dis.player = Make("Player").transform;
            dis.baseStation = Make("Base").transform;
            dis.dockCam = Add<Camera>("DockCam");
            dis.text = t[3] = Add<Text>("Zoom");
            SpawnPoint spawn = Add<SpawnPoint>("SpawnPoint");
            // Spawning at (1, 2, 3) facing +x with offset 5 puts the vehicle 5 back along that
            // facing, at (-4, 2, 3), and turns it to face +x.
            spawn.transform.position = new Vector3(1, 2, 3);
            spawn.transform.rotation = Quaternion.Euler(0, 90, 0);
            spawn.offset = 5;
            player = spawn.Player = Make("Veh").transform;
            grid = Add<GridMesh>("Grid").transform;
            cam = Make("Cam_Veh").transform;
            // The lander and the pad both start at the origin, so their boxes overlap and the stub
            // sends OnCollisionStay each step, yet the mass stays 1.
            lander = Make("Lander", null, typeof(Rigidbody), typeof(BoxCollider), typeof(Game_CollisionTest)).GetComponent<Rigidbody>();
            Make("Pad", null, typeof(BoxCollider));
            cal = Add<CalibrationHandle>("CalibrationHandle");
            cal.handle = Make("Handle").transform;
            cal.model_Handle = Make("Model_Handle", cal.transform).transform;
            cal.model_Reference = Make("Model_Reference", cal.transform).transform;
        });
        // A camera at (23, -17, 4) places the grid at (20, -10, 0), each coordinate taken toward
        // zero to a multiple of 10.
        cam.position = new Vector3(23, -17, 4);
        cal.handle.rotation = Quaternion.Euler(10, 20, 30);
        Host.Play(0.5f);
        Assert.Equal(new[] { "2.46", "-100", "200" }, new[] { t[0].text, t[1].text, t[2].text });
        Assert.True(player.position == new Vector3(-4, 2, 3) && player.forward == Vector3.right);
        Assert.True(grid.position == new Vector3(20, -10, 0));
        // After the frames played, the handle model copies the handle's rotation.
        Assert.True(cal.model_Handle.forward == cal.handle.forward && cal.model_Handle.up == cal.handle.up);
        Assert.Equal(1, lander.mass);

        // Lifting the lander to y 5 parts the boxes, so the stub sends OnCollisionExit; the mass
        // still reads 1 after 0.2 s and reads 8 after 0.4 s, and with no gravity in the stub the
        // lander stays up.
        lander.transform.position = new Vector3(0, 5, 0);
        Host.Play(0.2f);
        Assert.Equal(1, lander.mass);
        Host.Play(0.2f);
        Assert.Equal(8, lander.mass);

        // With the player at z 60, 30, 15 and 5, the dock camera's field of view steps to 1, 2, 5
        // and 14 and the label to ZOOM X1 through X4.
        float[] fov = { 1, 2, 5, 14 };
        for (int i = 0; i < 4; i++)
        {
            dis.player.position = new Vector3(0, 0, new[] { 60, 30, 15, 5 }[i]);
            Host.Frame();
            Assert.Equal(fov[i], dis.dockCam.fieldOfView);
            Assert.Equal("ZOOM X" + (i + 1), t[3].text);
        }

        cal.ActiveModel(false);
        Assert.False(cal.model_Handle.gameObject.activeSelf || cal.model_Reference.gameObject.activeSelf);
        cal.ActiveModel(true);
        Assert.True(cal.model_Handle.gameObject.activeSelf && cal.model_Reference.gameObject.activeSelf);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void StateActionsSetTheirValuesOnEntering(bool everyFrame)
    {
        var pause = new GlobalAudioPause { Pause = true };
        // A default FsmOwnerDefault targets the FSM's own object, here the MAV body whose
        // maxAngularVelocity is checked.
        var angular = new SetMaxAngularVelocity { gameObject = new FsmOwnerDefault(), maxAngularVelocity = 3, everyFrame = everyFrame };
        var scale = new SetRenderScale { RenderScale = 1.5f, EveryFrame = everyFrame };
        var viewport = new SetRenderViewportScale { RenderViewportScale = 0.7f, EveryFrame = everyFrame };
        Rigidbody body = null;
        Load("Game_FSM", () =>
        {
            body = Add<Rigidbody>("MAV");
            body.gameObject.AddComponent<PlayMakerFSM>().Fsm.Actions.AddRange(new FsmStateAction[] { pause, angular, scale, viewport });
        });
        Host.Frame();
        Assert.True(AudioListener.pause);
        Assert.Equal(new[] { 3, 1.5f, 0.7f }, new[] { body.maxAngularVelocity, VRSettings.renderScale, VRSettings.renderViewportScale });

        // Changing the values after entering shows the difference: with everyFrame they are
        // applied again on the next frame, and without it the first values stay; the audio pause,
        // which is given no every-frame flag, stays on either way.
        pause.Pause.Value = false;
        angular.maxAngularVelocity.Value = 5;
        scale.RenderScale.Value = 2;
        viewport.RenderViewportScale.Value = 0.9f;
        Host.Frame();
        Assert.True(AudioListener.pause);
        Assert.Equal(everyFrame ? new[] { 5, 2, 0.9f } : new[] { 3, 1.5f, 0.7f }, new[] { body.maxAngularVelocity, VRSettings.renderScale, VRSettings.renderViewportScale });
    }
}
