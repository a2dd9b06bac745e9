/*
 * Tests of the title-side screens. Each builds its scene from named objects inside a Load
 * callback, advances game time with Host.Play, and asserts on texts, alphas, played clips,
 * PlayerPrefs and the active scene's name. Scenes that a script moves on to are registered with
 * empty builders, so the load has a target and Scene() can report the switch. The controller test
 * points WWW_HOST at a StandInServers instance to watch its posts. The phone test talks to its
 * scene over UDP port 5601 instead.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : EngineTest
{
    static string Scene() { return SceneManager.GetActiveScene().name; }

    static string[] Sounds(Component c) { return c.GetComponent<AudioSource>().Played.Select(a => a.name).ToArray(); }

    [Fact]
    public void AlignedControllerClickGoesToTitleLoading()
    {
        using StandInServers servers = StandInServers.Start();
        // Replaces the address set by the base constructor, so the ServerManager built below posts
        // to this server.
        Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + servers.Port);
        Text text = null;
        Transform handle = null, reference = null;
        ParticleSystem particle = null;
        SpriteRenderer screen = null;
        UIAudioManager audio = null;
        Load("Map01_ControllerConfirm", () =>
        {
            text = Make("confirmText", null, typeof(Text), typeof(Animation)).GetComponent<Text>();
            handle = Make("Mode_Handle", null, typeof(Animation)).transform;
            Make("Model", handle);
            Make("Pointer", handle).SetActive(false);
            reference = Make("Mode_Reference").transform;
            // The reference model is pitched -30 degrees. Setting the controller to the same
            // orientation below is what moves the prompt from aligning to pressing.
            reference.rotation = Quaternion.Euler(-30, 0, 0);
            Make("Model", reference);
            particle = Add<ParticleSystem>("particle");
            screen = Add<SpriteRenderer>("translation");
            audio = Add<UIAudioManager>("UIAudioManager");
            GameObject server = Make("Server", null, typeof(ServerManager));
            Add<CreatData>("CreatData").gameOBJ_Server = server;
            Add<GVRControllerConfirm>("ControllerConfirm");
        });
        Host.RegisterScene("Map_LoadingScreen_01_TitleScreen", () => { });

        Host.Play(2);
        Assert.StartsWith("Align your controller", text.text);
        GvrController.Orientation = Quaternion.Euler(-30, 0, 0);
        Host.Play(0.1f);
        Assert.StartsWith("Press the Touchpad", text.text);
        Assert.True(particle.isPlaying);
        Assert.Equal(new[] { "Aim" }, Sounds(audio));
        Assert.True(handle.GetChild(1).gameObject.activeSelf);

        GvrController.ClickButton = true;
        Host.Play(0.5f);
        Assert.Equal(new[] { "Aim", "Click" }, Sounds(audio));
        Assert.Equal(40, particle.particleCount);
        Assert.InRange(text.color.a, 0.4f, 0.6f);
        // PlayUntil plays frames until some form the server received has DataName
        // HandleCorrection_Out. Asserting its result fails the test if that post never arrives.
        Assert.True(Host.PlayUntil(() => servers.FormsSnapshot().Any(f => f.Value["DataName"] == "HandleCorrection_Out")));
        Assert.Equal(1, screen.color.a);
        Assert.Equal("Map_LoadingScreen_01_TitleScreen", Scene());
    }

    [Fact]
    public void IntroSkipNeedsTwoSecondsOfClick()
    {
        SkipListener skip = null;
        Image black = null, progress = null;
        CanvasGroup hint = null;
        Action build = () =>
        {
            skip = Add<SkipListener>("SkipListener");
            Transform canvas = Make("Canvas", Make("Cam", Make("CamParent", skip.transform).transform).transform).transform;
            black = Add<Image>("Translation", canvas);
            hint = Add<CanvasGroup>("SkipText", canvas);
            hint.alpha = 0;
            progress = Add<Image>("Progress", hint.transform);
        };
        Load("Map01_Intro", build);
        Host.RegisterScene("Map02_TitleScreen_NASA", () => { });

        // After 0.4 s of hold, the ranges bracket a volume of 0.8 and a black alpha of 0.2, that
        // is 0.4 of a two-second hold applied linearly.
        GvrController.ClickButton = true;
        Host.Play(0.4f);
        Assert.True(hint.gameObject.activeSelf);
        Assert.InRange(AudioListener.volume, 0.7f, 0.9f);
        Assert.InRange(black.color.a, 0.1f, 0.3f);
        // Releasing undoes the hold: after 0.5 s the volume is full, the progress fill is empty
        // and the black is almost gone.
        GvrController.ClickButton = false;
        Host.Play(0.5f);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, progress.fillAmount);
        Assert.True(black.color.a < 0.05f);
        // The hint shown by the first press reaches full alpha 1.1 s later and is inactive again
        // after a further 1.5 s.
        Host.Play(1.1f);
        Assert.True(hint.alpha >= 1);
        Host.Play(1.5f);
        Assert.False(hint.gameObject.activeSelf);

        // After StopInput a press shows no hint and leaves the volume at 1. 4.6 s later skip
        // compares equal to null, which is how Unity reports a destroyed component.
        skip.StopInput();
        GvrController.ClickButton = true;
        Host.Play(0.5f);
        Assert.False(hint.gameObject.activeSelf);
        Assert.Equal(1, AudioListener.volume);
        Host.Play(4.6f);
        Assert.True(skip == null);

        // With FirstTime set, the hold runs to its end: at 1.9 s the screen is nearly black and
        // silent, and by 2.1 s the key is deleted, audio is paused and the NASA title scene is
        // active.
        PlayerPrefs.SetInt("FirstTime", 1);
        GvrController.ClickButton = false;
        Load("Map01_Intro", build);
        GvrController.ClickButton = true;
        Host.Play(1.9f);
        Assert.True(black.color.a > 0.9f && AudioListener.volume < 0.1f);
        Host.Play(0.2f);
        Assert.False(PlayerPrefs.HasKey("FirstTime"));
        Assert.True(AudioListener.pause);
        Assert.Equal("Map02_TitleScreen_NASA", Scene());
    }

    [Fact]
    public void TitleAnimationsPlayThenLoadTheMenu()
    {
        HelloText hello = null;
        GameObject[] items = null, menu = null;
        Image fade = null;
        Load("Map01_Title", () =>
        {
            hello = Add<HelloText>("HelloText");
            hello.hMText = Add<Text>("Text");
            hello.menuAnim = Add<Animation>("Menu");
            items = new[] { Make("A"), Make("B"), Make("C") };
            Add<UIAnimation>("UIAnimation").uis.AddRange(items);
            FadeIn fadeIn = Add<FadeIn>("FadeIn");
            fade = fadeIn.fadeInImage = Add<Image>("Black");
            fade.color = Color.black;
            fadeIn.time = 5;
            fadeIn.sceneNum = 1;
        });
        Host.RegisterScene("Map02_Menu", () =>
        {
            menu = new[] { Make("Start"), Make("Credits") };
            Add<MenuSetActiveByTime>("MenuSetActiveByTime").lists.AddRange(menu);
        });
        Host.RegisterScene("Map03_Experience", () => { });

        // At 1.55 s HELLO has been typed, the fade is about half way, and only the first of the
        // three items is on and scaled to 1.05.
        Host.Play(1.55f);
        Assert.Equal("HELLO", hello.hMText.text);
        Assert.InRange(fade.color.a, 0.45f, 0.55f);
        Assert.Equal(new[] { true, false, false }, items.Select(i => i.activeSelf));
        Assert.Equal(1.05f, items[0].transform.localScale.x, 4);
        // The menu animations play in order: Panel by 2.05 s, then Button by 3.3 s, when the text
        // reads HELLO MARS and the fade is gone.
        Host.Play(0.5f);
        Assert.Equal(new[] { "Panel" }, hello.menuAnim.Played);
        Host.Play(1.25f);
        Assert.Equal("HELLO MARS", hello.hMText.text);
        Assert.Equal(new[] { "Panel", "Button" }, hello.menuAnim.Played);
        Assert.Equal(0, fade.color.a);
        // By 5.8 s the highlight has moved to the second item and the first is back at scale 1.
        // The fade is about half again at 6.55 s, and the menu scene is active by 8.15 s.
        Host.Play(2.5f);
        Assert.Equal(new[] { false, true, false }, items.Select(i => i.activeSelf));
        Assert.Equal(1, items[0].transform.localScale.x);
        Assert.Equal(1.05f, items[1].transform.localScale.x, 4);
        Host.Play(0.75f);
        Assert.InRange(fade.color.a, 0.45f, 0.55f);
        Host.Play(1.6f);
        Assert.Equal("Map02_Menu", Scene());

        // Times here count from the menu load: both items are hidden at 59.8 s, both are shown by
        // 60.1 s, and the experience scene is active by 120.3 s.
        Host.Play(59.8f, 0.1f);
        Assert.False(menu[0].activeSelf || menu[1].activeSelf);
        Host.Play(0.3f, 0.1f);
        Assert.True(menu[0].activeSelf && menu[1].activeSelf);
        Host.Play(60.2f, 0.1f);
        Assert.Equal("Map03_Experience", Scene());
    }

    [Fact]
    public void VoiceoverFollowsTheSetting()
    {
        // One pass per setting, each reloading the scene. Setting 0 leaves the manager without an
        // AudioSource, 1 plays the scene's CN clip and 2 plays its EN clip.
        foreach (int setting in new[] { 0, 1, 2 })
        {
            PlayerPrefs.SetInt("Voiceover", setting);
            VoiceoverManager voice = null;
            Load("Map02_TitleScreen_NASA", () => voice = Add<VoiceoverManager>("VoiceoverManager"));
            Host.Play(0.1f);
            if (setting == 0) Assert.Null(voice.GetComponent<AudioSource>());
            else Assert.Equal(new[] { "Map02_TitleScreen_NASA_" + (setting == 1 ? "CN" : "EN") }, Sounds(voice));
        }
    }

    [Fact]
    public void VolumeChangeShowsTheSliderAWhile()
    {
        Host.MusicVolume = 0.5f;
        GameObject cam = null;
        CanvasGroup group = null;
        Slider slider = null;
        Load("Map02_TitleScreen_NASA", () =>
        {
            cam = Make("Cam_VolumeUI", Add<VolumeUI>("VolumeUI").transform);
            group = Add<CanvasGroup>("Canvas_VolumeUI", cam.transform);
            slider = Add<Slider>("Slider_VolumeUI", group.transform);
        });
        Host.Play(0.5f);
        Assert.False(cam.activeSelf);
        Host.MusicVolume = 0.8f;
        Host.Play(0.3f);
        Assert.Equal(0.8f, slider.value);
        Assert.True(cam.activeSelf);
        Assert.Equal(1, group.alpha);
        Host.Play(1.2f);
        Assert.InRange(group.alpha, 0.5f, 0.99f);
        Host.Play(1);
        Assert.False(cam.activeSelf);
    }

    [Fact]
    public void PhoneControllerReadsDatagrams()
    {
        Get_DayDream phone = null;
        Load("Map_Phone", () => (phone = Add<Get_DayDream>("Get_DayDream")).GyroMesh = Make("Gyro").transform);
        using UdpClient udp = new UdpClient();
        // Passing s.Length as the byte count is right only because every message here is ASCII,
        // where UTF-8 uses one byte per character.
        Action<string> send = s => udp.Send(Encoding.UTF8.GetBytes(s), s.Length, "127.0.0.1", 5601);
        // A datagram sent before the listener binds the port is lost, so the message is resent
        // every frame until TouchTarget shows it was read.
        Assert.True(Host.PlayUntil(() => { send("0.5|0.1|0.2|0.3|Pad|Click|0.25|0.75"); return phone.TouchTarget == "Pad"; }));
        Host.Frame();
        // The fields are w|x|y|z|target|button|u|v. Sending 0.5|0.1|0.2|0.3 gives x 0.1, y 0.2, z
        // 0.3 and w 0.5 in both Gyro and GyroRot.
        Assert.Equal(new Vector4(0.1f, 0.2f, 0.3f, 0.5f), phone.Gyro);
        Assert.Equal(new Quaternion(0.1f, 0.2f, 0.3f, 0.5f), phone.GyroRot);
        Assert.Equal("Click", phone.TouchButton);
        Assert.Equal(new Vector2(0.25f, 0.75f), phone.TouchPos);

        // The malformed datagram comes first. The valid one after it must still be read, so bad
        // input does not stop the reader.
        send("oops");
        send("1|0|0|0|Menu|None|0.5|0.5");
        Assert.True(Host.PlayUntil(() => phone.TouchTarget == "Menu"));
        Assert.Equal(new Vector2(0.5f, 0.5f), phone.TouchPos);

        // Reloading the scene frees the port for the new one.
        Load("Map_Phone", () => (phone = Add<Get_DayDream>("Get_DayDream")).GyroMesh = Make("Gyro").transform);
        Assert.True(Host.PlayUntil(() => { send("1|0|0|0|Again|None|0.5|0.5"); return phone.TouchTarget == "Again"; }));
    }

    [Fact]
    public void GUIMaskSetsItsMaterialOnEveryGraphic()
    {
        GameObject mask = null;
        Graphic[] graphics = null;
        Load("Map02_TitleScreen_NASA", () =>
        {
            mask = Make("Mask");
            RectTransform rect = mask.AddComponent<RectTransform>();
            // With the default centred pivot, a 200 by 100 rect at y 10 spans y -40 to 60, which
            // are the _Bottom and _Top values checked below.
            rect.sizeDelta = new Vector2(200, 100);
            rect.position = new Vector3(0, 10, 0);
            Transform hidden = Make("Hidden", rect).transform;
            hidden.gameObject.SetActive(false);
            // Two of the graphics sit under an inactive child, so the material must reach inactive
            // objects as well.
            graphics = new Graphic[] { Add<Image>("Image", rect), Add<Text>("Text", rect), Add<Image>("Image", hidden), Add<Text>("Text", hidden) };
            mask.AddComponent<GUIMask>();
        });
        Material mat = Resources.Load<Material>("GUIMask");
        Assert.All(graphics, g => Assert.Same(mat, g.material));
        Assert.Equal(60, mat.GetFloat("_Top"));
        Assert.Equal(-40, mat.GetFloat("_Bottom"));
        Host.Frame();
        Assert.Null(mask.GetComponent<GUIMask>());
    }
}
