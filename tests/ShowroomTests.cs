/*
 * Tests of the EDU showroom. LoadShowroom registers Map06_EDU and one exhibit scene per mode, each
 * with a skybox material named after it. It then loads the main scene with EDUMainManager as the
 * only enabled manager on the EDU object. Exhibit builds the Addition root that a mode's scene
 * brings in, with a camera placed by the scene name's length, so tests can tell which exhibit the
 * UI camera followed. Aim, Click and App set the controller statics. The tests switch modes by
 * assigning main.mode or by clicking, then check which manager is enabled, texts, texture offsets
 * and camera positions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Mode = EDUMainManager.EDUMode;

public class ShowroomTests : EngineTest
{
    /// <summary>
    /// This order sets the home buttons' x positions, 0 to 8 in steps of 2. The button at x 0 is
    /// History_Slide, the one that the mode test's Aim(0) and click select.
    /// </summary>
    static readonly string[] Modes = { "History_Slide", "Table", "Introduce_MTV", "Introduce_MAV", "Introduce_MSL" };
    EDUMainManager main;
    GVRCursor cursor;

    /// <summary>Registers the exhibit scenes and Map06_EDU, loads it and plays its first frame.</summary>
    void LoadShowroom()
    {
        Host.RegisterScene("EDUHome", () => Exhibit("EDUHome"), new Material { name = "EDUHome" });
        // Each foreach iteration has its own s, so every registered builder makes its own exhibit.
        foreach (string s in Modes) Host.RegisterScene(s, () => Exhibit(s), new Material { name = s });
        Host.RegisterScene("Map02_TitleScreen_NASA", () => { });
        Host.RegisterScene("Map06_EDU", () =>
        {
            Add<UIAudioManager>("UIAudioManager");
            Make("Server", null, typeof(ServerManager), typeof(CreatData));
            FadeManager fade = Add<FadeManager>("FadeManager");
            fade.fade = fade.gameObject.AddComponent<Image>();
            fade.fade.color = Color.black;
            Transform hand = Make("HandControlHandle").transform;
            cursor = Make("GVRCursor", hand, typeof(LineRenderer), typeof(GVRCursor)).GetComponent<GVRCursor>();
            Make("HandControl", hand, typeof(LineRenderer), typeof(GVRHandCtrl)).GetComponent<GVRHandCtrl>().enabled = false;
            Make("Cam_UI_Parent");
            Transform option = Make("Option", Make("UIButtons").transform).transform;
            Make("Menu", option);
            Make("Back", option);
            GVRInput_Experience exp = Add<GVRInput_Experience>("GVRInput_Experience");
            exp.Front_HUD_Handle = Make("OptionHUD_Front_Handle");
            Add<Image>("OptionHUD_Front", exp.Front_HUD_Handle.transform);
            exp.Front_HUD_Handle.SetActive(false);
            Add<UIBase>("UIEvent");

            GameObject m = Make("EDU", null, typeof(EDUMainManager), typeof(EDUHomeManager), typeof(HistoryManager), typeof(TableManager), typeof(IntroduceManager));
            // Only EDUMainManager starts enabled. The tests expect it to enable the manager for
            // the current mode.
            foreach (MonoBehaviour b in m.GetComponents<MonoBehaviour>()) b.enabled = b is EDUMainManager;
            main = m.GetComponent<EDUMainManager>();
            HistoryManager h = m.GetComponent<HistoryManager>();
            // The ! in Apollo!11 is shown as a line break, since the paging test expects
            // Apollo\n11.
            h.titles = new[] { "Sputnik", "Apollo!11", "Shuttle" };
            h.instructions = new[] { "First", "Moon", "Orbiter" };
            h.years = new[] { 1957, 1969, 1981 };
            h.texMovies = new[] { new Texture() };
            h.curve_ImageMove = h.curveText = AnimationCurve.Linear(0, 0, 1, 1);
            h.curve_ImageBrightness = AnimationCurve.Linear(0, 1, 1, 1);
            m.GetComponent<IntroduceManager>().lerpCurve = AnimationCurve.Linear(0, 0, 1, 1);
        }, new Material { name = "Grid" });
        SceneManager.LoadScene("Map06_EDU");
        Host.Frame();
    }

    /// <summary>An exhibit scene: its Addition root with its Camera and what its manager looks up.</summary>
    static void Exhibit(string scene)
    {
        Transform add = Make("Addition").transform;
        Transform cam = Make("Camera", add).transform;
        // Position and yaw follow the name length. History_Slide has 13 characters, so its camera
        // is at (13, 13, 13) with yaw 13, which the mode test expects Cam_UI_Parent to copy.
        cam.position = Vector3.one * scene.Length;
        cam.rotation = Quaternion.Euler(0, scene.Length, 0);
        if (scene == "EDUHome")
            for (int i = 0; i < Modes.Length; i++)
            {
                GameObject b = Make(Modes[i], add, typeof(BoxCollider), typeof(EDUHomeButton));
                b.layer = LayerMask.NameToLayer("GVRSelectable");
                b.transform.position = new Vector3(2 * i, 0, 5);
                Add<CanvasGroup>("HighLight", b.transform).alpha = 0;
            }
        if (scene == "History_Slide")
        {
            Transform screen = Make("MovieScreen", add).transform;
            Add<MeshRenderer>("Left", screen);
            Add<MeshRenderer>("Right", screen);
            Transform text = Add<CanvasGroup>("textGroup", add).transform;
            Add<Text>("Text_Title", text);
            Add<Text>("Text_Instruction", text);
            Add<Text>("yearText", Make("Cursor", Make("TimeRuler", add, typeof(Slider), typeof(TimeRuler)).transform).transform);
        }
        if (scene.StartsWith("Introduce"))
        {
            Add<CanvasGroup>("Title", add);
            Transform parts = Make("vehComponents", add).transform;
            // The parts stand at x 0 and 3, z 5. Each camSocket is 1 up and 2 back, pitched 20
            // degrees, and holds the part's Panel, while HighLight starts inactive.
            for (int i = 0; i < 2; i++)
            {
                Transform part = Make("Part" + i, parts, typeof(BoxCollider), typeof(VehComponent)).transform;
                part.position = new Vector3(3 * i, 0, 5);
                Transform socket = Make("camSocket", part).transform;
                socket.localPosition = new Vector3(0, 1, -2);
                socket.localRotation = Quaternion.Euler(20, 0, 0);
                Add<CanvasGroup>("Panel", socket);
                Make("HighLight", part).SetActive(false);
            }
        }
    }

    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>Points the controller so that the cursor looks along the given yaw, level.</summary>
    static void Aim(float yaw)
    {
        GvrController.Orientation = Quaternion.Euler(-15, yaw, 0);
        Host.Play(0.1f);
    }

    static void Click(float wait)
    {
        // Pressed for exactly one frame so the scripts see a single click, then released before
        // the wait.
        GvrController.ClickButton = true;
        Host.Frame();
        GvrController.ClickButton = false;
        Host.Play(wait);
    }

    static void App(float wait)
    {
        GvrController.AppButton = true;
        Host.Frame();
        GvrController.AppButton = false;
        Host.Play(wait);
    }

    [Fact]
    public void HomeButtonSwitchesModeAndAppButtonReturnsThenLeaves()
    {
        using (StandInServers servers = StandInServers.Start())
        {
            Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + servers.Port);
            LoadShowroom();
            Host.Play(0.05f);
            // At 0.05 s nothing is preloaded and the cursor has length 0. By 1.05 s preloading is
            // done, the cursor reaches 10, home mode is on and the Experience input is hidden.
            Assert.False(main.Preloaded);
            Assert.Equal(0, cursor.length);
            Host.Play(1);
            Assert.True(main.Preloaded);
            Assert.Equal(10, cursor.length);
            Assert.Equal(Mode.EDUHome, main.mode);
            Assert.True(main.GetComponent<EDUHomeManager>().enabled);
            Assert.False(GVRInput_Experience.Instance.gameObject.activeSelf);

            Aim(0);
            Click(0);
            // Assigned just after the click that picks History_Slide. The asserts below show that
            // the click's choice wins and Table is never loaded.
            main.mode = Mode.Table;
            Assert.True(Host.PlayUntil(() => GameObject.Find("MovieScreen") != null));
            // The fade is fully black when the exhibit appears and clear one second later.
            Assert.Equal(1, FadeManager.instance.fade.color.a);
            Host.Play(1);
            Assert.Equal(0, FadeManager.instance.fade.color.a);
            Assert.Equal(Mode.History_Slide, main.mode);
            Assert.True(main.GetComponent<HistoryManager>().enabled);
            Assert.False(main.GetComponent<EDUHomeManager>().enabled || main.GetComponent<TableManager>().enabled);
            Assert.False(GameObject.Find("Table"));
            Assert.Equal("History_Slide", RenderSettings.skybox.name);
            Transform cam = GameObject.Find("Cam_UI_Parent").transform;
            Assert.Equal(Vector3.one * 13, cam.position);
            Assert.Equal(13, cam.eulerAngles.y, 3);
            // In an exhibit the Back button shows instead of Menu, and the mode change is posted
            // as ShowRoom_Slide.
            Assert.True(GameObject.Find("Back") && !GameObject.Find("Menu"));
            Assert.True(Host.PlayUntil(() => servers.FormsSnapshot().Exists(f => f.Value["DataName"] == "ShowRoom_Slide")));

            // The first App press returns home, bringing back the home buttons and Menu. A second
            // press opens the option HUD and, 2 s on, the title scene.
            App(1);
            Assert.Equal(Mode.EDUHome, main.mode);
            Assert.True(GameObject.Find("Table") && GameObject.Find("Menu"));
            Assert.False(main.GetComponent<HistoryManager>().enabled);
            App(0.1f);
            Assert.True(GameObject.Find("OptionHUD_Front"));
            Host.Play(2);
            Assert.Equal("Map02_TitleScreen_NASA", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Errors);
        }
    }

    /// <summary>Clicks the touchpad at x and checks the slide shown once its transition is over.</summary>
    void Page(float x, string title, string instruction, string year, float u)
    {
        // Touch and Release each play 0.1 s, and the extra second lets the slide transition
        // finish.
        Touch(x, 0.5f, true);
        Release();
        Host.Play(1);
        Assert.Equal(title, Find<Text>("Text_Title").text);
        Assert.Equal(instruction, Find<Text>("Text_Instruction").text);
        Assert.Equal(year, Find<Text>("yearText").text);
        // Every MeshRenderer under MovieScreen shows the same cell. For the three slides here,
        // slide i has u equal to 0.25 times i, and v is 0.875.
        foreach (MeshRenderer r in GameObject.Find("MovieScreen").GetComponentsInChildren<MeshRenderer>())
            Assert.Equal(new Vector2(u, 0.875f), r.material.GetTextureOffset("_Tex_Movie"));
    }

    [Fact]
    public void TouchpadHalvesPageThroughSlides()
    {
        LoadShowroom();
        Host.Play(1);
        main.mode = Mode.History_Slide;
        Host.Play(1);
        Assert.Equal("Sputnik", Find<Text>("Text_Title").text);
        // x 0.8 pages forward and 0.2 pages back. Paging back from Sputnik stays on Sputnik, so
        // paging does not wrap.
        Page(0.8f, "Apollo\n11", "Moon", "1969", 0.25f);
        Page(0.8f, "Shuttle", "Orbiter", "1981", 0.5f);
        Page(0.2f, "Apollo\n11", "Moon", "1969", 0.25f);
        Page(0.2f, "Sputnik", "First", "1957", 0);
        Page(0.2f, "Sputnik", "First", "1957", 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HoldingPagesOnAfterAPauseThenFasterAndSwapsTheTextureEvery32Slides()
    {
        LoadShowroom();
        Host.Play(1);
        HistoryManager h = main.GetComponent<HistoryManager>();
        // Titles and instructions share one array, and the 40 slides use two textures.
        h.titles = h.instructions = new string[40];
        for (int i = 0; i < 40; i++) h.titles[i] = "T" + (i + 1);
        h.years = new int[40];
        h.texMovies = new[] { new Texture(), new Texture() };
        main.mode = Mode.History_Slide;
        Host.Play(1);
        Text title = Find<Text>("Text_Title");
        // Touch leaves the button held. T2 shows at once, then one page per 0.7 s for two pages,
        // three pages in the next second and 26 in the following 3.85 s.
        Touch(0.8f, 0.5f, true);
        Assert.Equal("T2", title.text);
        Host.Play(0.7f);
        Assert.Equal("T3", title.text);
        Host.Play(0.7f);
        Assert.Equal("T4", title.text);
        Host.Play(1);
        Assert.Equal("T7", title.text);
        Host.Play(3.85f);
        Assert.Equal("T33", title.text);
        // T33 is slide index 32, and 32 / 32 = 1 picks the second texture.
        Assert.Same(h.texMovies[1], GameObject.Find("Left").GetComponent<MeshRenderer>().material.GetTexture("_Tex_Movie"));
    }

    [Fact]
    public void AimedPartZoomsInAndBack()
    {
        LoadShowroom();
        Host.Play(1);
        main.mode = Mode.Introduce_MTV;
        Host.Play(1);
        Transform cam = GameObject.Find("Camera").transform, part = GameObject.Find("Part0").transform;
        Vector3 home = cam.position;
        CanvasGroup title = Find<CanvasGroup>("Title"), panel = part.GetComponentInChildren<CanvasGroup>();

        // Yaw 90 aims at no part, so the click changes nothing.
        Aim(90);
        Click(1.5f);
        Assert.Equal(home, cam.position);
        Assert.Equal(1, title.alpha);

        // Yaw 0 aims at Part0 at x 0. Its HighLight turns on and the Aim sound plays, while Part1
        // stays unlit.
        Aim(0);
        Assert.True(part.FindChild("HighLight").gameObject.activeSelf);
        Assert.Equal("Aim", UIAudioManager.instance.GetComponent<AudioSource>().Played[^1].name);
        Assert.False(GameObject.Find("Part1").transform.FindChild("HighLight").gameObject.activeSelf);
        // The click moves the camera onto the part's camSocket, swaps the title for the part's
        // panel and stops the cursor. The next click reverses all of it and leaves the part's
        // collider enabled.
        Click(1.2f);
        Assert.Equal(part.FindChild("camSocket").position, cam.position);
        Assert.Equal(1, panel.alpha);
        Assert.Equal(0, title.alpha);
        Assert.False(cursor.working);

        Click(1.5f);
        Assert.Equal(home, cam.position);
        Assert.Equal(0, panel.alpha);
        Assert.Equal(1, title.alpha);
        Assert.True(cursor.working && part.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.Errors);
    }
}
