/*
 * Button handlers for the menus and the pause panel. A "Continue" preference key, deleted on
 * Start, works as a one-shot latch: once StartExp, ShowRoom or CreditList sets it, those choices
 * and Setting do nothing until the next Start. Scene-changing handlers use InvokeRepeatSelfEvent
 * to run twice: the first call fades the front HUD to black and schedules the same method two
 * seconds later, and that repeat call loads the scene. Resume toggles the pause panel and pauses
 * time and audio while it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Holoville.HOTween;

public class UIBase : MonoBehaviour {

    //gvrInput
    GVRInput_Game gvrInput_Game;
    GVRInput_Experience gvrInput_Exp;

    //setting buttons
    public GameObject buttons;

    public static UIBase Instance;

    public bool isGame;

    void Start()
    {
        PlayerPrefs.DeleteKey("Continue");

        // Input instances are cached once here; if they do not exist yet when Start runs, the
        // fields stay null.
        PlayDpadInit();

        Instance = this;
    }

    private void PlayDpadInit()
    {
        if (GVRInput_Game.Instance)
        {
            gvrInput_Game = GVRInput_Game.Instance;
        }
        if (GVRInput_Experience.Instance)
        {
            gvrInput_Exp = GVRInput_Experience.Instance;
        }
    }

    #region 各個功能
    public void Zoom()
    {
        Debug.Log("circle");
        // Sets the "Circle" bool on the game input's state-machine variables, which needs
        // gvrInput_Game cached in Start.
        gvrInput_Game.control.FsmVariables.FindFsmBool("Circle").Value = true;
    }

    public void ChangeView()
    {


    }

    public void Restart()
    {
        // The time scale must be 1 before scheduling, because Invoke runs on scaled time and would
        // not fire while time is paused at 0.
        Time.timeScale = 1;
        if (InvokeRepeatSelfEvent("Restart", 2))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            // Tweens the HUD image's color to black over 2 seconds, matching the 2-second delay
            // before the repeat call loads the scene.
            HOTween.To(refer, 2f, "color", Color.black);
        }
    }

    public void LoadMenu()
    {
        Time.timeScale = 1;
        if (InvokeRepeatSelfEvent("LoadMenu", 2))
        {
            SceneManager.LoadScene("Map02_TitleScreen_NASA");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }
    }

    public void EDUBackToHome()
    {
        Time.timeScale = 1;
        EDUMainManager.instance.mode = EDUMainManager.EDUMode.EDUHome;
        // If the pause panel is open, Resume closes it and restores time and audio.
        Resume();
    }

    public void Resume()
    {
        if (gvrInput_Exp.option)
        {
            // isClosing is true when the panel is currently shown, and every toggle below uses it,
            // so one call opens and the next call closes.
            bool isClosing = gvrInput_Exp.option.activeSelf;
            gvrInput_Exp.option.SetActive(!isClosing);
            gvrInput_Exp.Back_HUD_Handle.SetActive(!isClosing);
            GameObject handCtrl = GameObject.Find("HandControl");
            if (handCtrl)
            {
                // The hand pointer state is cleared, and the pointer is shown only while the panel
                // is open, unless the game is over.
                if ((gvrInput_Game == null || !gvrInput_Game.isgameOver))
                {
                    GVRHandCtrl.Instance.uichoosed.choosed = false;
                    GVRHandCtrl.Instance.uichoosed.name = null;
                    GVRHandCtrl.Instance.uichoosed.uiGameObj = null;
                    GVRHandCtrl.Instance.hitPoint.SetActive(false);
                    handCtrl.GetComponent<LineRenderer>().enabled = handCtrl.GetComponent<GVRHandCtrl>().enabled = !isClosing;
                }
            }
            if (gvrInput_Game && gvrInput_Game.gameObject.GetComponent<Handle>())
            {
                // The game's handle scripts run only while the panel is closed.
                gvrInput_Game.gameObject.GetComponent<Handle>().enabled = isClosing;
                gvrInput_Game.gameObject.GetComponent<CalibrationHandle>().enabled = isClosing;
            }

            AudioListener.pause = !isClosing;
            // Opening the panel freezes time and pauses audio; closing restores both.
            Time.timeScale = isClosing ? 1 : 0;
        }
    }

    public void StartExp()
    {
        // Only the first of StartExp, ShowRoom or CreditList after Start is recorded, because the
        // key blocks the others.
        if (!PlayerPrefs.HasKey("Continue"))
        {
            Debug.Log("Exp");
            PlayerPrefs.SetString("Continue", "Exp");
            if (ServerManager.Instance)
            {
                // Server counters for the entry and the chosen quality are sent only when a server
                // manager exists.
                ServerManager.Instance.Server_UpdateData(DataType.Experience_PreEntry, "1");
                // Any value other than High is counted as low.
                if (PlayerPrefs.GetInt("Quality") == (int)QualityManager.Quality.High)
                {
                    ServerManager.Instance.Server_UpdateData(DataType.Quality_High, "1");
                }
                else
                {
                    ServerManager.Instance.Server_UpdateData(DataType.Quality_Low, "1");
                }
            }
        }
    }

    public void StartGame()
    {
        if (!PlayerPrefs.HasKey("Continue"))
        {
            Debug.Log("Game");
            // Shows a "Coming Soon" tip; this handler records nothing and does not set Continue.
            TipsManager.instance.Tips(
                                    "Coming Soon...",
                                    new Vector3(-0.022f, -0.24f, 6.1f),
                                    Vector3.one * 6.94f,
                                    1.5f);
        }
    }

    public void ShowRoom()
    {
        if (!PlayerPrefs.HasKey("Continue"))
        {
            Debug.Log("ShowRoom");
            PlayerPrefs.SetString("Continue", "ShowRoom");
            if (ServerManager.Instance)
            {
                ServerManager.Instance.Server_UpdateData(DataType.ShowRoom, "1");
            }
        }
    }

    public void ReturnGameMenu()
    {
        Time.timeScale = 1;
        if (InvokeRepeatSelfEvent("ReturnGameMenu", 2))
        {
            SceneManager.LoadScene("GameMenu");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }      
    }

    private void RefreshSettingButtonsText()
    {
        // Reads enum values stored as ints and writes their names onto the first child text of
        // each of the two setting buttons.
        Transform setting = GameObject.Find("Setting").transform;
        Transform voiceover = setting.FindChild("Button_Voiceover");
        Transform quality = setting.FindChild("Button_Quality");
        if (setting.gameObject)
        {
            voiceover.GetChild(0).GetComponent<Text>().text = ((VoiceoverManager.Voiceover)PlayerPrefs.GetInt("Voiceover")).ToString();
            quality.GetChild(0).GetComponent<Text>().text = ((QualityManager.Quality)PlayerPrefs.GetInt("Quality")).ToString();
        }
    }

    public void ChangeVoiceover()
    {
        // Cycles 0, 1, 2, 0; the stored int is cast to VoiceoverManager.Voiceover for display.
        PlayerPrefs.SetInt("Voiceover", (PlayerPrefs.GetInt("Voiceover") + 1) % 3);
        RefreshSettingButtonsText();
    }

    public void ChangeQuality()
    {
        // Toggles between 0 and 1, then refreshes the labels and applies the quality.
        PlayerPrefs.SetInt("Quality", (PlayerPrefs.GetInt("Quality") + 1) % 2);
        RefreshSettingButtonsText();
        QualityManager.instance.RefreshQuality();
    }

    public void Setting()
    {
        Debug.Log("Setting" + QualitySettings.names.Length);
        // Settings stay closed once a menu choice has set Continue.
        if (PlayerPrefs.HasKey("Continue"))
        {
            return;
        }
        GameObject Setting = buttons.transform.FindChild("Setting").gameObject;
        Setting.SetActive(true);
        GameObject Menu = buttons.transform.FindChild("Menu").gameObject;
        Menu.SetActive(false);

        // not changed by the user yet, so set to default.
        if (!PlayerPrefs.HasKey("Voiceover"))
        {
            PlayerPrefs.SetInt("Voiceover", (int)VoiceoverManager.Voiceover.OFF);
        }
        if (!PlayerPrefs.HasKey("Quality"))
        {
            PlayerPrefs.SetInt("Quality", (int)QualityManager.Quality.High);
        }

        RefreshSettingButtonsText();
    }

    public void Tutorial()
    {
        TutorialManager.Open();
        Debug.Log("Tutorial");
    }

    public void MainMenu()
    {
        Debug.Log("Back");
        GameObject Setting = buttons.transform.FindChild("Setting").gameObject;
        Setting.SetActive(false);
        GameObject Menu = buttons.transform.FindChild("Menu").gameObject;
        Menu.SetActive(true);
    }

    public void CreditList()
    {
        if (!PlayerPrefs.HasKey("Continue"))
        {
            Debug.Log("Credit");
            PlayerPrefs.SetString("Continue", "Credit");
        }
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    public void Reset()
    {
        Debug.Log("Reset");
    }

    public void LoadGameLevel1()
    {
        // Same two-stage pattern: the first call fades to black, and the repeat two seconds later
        // loads the level scene.
        if (InvokeRepeatSelfEvent("LoadGameLevel1", 2))
        {
            SceneManager.LoadScene("Level1_Docking");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }       
    }

    public void LoadGameLevel2()
    {
        if (InvokeRepeatSelfEvent("LoadGameLevel2", 2))
        {
            SceneManager.LoadScene("Level2_Translate");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }
    }

    public void LoadGameLevel3()
    {
        if (InvokeRepeatSelfEvent("LoadGameLevel3", 2))
        {
            SceneManager.LoadScene("Level3_Rotate");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }       
    }

    public void LoadGameLevel4()
    {
        if (InvokeRepeatSelfEvent("LoadGameLevel4", 2))
        {
            SceneManager.LoadScene("Level4_EasyDocking");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }                 
    }

    public void LoadGameLevel5()
    {
        if (InvokeRepeatSelfEvent("LoadGameLevel5", 2))
        {
            SceneManager.LoadScene("Level5_NormalDocking");
        }
        else
        {
            GVRInput_Experience.Instance.Front_HUD_Handle.SetActive(true);
            Image refer = GVRInput_Experience.Instance.Front_HUD_Handle.transform.FindChild("OptionHUD_Front").GetComponent<Image>();
            HOTween.To(refer, 2f, "color", Color.black);
        }          
    }
    #endregion

    private bool InvokeRepeatSelfEvent(string _eventName ,float _time)
    {
        // The shared isClicked flag on GVRHandCtrl drives the two-stage flow. When it is false
        // this is the first call, so the named method is scheduled after _time seconds and false
        // is returned. When it is true this is the scheduled repeat, so the flag is cleared and
        // true is returned. Example: LoadMenu sets the flag and fades, then two seconds later
        // LoadMenu runs again and loads the title scene. Invoke looks the method up by name, so
        // _eventName must match a method of this class.
        if (!GVRHandCtrl.Instance.isClicked)
        {
            Invoke(_eventName, _time);
            GVRHandCtrl.Instance.isClicked = true;
            return false;
        }
        else
        {
            GVRHandCtrl.Instance.isClicked = false;
            return true;
        }
    }
}
