/*
 * Tests the title menu and the in-game pause menu through Example's helpers, which load the title
 * scene and aim, click or press the app button, and through LoadGame, which builds a docking level
 * with pause-menu buttons stacked before the pointer. The checks cover telemetry forms posted to a
 * local server, the timed fades of tips and scene changes, and the settings page. They also cover
 * the tutorial board, pointer highlighting and handedness, and when the app button may pause or
 * resume. Timings are tested by playing set spans with Host and reading alpha, colours and active
 * flags between them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 2 to 6 on the example's own title scene, 7 and 8 in a Game scene.</summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// Reads the first Text found under the named object, which is the button's caption.
    /// </summary>
    static string Label(string button) { return GameObject.Find(button).GetComponentInChildren<Text>().text; }
    /// <summary>
    /// Counts, by clip name, what the UI audio manager's AudioSource has played so far in the test.
    /// </summary>
    static int Sounds(string clip) { return UIAudioManager.instance.GetComponent<AudioSource>().Played.Count(c => c.name == clip); }
    /// <summary>
    /// Yaw 180 turns the controller away from the menu, and 0.1 s of play lets the pointer drop its
    /// target.
    /// </summary>
    static void AimOff() { GvrController.Orientation = Quaternion.Euler(0, 180, 0); Host.Play(0.1f); }

    /// <summary>A Game scene whose pause menu holds these buttons in a column before the pointer.</summary>
    static void LoadGame(params string[] buttons)
    {
        Load("Level1_Docking", () =>
        {
            GameUI(buttons);
            // Buttons stack 0.3 apart from y -1.2 upward at z 3, so eight buttons span y -1.2 to
            // 0.9, each a thin box 0.25 high.
            for (int i = 0; i < buttons.Length; i++)
            {
                Transform b = GameObject.Find(buttons[i]).transform;
                b.localPosition = new Vector3(0, 0.3f * i - 1.2f, 3);
                b.localScale = new Vector3(1, 0.25f, 0.05f);
            }
            GameObject input = Make("GVRInput_Game");
            input.AddComponent<GVRInput_Game>().control = Fsm(input, new[] { "DPad_H", "DPad_V", "R2" });
        });
        Host.Frame();
    }

    [Fact]
    public void FirstMenuChoiceSendsTelemetryAndBlocksTheOthersUntilReload()
    {
        using (StandInServers servers = StandInServers.Start())
        {
            // WWW_HOST sends the menu's requests to the local server's port in place of their own
            // host.
            Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + servers.Port);
            Example.LoadTitle();
            // After StartExp the other title buttons do nothing until the title is loaded again:
            // StartExp stays, and no ShowRoom or Credit log appears.
            Example.Click("StartExp");
            foreach (string b in new[] { "ShowRoom", "CreditList", "Setting" }) Example.Click(b);
            Assert.NotNull(GameObject.Find("StartExp"));
            Assert.DoesNotContain("ShowRoom", Host.Logs);
            Assert.DoesNotContain("Credit", Host.Logs);
            Example.LoadTitle();
            Example.Click("ShowRoom");
            Example.LoadTitle();
            // Quality is set to 1 only before the second StartExp, and the forms below hold one
            // Quality_High and one Quality_Low.
            PlayerPrefs.SetInt("Quality", 1);
            Example.Click("StartExp");

            // Requests run in real time, so play continues until five forms arrive; a false result
            // from PlayUntil fails the test.
            Assert.True(Host.PlayUntil(() => servers.FormsSnapshot().Count >= 5));
            var forms = servers.FormsSnapshot();
            Assert.Equal(new[] { "Experience_PreEntry", "Experience_PreEntry", "Quality_High", "Quality_Low", "ShowRoom" },
                forms.Select(f => f.Value["DataName"]).OrderBy(n => n));
            // Every form posts to the same path with this device's ID and DataValue 1.
            Assert.All(forms, f => Assert.Equal("/Daydream/MarsData/UpdateData.php " + SystemInfo.deviceUniqueIdentifier + " 1",
                f.Key + " " + f.Value["DeviceID"] + " " + f.Value["DataValue"]));
            Example.Click("CloseGame");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void StartGameFadesComingSoonInAndOut()
    {
        Example.LoadTitle();
        Example.Click("StartGame");
        CanvasGroup tips = GameObject.Find("Tips").GetComponent<CanvasGroup>();
        Assert.Equal("Coming Soon...", tips.GetComponentInChildren<Text>().text);
        Assert.Equal(new Vector3(-0.022f, -0.24f, 6.1f), tips.transform.localPosition);
        Assert.Equal(Vector3.one * 6.94f, tips.transform.localScale);
        // Right after the click the tips are still fading in; they are full by 0.25 s, still full
        // and shown at 1.65 s, and hidden by 2.05 s.
        Assert.InRange(tips.alpha, 0.1f, 0.9f);
        Host.Play(0.25f);
        Assert.True(tips.alpha >= 1);
        Host.Play(1.4f);
        Assert.True(tips.alpha >= 1 && tips.gameObject.activeSelf);
        Host.Play(0.4f);
        Assert.False(tips.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsCycleVoiceoverAndSwitchQualityBehindABlackCut()
    {
        Example.LoadTitle();
        Example.Click("Setting");
        Assert.Null(GameObject.Find("StartExp"));
        Assert.Equal("OFF", Label("Button_Voiceover"));
        Assert.Equal("High", Label("Button_Quality"));
        // Voiceover cycles from OFF to Chinese, to English and back to OFF.
        foreach (string v in new[] { "Chinese", "English", "OFF" })
        {
            Example.Click("Button_Voiceover");
            Assert.Equal(v, Label("Button_Voiceover"));
        }

        Image cut = GameObject.Find("Canvas_CamCuts").GetComponentInChildren<Image>();
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        // Switching quality first fades a black cut in while anti-aliasing is still 2; by 0.4 s
        // the cut is opaque, the cameras are off and the Low settings apply, and by 1.7 s the
        // cameras are back and the cut is clear.
        Example.Click("Button_Quality");
        Assert.Equal("Low", Label("Button_Quality"));
        Assert.True(cut.enabled && cut.color.a > 0 && cut.color.a < 1 && QualitySettings.antiAliasing == 2);
        Host.Play(0.4f);
        Assert.True(cut.color.a >= 1);
        Assert.All(cameras, c => Assert.False(c.enabled));
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(0.7f, VRSettings.renderViewportScale);
        Host.Play(1.3f);
        Assert.All(cameras, c => Assert.True(c.enabled));
        Assert.True(cut.color.a <= 0);
        Example.Click("Button_Quality");
        Host.Play(0.4f);
        Assert.Equal("High", Label("Button_Quality"));
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(1f, VRSettings.renderViewportScale);

        // MainMenu leaves the settings page, bringing back the title buttons and removing the
        // settings ones.
        Example.Click("MainMenu");
        Assert.NotNull(GameObject.Find("StartExp"));
        Assert.Null(GameObject.Find("Button_Quality"));
    }

    [Fact]
    public void TutorialBoardHoldsTheMenuUntilAClickOrTheAppButton()
    {
        Example.LoadTitle();
        Transform board = null;
        // The board is opened twice and must be the same object each time, with the same parent as
        // the menu camera; while it shows, every button collider is off and the pointer has a
        // fixed length of 3.46.
        for (int i = 0; i < 2; i++)
        {
            Example.Click("Tutorial");
            Transform shown = GameObject.Find("Board").transform;
            Assert.Same(board ?? shown, shown);
            board = shown;
            Assert.Same(GameObject.Find("Cam_MenuUI").transform.parent, board.parent);
            Assert.All(Object.FindObjectsOfType<Button>(), b => Assert.False(b.GetComponent<Collider>().enabled));
            Assert.Equal(3.46f, GVRHandCtrl.Instance.lineLength);
            Assert.Equal(LineMode.FixedDistance, GVRHandCtrl.mode);
            // The first round closes the board with a click naming no button and the second with
            // the app button; both restore the colliders and a pointer of length 2 that ends on
            // the plane.
            if (i == 0) Example.Click(null);
            else Example.Press(true);
            Assert.Null(GameObject.Find("Board"));
            Assert.All(Object.FindObjectsOfType<Button>(), b => Assert.True(b.GetComponent<Collider>().enabled));
            Assert.Equal(2f, GVRHandCtrl.Instance.lineLength);
            Assert.Equal(LineMode.DistanceToPlane, GVRHandCtrl.mode);
        }
    }

    [Fact]
    public void PointerHighlightsTheAimedButtonAndSitsInTheUsersHand()
    {
        // Left-handed, the hand control sits at x -0.2, and Mode_Parent's x of 0.5 is mirrored to
        // -0.5 after one frame.
        GvrSettings.Handedness = GvrSettings.UserPrefsHandedness.Left;
        Example.LoadTitle();
        Transform mode = Make("Mode_Parent").transform;
        mode.localPosition = new Vector3(0.5f, 0, 1);
        Host.Frame();
        Assert.Equal(-0.2f, GameObject.Find("HandControl").transform.localPosition.x);
        Assert.Equal(-0.5f, mode.localPosition.x);

        GVRHandCtrl hand = GVRHandCtrl.Instance;
        Animator pressed = GameObject.Find("StartExp").GetComponent<Animator>();
        Example.Aim("StartExp");
        Host.Play(0.2f);
        Assert.True(hand.uichoosed.choosed && hand.uichoosed.name == "StartExp" && hand.hitPoint.activeSelf);
        Assert.True(pressed.GetCurrentAnimatorStateInfo(0).IsName("Pressed"));
        Assert.Equal(1, Sounds("Aim"));
        AimOff();
        Assert.True(hand.uichoosed.name == null && !hand.uichoosed.choosed && !hand.hitPoint.activeSelf);
        Assert.True(pressed.GetCurrentAnimatorStateInfo(0).IsName("Normal"));

        // Raycasts in the physics stub hit only box colliders, so the toggle needs its BoxCollider
        // to be clicked.
        Toggle toggle = Make("Toggle", null, typeof(BoxCollider), typeof(Toggle)).GetComponent<Toggle>();
        toggle.gameObject.layer = LayerMask.NameToLayer("UI");
        toggle.transform.position = new Vector3(2, 0, 3);
        Example.Click("Toggle");
        Assert.True(toggle.isOn);

        // An Error handedness gives +0.2, the mirror of the left-hand position.
        GvrSettings.Handedness = GvrSettings.UserPrefsHandedness.Error;
        Example.LoadTitle();
        Host.Frame();
        Assert.Equal(0.2f, GameObject.Find("HandControl").transform.localPosition.x);
    }

    [Fact]
    public void AppButtonPausesTheGameUnlessAButtonIsChosenOrTheGameIsOver()
    {
        LoadGame("Resume");
        UIInit ui = UIInit.instance;
        GVRHandCtrl hand = GVRHandCtrl.Instance;
        Example.Press(true);
        Assert.True(ui.option.activeSelf && ui.Back_HUD_Handle.activeSelf && hand.enabled && hand.GetComponent<LineRenderer>().enabled);
        Assert.True(AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        // Opening the pause menu plays the Aim sound once, even with nothing aimed at.
        Assert.Equal(1, Sounds("Aim"));
        Example.Aim("Resume");
        Host.Play(0.1f);
        // With Resume under the pointer, the app button leaves the menu open.
        Example.Press(true);
        Assert.True(ui.option.activeSelf);

        Example.Click("Resume");
        Assert.False(ui.option.activeSelf || ui.Back_HUD_Handle.activeSelf || hand.enabled || AudioListener.pause);
        Assert.Equal(1, Time.timeScale);
        // Aimed away, one press opens the menu and the next closes it, leaving time at 1.
        AimOff();
        Example.Press(true);
        Example.Press(true);
        Assert.False(ui.option.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // After GameOver the app button no longer opens the menu.
        GVRInput_Game.Instance.GameOver();
        Example.Press(true);
        Assert.False(ui.option.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LeavingButtonsFadeToBlackThenLoadTheirScene()
    {
        string[] buttons = { "Restart", "LoadMenu", "ReturnGameMenu", "LoadGameLevel1", "LoadGameLevel2", "LoadGameLevel3", "LoadGameLevel4", "LoadGameLevel5" };
        string[] scenes = { "Level1_Docking", Example.Title, "GameMenu", "Level1_Docking", "Level2_Translate", "Level3_Rotate", "Level4_EasyDocking", "Level5_NormalDocking" };
        // Each target but Level1_Docking is registered as a scene holding one object of its own
        // name; Level1_Docking comes from the Load in LoadGame.
        foreach (string s in scenes.Skip(1).Where(s => s != "Level1_Docking")) Host.RegisterScene(s, () => Make(s));
        // Buttons and scenes pair by index, so Restart reloads Level1_Docking and LoadMenu opens
        // the title scene.
        for (int i = 0; i < buttons.Length; i++)
        {
            LoadGame(buttons);
            Example.Press(true);
            Example.Click(buttons[i]);
            Image front = GameObject.Find("OptionHUD_Front").GetComponent<Image>();
            // If the click left the game paused, the pointer is turned away and the app button
            // pressed again to unpause before waiting.
            if (Time.timeScale == 0)
            {
                // The level loaders wait while the game is paused.
                AimOff();
                Example.Press(true);
            }
            // One second in, the front image is half faded, with red between 0.3 and 0.7, and the
            // scene is unchanged; 2.1 s later it is opaque black and destroyed, and the button's
            // scene is active.
            Host.Play(1);
            Assert.InRange(front.color.r, 0.3f, 0.7f);
            Assert.Equal("Level1_Docking", SceneManager.GetActiveScene().name);
            Host.Play(1.1f);
            Assert.True(front.color.r + front.color.g + front.color.b < 0.01f && front.color.a == 1);
            Assert.False(front);
            Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
        }
    }
}
