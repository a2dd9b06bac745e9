/*
 * Drives the docking level's controller input script through the simulated GvrController and
 * checks what it writes into the player's PlayMaker FSM variables, its texts and its own fields.
 * LoadDocking builds the player, its FSM, the input script and a calibration model, then holds the
 * controller upright until calibration ends, so all three tests start calibrated. Each test then
 * feeds touches, tilts or held poses and plays time with Host before reading values back. canMove
 * is set per test, and the tilt and mission tests run with movement off.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DockingTests : EngineTest
{
    GVRInput_Game input;
    PlayMakerFSM fsm;
    Text calibration, mission;

    /// <summary>Loads the docking objects and holds the controller upright until it calibrates.</summary>
    void LoadDocking(bool canMove)
    {
        Load("Level1_Docking", () =>
        {
            GameUI();
            GameObject player = Make("Player");
            // The array's names are the ones these tests read back with Float, and the rest are
            // read with Bool; the Handle and the input script share this one FSM.
            fsm = Fsm(player, new[] { "DPad_H", "DPad_V", "R2", "L2", "LStick_V", "LStick_H" }, "R1", "L1", "Square", "Circle");
            input = player.AddComponent<GVRInput_Game>();
            input.control = player.AddComponent<Handle>().control = fsm;
            input.Reference = Make("Reference").transform;
            input.needCalibrationCtrl = true;
            input.canMove = canMove;
            input.rotate_Piatch = input.rotate_Row = input.rotate_Yaw = true;
            calibration = input.text_CalibrationController = Add<Text>("Text_Calibration");
            CalibrationHandle model = player.AddComponent<CalibrationHandle>();
            model.handle = player.transform;
            model.reference = input.Reference;
            model.model_Handle = Make("Model_Handle").transform;
            model.model_Reference = Make("Model_Reference").transform;
        });
        // Pitch -90 holds the controller upright; the check after 0.8 s shows that this is too
        // short to calibrate, and the 1.2 s in all is enough for the tests that follow.
        GvrController.Orientation = Quaternion.Euler(-90, 0, 0);
        Host.Play(0.8f);
        Assert.False(Bool(fsm, "Square"));
        Host.Play(0.4f);
    }

    [Fact]
    public void UprightControllerCalibratesThenTouchZonesDrive()
    {
        LoadDocking(true);
        Assert.Equal("Calibration Success!", calibration.text);
        Assert.True(Bool(fsm, "Square"));

        // The top of the pad (y 0.1) gives DPad_V +1 and the bottom (y 0.9) gives -1; the left
        // edge (x 0.1) gives DPad_H -1 and the right edge +1.
        Touch(0.5f, 0.1f);
        Assert.Equal(1, Float(fsm, "DPad_V"));
        Touch(0.5f, 0.9f);
        Assert.Equal(-1, Float(fsm, "DPad_V"));
        Touch(0.1f, 0.5f);
        Assert.Equal(-1, Float(fsm, "DPad_H"));
        // Moving to another zone clears the axis of the zone left behind, as DPad_V does here and
        // DPad_H does at the centre touch.
        Assert.Equal(0, Float(fsm, "DPad_V"));
        Touch(0.9f, 0.5f);
        Assert.Equal(1, Float(fsm, "DPad_H"));
        Touch(0.5f, 0.5f);
        Assert.Equal(1, Float(fsm, "R2"));
        Assert.Equal(0, Float(fsm, "DPad_H"));
        // A click in the centre swaps R2 for L2; releasing clears L2, and a later corner touch
        // does not bring it back.
        Touch(0.5f, 0.5f, true);
        Assert.Equal(1, Float(fsm, "L2"));
        Assert.Equal(0, Float(fsm, "R2"));
        Release();
        Assert.Equal(0, Float(fsm, "L2"));
        Touch(0.1f, 0.1f);
        Assert.Equal(0, Float(fsm, "L2"));
    }

    [Fact]
    public void TiltSetsSticksAndGameOverStopsThem()
    {
        LoadDocking(false);
        // With movement off, tilt drives the sticks: pitch -40 gives LStick_V -1, pitch -130 gives
        // +1, roll 60 gives LStick_H -1, and yaw ±60 from level sets R1 or L1.
        GvrController.Orientation = Quaternion.Euler(-40, 0, 0);
        Host.Play(0.1f);
        Assert.Equal(-1, Float(fsm, "LStick_V"));
        GvrController.Orientation = Quaternion.Euler(-130, 0, 0);
        Host.Play(0.1f);
        Assert.Equal(1, Float(fsm, "LStick_V"));
        GvrController.Orientation = Quaternion.Euler(-90, 0, 60);
        Host.Play(0.1f);
        Assert.Equal(-1, Float(fsm, "LStick_H"));
        GvrController.Orientation = Quaternion.Euler(0, 60, 0);
        Host.Play(0.1f);
        Assert.True(Bool(fsm, "R1"));
        GvrController.Orientation = Quaternion.Euler(0, -60, 0);
        Host.Play(0.1f);
        Assert.True(Bool(fsm, "L1"));

        // Movement is switched on and a top touch is held, so GameOver has a DPad_V of 1 to clear.
        input.canMove = input.move_Up_Down_Left_Rifgt = true;
        Touch(0.5f, 0.1f);
        input.GameOver();
        Assert.Equal(0, Float(fsm, "DPad_V"));
        Assert.True(input.handle.GetComponent<LineRenderer>().enabled);
        UIBase.Instance.Zoom();
        Assert.True(Bool(fsm, "Circle"));
        // After the game is over, resetting the handle transform leaves Time.timeScale at 0.
        input.InitHandleTransform();
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RotationMissionsAdvanceThroughEight()
    {
        LoadDocking(false);
        GameObject missions = Make("GameMission");
        GameMission game = missions.AddComponent<GameMission>();
        // The mission FSM starts disabled, and finishing the last mission must switch it on.
        Fsm(missions, new string[0]).enabled = false;
        mission = game.missionText = Add<Text>("Text_Mission", missions.transform);
        Make("Canvas_Display_Mid");
        game.currentMissionCode = 3;
        Host.Frame();
        Assert.Equal("Pitch forward 3s", mission.text);

        string[] next = { "Pitch backward 3s", "Row left 3s", "Row right 3s", "Yaw left 3s", "Yaw right 3s" };
        Vector3[] tilts = { new Vector3(0, 0, 0), new Vector3(0, 180, 0), new Vector3(0, 0, 30), new Vector3(0, 0, -30), new Vector3(0, -30, 0) };
        // Each pose is held 2.8 s without the text moving on, then 0.4 s more to pass 3 s, when
        // the next task shows.
        for (int i = 0; i < next.Length; i++)
        {
            GvrController.Orientation = Quaternion.Euler(tilts[i]);
            Host.Play(2.8f);
            Assert.NotEqual(next[i], mission.text);
            Host.Play(0.4f);
            Assert.Equal(next[i], mission.text);
        }
        // The last pose, yaw 30 held past 3 s, ends the series: all three rotations unlock, the
        // FSM is enabled and the docking task shows.
        GvrController.Orientation = Quaternion.Euler(0, 30, 0);
        Host.Play(3.2f);
        Assert.True(input.rotate_Row && input.rotate_Piatch && input.rotate_Yaw);
        Assert.True(missions.GetComponent<PlayMakerFSM>().enabled);
        Assert.Equal("Try to dock to the MTV", mission.text);
    }
}
