// Example host of the title menu scene Map02_TitleScreen_NASA, doing the engine's part: it builds
// the scene, loads it and plays frames at 60 a second, fed by the controller's actions on standard
// input, one a line: `click [NAME]` (aim at that object, or where it points, press the touchpad and
// release it), `app` (the app button), `wait SECONDS`, `quit`. After each it prints what the scripts
// logged, every active Text, the buttons whose colliders are on, and the pointer, UI sounds, cameras
// and quality. It ends on quit, at the end of its input or when the app quits. Telemetry: WWW_HOST.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using Object = UnityEngine.Object;

public static class Example
{
    public const string Title = "Map02_TitleScreen_NASA";
    static int logs, sounds;

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_HOST")))
        {
            Console.Error.WriteLine("WWW_HOST unset: telemetry goes to 127.0.0.1:9, where nothing answers.");
            Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:9");
        }
        Host.PrintLogs = false;
        LoadTitle();
        Report();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            float seconds = 1;
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            if (w[0] == "click")
            {
                if (!Click(w.Length > 1 ? w[1] : null)) Console.WriteLine("  no active object " + w[1]);
            }
            else if (w[0] == "app") Press(true);
            else if (w[0] != "wait" || w.Length < 2 || !float.TryParse(w[1], out seconds))
            {
                Console.WriteLine("  actions: click [NAME], app, wait SECONDS, quit");
                continue;
            }
            Host.Play(seconds);
            // The web requests answer, as they would while the engine plays in real time.
            WWW.WaitForAnswers(5);
            Host.Frame();
            Report();
        }
        if (Host.QuitRequested) Console.WriteLine("The app quit.");
    }

    /// <summary>Registers the scene and the Tutorial prefab, loads the scene and plays its first frame.</summary>
    public static void LoadTitle()
    {
        Host.RegisterScene(Title, BuildTitle);
        Host.RegisterPrefab("Tutorial/Tutorial", BuildTutorial);
        SceneManager.LoadScene(Title);
        Host.Frame();
    }

    public static void BuildTitle()
    {
        new GameObject("UIAudioManager", typeof(UIAudioManager));
        GameObject server = new GameObject("ServerManager", typeof(ServerManager), typeof(CreatData));
        server.GetComponent<CreatData>().gameOBJ_Server = server;
        new GameObject("UIRoot", typeof(UIInit)).GetComponent<UIInit>().uiType = UIType.Menu;
        Make("Cam_MenuUI", Make("Cam_Head", null, typeof(Camera)).transform, typeof(Camera));
        GVRHandCtrl hand = Make("HandControl", Make("HandControlHandle", null, typeof(GVRHandedness)).transform, typeof(LineRenderer), typeof(GVRHandCtrl)).GetComponent<GVRHandCtrl>();
        (hand.hitPoint = Make("HitPoint", null)).SetActive(false);
        hand.lineLength = 2;
        new GameObject("GVRInputManager", typeof(GVRInputManager));
        new GameObject("QualityManager", typeof(QualityManager));
        Transform tips = Make("Canvas_Tips", Make("TipsManager", null, typeof(TipsManager)).transform, typeof(Canvas)).transform;
        Make("Text", Make("Tips", tips, typeof(CanvasGroup)).transform, typeof(Text));
        Image cut = Make("CamCut", Make("Canvas_CamCuts", null, typeof(Canvas)).transform, typeof(Image)).GetComponent<Image>();
        cut.color = Color.clear;
        cut.enabled = false;

        UIBase ui = new GameObject("UIEvent", typeof(UIBase)).GetComponent<UIBase>();
        ui.buttons = Make("Buttons", null);
        ui.buttons.transform.position = new Vector3(0, 0, 3);
        Transform menu = Make("Menu", ui.buttons.transform).transform;
        string[] names = { "StartExp", "StartGame", "ShowRoom", "CreditList", "Setting", "Tutorial", "CloseGame" };
        for (int i = 0; i < names.Length; i++) Button(names[i], menu, 0.6f - 0.2f * i, ui, names[i]);
        GameObject setting = Make("Setting", ui.buttons.transform);
        Make("Text", Button("Button_Voiceover", setting.transform, 0.2f, ui, "ChangeVoiceover"), typeof(Text));
        Make("Text", Button("Button_Quality", setting.transform, 0, ui, "ChangeQuality"), typeof(Text));
        Button("MainMenu", setting.transform, -0.3f, ui, "MainMenu");
        setting.SetActive(false);
        new GameObject("VoiceoverManager", typeof(VoiceoverManager));
    }

    static GameObject BuildTutorial()
    {
        GameObject tutorial = new GameObject("Tutorial", typeof(TutorialManager));
        Make("Text", Make("Board", tutorial.transform).transform, typeof(Text)).GetComponent<Text>().text =
            "Aim with the controller, click the touchpad to choose. Click or press the app button to close this.";
        return tutorial;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A button on the UI layer; its onClick calls that UIBase method.</summary>
    static Transform Button(string name, Transform parent, float y, UIBase ui, string method)
    {
        GameObject go = Make(name, parent, typeof(BoxCollider), typeof(Button), typeof(Animator));
        go.transform.localPosition = new Vector3(0, y, 0);
        go.layer = LayerMask.NameToLayer("UI");
        go.GetComponent<BoxCollider>().size = new Vector3(1, 0.15f, 0.02f);
        go.GetComponent<Button>().onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), ui, method));
        return go.transform;
    }

    /// <summary>Sweeps the pointer off, then at the named active object's collider (or position).</summary>
    public static bool Aim(string name)
    {
        GameObject target = GameObject.Find(name), hand = GameObject.Find("HandControl");
        if (!target || !hand) return false;
        GvrController.Orientation = Quaternion.Euler(0, 180, 0);
        Host.Frame();
        BoxCollider box = target.GetComponent<BoxCollider>();
        Vector3 d = hand.transform.parent.InverseTransformPoint(box ? target.transform.TransformPoint(box.center) : target.transform.position)
            - hand.transform.localPosition;
        // GVRHandCtrl adds 15 degrees of pitch.
        GvrController.Orientation = Quaternion.Euler(-Mathf.Atan2(d.y, new Vector3(d.x, 0, d.z).magnitude) * Mathf.Rad2Deg - 15, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        return true;
    }

    /// <summary>Aims at the named object (null: where it points), then presses the touchpad.</summary>
    public static bool Click(string name)
    {
        if (name != null && !Aim(name)) return false;
        Host.Play(0.1f);
        Press(false);
        return true;
    }

    /// <summary>The app button or the touchpad down for a frame, then up for a frame.</summary>
    public static void Press(bool app)
    {
        GvrController.AppButton = app;
        GvrController.ClickButton = !app;
        Host.Frame();
        GvrController.AppButton = GvrController.ClickButton = false;
        Host.Frame();
    }

    static void Report()
    {
        foreach (string log in Host.Logs.Skip(logs)) Console.WriteLine("  log: " + log);
        logs = Host.Logs.Count;
        Console.WriteLine("  texts: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.transform.parent.name + ": " + t.text)));
        Console.WriteLine("  buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Where(b => b.GetComponent<Collider>().enabled).Select(b => b.name)));
        GVRHandCtrl hand = GVRHandCtrl.Instance;
        List<AudioClip> played = UIAudioManager.instance.GetComponent<AudioSource>().Played;
        Console.WriteLine("  pointer: {0}{1}, line {2} {3} | sounds: {4} | cameras {5}, antiAliasing {6}, viewport {7}",
            hand.uichoosed.name ?? "nothing", hand.hitPoint.activeSelf ? " (dot)" : "", hand.lineLength, GVRHandCtrl.mode,
            string.Join(" ", played.Skip(sounds).Select(c => c.name)), Object.FindObjectsOfType<Camera>().All(c => c.enabled) ? "on" : "off",
            QualitySettings.antiAliasing, VRSettings.renderViewportScale);
        sounds = played.Count;
    }
}
