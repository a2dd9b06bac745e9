/*
 * Gives every test a fresh engine and the builders its scenes need. The constructor and Dispose
 * both reset Host, and the assembly attribute runs tests one at a time, since Host, GvrController,
 * PlayerPrefs and environment variables are process-wide state that all tests share. The builders
 * create GameObjects by name under given parents, so scripts that look objects up by name find
 * them. Load turns a build callback into a scene and plays the frame that runs it. Touch and
 * Release set the controller statics and then play 0.1 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a fresh engine per test, and builders for the objects
/// that the scripts look up.</summary>
public class EngineTest : IDisposable
{
    public EngineTest()
    {
        Host.Reset();
        Host.PrintLogs = false;
        // Tests that talk to a server overwrite WWW_HOST with their own port. The rest get this
        // fixed local address, since the variable would otherwise keep the previous test's value.
        Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:9");
    }

    public void Dispose() { Host.Reset(); }

    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // A null parent leaves the object at the scene root. Passing false keeps the object's
        // local position, rotation and scale as set, rather than its world ones.
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>Registers the scene, loads it and plays the frame that builds it.</summary>
    public static void Load(string name, Action build)
    {
        Host.RegisterScene(name, build);
        SceneManager.LoadScene(name);
        Host.Frame();
    }

    public static Button Button(string name, Transform parent, string layer = "UI")
    {
        GameObject go = Make(name, parent, typeof(BoxCollider), typeof(Button), typeof(Animator));
        go.layer = LayerMask.NameToLayer(layer);
        return go.GetComponent<Button>();
    }

    public static PlayMakerFSM Fsm(GameObject go, string[] floats, params string[] bools)
    {
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        foreach (string f in floats) fsm.FsmVariables.Floats[f] = new FsmFloat();
        foreach (string b in bools) fsm.FsmVariables.Bools[b] = new FsmBool();
        return fsm;
    }

    /// <summary>The UIInit of a Game scene with its pause menu, HUDs, pointer and UIEvent.</summary>
    public static UIInit GameUI(params string[] optionButtons)
    {
        UIInit init = Add<UIInit>("UIRoot");
        init.uiType = UIType.Game;
        Transform option = Make("Option", Make("UIButtons", init.transform).transform).transform;
        foreach (string b in optionButtons) Button(b, option, "GameUI");
        Add<Image>("OptionHUD_Front", Make("OptionHUD_Front_Handle", init.transform).transform);
        Make("OptionHUD_Back_Handle", init.transform);
        GameObject hand = Make("HandControl", Make("HandControlHandle", init.transform).transform, typeof(LineRenderer), typeof(GVRHandCtrl));
        hand.GetComponent<GVRHandCtrl>().hitPoint = Make("HitPoint", hand.transform);
        Add<Camera>("Cam_GameUI", Make("Cam_GameUI_Handle", init.transform).transform);
        Make("-");
        Add<UIBase>("UIEvent");
        return init;
    }

    public static float Float(PlayMakerFSM fsm, string name) { return fsm.FsmVariables.FindFsmFloat(name).Value; }
    public static bool Bool(PlayMakerFSM fsm, string name) { return fsm.FsmVariables.FindFsmBool(name).Value; }

    public static void Touch(float x, float y, bool click = false)
    {
        // The values stay set after the call, so touching goes on through later plays until
        // Release clears it.
        GvrController.IsTouching = true;
        GvrController.TouchPos = new Vector2(x, y);
        GvrController.ClickButton = click;
        Host.Play(0.1f);
    }

    public static void Release()
    {
        GvrController.IsTouching = GvrController.ClickButton = false;
        Host.Play(0.1f);
    }
}
