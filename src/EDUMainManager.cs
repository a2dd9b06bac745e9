/*
 * Drives the education hub. Switching mode loads the matching exhibit scene additively into the
 * persistent "Map06_EDU" scene, copies that scene's skybox and ambient colour, merges it in,
 * aligns the UI camera and enables only the sub-manager registered for that mode. Each transition
 * runs as a coroutine wrapped in a fade. The loading flag blocks new transitions and the App
 * button until the fade-in finishes. Awake builds the lookup tables before the first mode request,
 * because the transition uses the option buttons before its first yield and the manager table
 * after it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class EDUMainManager : MonoBehaviour
{
    public static EDUMainManager instance;
    /// <summary>
    /// The order matters: Str2Mode and Preload walk the values by integer up to Introduce_MSL, and
    /// each name is also the scene name that gets loaded.
    /// </summary>
    public enum EDUMode
    {
        None,
        EDUHome,
        History_Slide,
        Table,
        Introduce_MTV,
        Introduce_MAV,
        Introduce_MSL,
    }
    [SerializeField]
    EDUMode _mode;
    /// <summary>
    /// Assigning a different value only starts the transition. The backing field changes at the end
    /// of SetMode, so the getter still reports the old mode while loading, and a request made
    /// during loading is dropped.
    /// </summary>
    public EDUMode mode
    {
        get { return _mode; }
        set
        {
            if (_mode != value)
            {
                StartCoroutine(SetMode(value));
            }
        }
    }

    public bool loading;

    Transform option;

    public bool Preloaded;

    public Dictionary<string, EDUMode> Str2Mode = new Dictionary<string, EDUMode>();

    public float levelsFadeTime = 0.25f;

    void InitDic_Str2Mode()
    {
        for (int i = 0; i <= (int)EDUMode.Introduce_MSL; i++)
        {
            Str2Mode.Add(((EDUMode)i).ToString(), (EDUMode)i);
        }
    }

    IEnumerator SetMode(EDUMode value)
    { 
        if (loading)
            yield break;
        bool back = value == EDUMode.EDUHome;
        // Going home shows the Menu button; any other mode shows Back instead.
        option.FindChild("Menu").gameObject.SetActive(back);
        option.FindChild("Back").gameObject.SetActive(!back);
        loading = true;
        // Fades out only when the screen is not already fully covered, which skips the wait
        // otherwise.
        if (FadeManager.instance.fade.color.a != 1)
        {
            FadeManager.FadeOut(levelsFadeTime);
            yield return new WaitForSeconds(levelsFadeTime);
        }

        string levelName = value.ToString();
        // This lookup runs before the new scene loads, so it finds the "Addition" object already
        // present, which is destroyed once the replacement has loaded.
        GameObject waitForDes = GameObject.Find("Addition");
        yield return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        Destroy(waitForDes);

        #region //Attention! Merge will cover the active scene of other scenes,
        //                    but not active scene's skybox and ambient environment restrictions

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(levelName));
        // While the loaded scene is active, RenderSettings reflect its lighting. These values are
        // carried back onto Map06_EDU because merging keeps the target scene's settings.
        Material targetSkybox = RenderSettings.skybox;
        Color targetColor = RenderSettings.ambientSkyColor;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Map06_EDU"));
        RenderSettings.skybox = targetSkybox;
        RenderSettings.ambientSkyColor = targetColor;
        #endregion

        SceneManager.MergeScenes
        (
            SceneManager.GetSceneByName(levelName),
            SceneManager.GetActiveScene()
        );
        // Waits one frame after merging before searching for the loaded scene's "Camera".
        yield return 0;
        Transform targetCam = GameObject.Find("Camera").transform;

        Transform sourceCam = GameObject.Find("Cam_UI_Parent").transform;
        sourceCam.position = targetCam.position;
        sourceCam.rotation = targetCam.rotation;
        sourceCam.localScale = targetCam.localScale;


        // All Introduce_* modes share one manager, e.g. Introduce_MAV looks up the "Introduce"
        // entry.
        if (levelName.Contains("Introduce"))
        {
            levelName = "Introduce";
        }


        // Every sub-manager is disabled first so that at most one stays enabled; a mode without an
        // entry leaves none enabled.
        foreach (var manager in managerDic.Values)
        {
            manager.enabled = false;
        }
        MonoBehaviour temp;
        managerDic.TryGetValue(levelName, out temp);
        if (temp)
        {
            temp.enabled = true;
        }
        _mode = value;


        // Only History_Slide, Introduce_MTV and Introduce_MAV are reported to the server.
        if (ServerManager.Instance)
        {
            if (value == EDUMode.History_Slide)
            {
                ServerManager.Instance.Server_UpdateData(DataType.ShowRoom_Slide, "1");
            }
            else if (value == EDUMode.Introduce_MTV)
            {
                ServerManager.Instance.Server_UpdateData(DataType.ShowRoom_MTV, "1");
            }
            else if (value == EDUMode.Introduce_MAV)
            {
                ServerManager.Instance.Server_UpdateData(DataType.ShowRoom_MAV, "1");
            }
        }

        FadeManager.FadeIn(levelsFadeTime);
        yield return new WaitForSeconds(levelsFadeTime);
        loading = false;

    }


    Dictionary<string, MonoBehaviour> managerDic = new Dictionary<string, MonoBehaviour>();

    void InitDic_managerDic()
    {
        managerDic.Add("Introduce", GetComponent<IntroduceManager>());
        managerDic.Add("History_Slide", GetComponent<HistoryManager>());
        managerDic.Add("Table", GetComponent<TableManager>());
        managerDic.Add("EDUHome", GetComponent<EDUHomeManager>());
    }

    void Awake()
    {
        
        // Found before the first mode request, because SetMode uses it synchronously before its
        // first yield.
        option = GameObject.Find("UIButtons").transform.FindChild("Option");
        instance = this;
        InitDic_Str2Mode();
        InitDic_managerDic();
        StartCoroutine(Preload());
        mode = EDUMode.EDUHome;
        // The constructor registers itself as GridBoxManager.instance, which IntroduceManager
        // later uses to animate the skybox blur.
        new GridBoxManager(RenderSettings.skybox);
        GridBoxManager.instance.gridMat.SetFloat("_MipLevel", 0);

        
    }

    IEnumerator Preload()
    {
        Preloaded = false;
        // Skips None and EDUHome; each exhibit scene is loaded once and unloaded straight away.
        for (int i = (int)EDUMode.History_Slide; i <= (int)EDUMode.Introduce_MSL; i++)
        {
            string levelName = ((EDUMode)i).ToString();
            AsyncOperation async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
            yield return async;
            SceneManager.UnloadScene(levelName);
        }
        Preloaded = true;
    }
    // Use this for initialization
    void Start()
    {

        GVRInput_Experience.Instance.gameObject.SetActive(false);


    }

    // Update is called once per frame
    void Update()
    {
        // Ignored during a transition. From any exhibit it returns home; from home it hands
        // control back to the main menu and stops this manager.
        if (GvrController.AppButtonDown && !loading)
        {
            if (mode != EDUMode.EDUHome)
            {
                mode = EDUMode.EDUHome;
            }
            else
            {
                this.enabled = false;
                UIBase.Instance.LoadMenu();
            }
            UIAudioManager.instance.Play("Click");
        }
    }
}
