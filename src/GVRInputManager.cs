/*
 * Polls the controller every frame and raises four Action events for subscribers. It also handles
 * two behaviours itself: the app button opens and closes the option menu, and a touchpad click is
 * forwarded to GVRHandCtrl. Start takes the menu, HUD and laser references from UIInit for the
 * Game, Annotionmode and Introduce UI types. Start and Update are virtual so subclasses can extend
 * them. Subscribers are dropped with ClearEvents.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


//监听输入系统
public class GVRInputManager : MonoBehaviour
{

    public Action DpadTouchingEvent;//点击Touch面板
    public Action DpadTouchUpEvent;//在Touch面板恢复
    public Action AppButtonEvent;//点击App按钮
    public Action DpadClickEvent;//点击Touch面板的中心位置
    public GameObject option;
    public GameObject Front_HUD_Handle;
    public GameObject Back_HUD_Handle;
    private GameObject handControl;
    public GameObject gameObj_Input;

    protected virtual void Start()
    {
        // AppButton sets this global pause while the menu is open, so it is cleared on start.
        AudioListener.pause = false;

        //默认选项设置
        
        if (UIInit.instance)
        {
            if (UIInit.instance.uiType == UIType.Game || UIInit.instance.uiType == UIType.Annotionmode || UIInit.instance.uiType == UIType.Introduce)
            {
                // This child carries the LineRenderer and GVRHandCtrl that AppButton toggles.
                handControl = UIInit.instance.HandControlHandle.GetChild(0).gameObject;
                option = UIInit.instance.option;
                Front_HUD_Handle = UIInit.instance.Front_HUD_Handle;
                Back_HUD_Handle = UIInit.instance.Back_HUD_Handle;
            }
        }

    }

    protected virtual void Update()
    {
        // Subscribers are raised in this order each frame: touching, touch up, app button, click.
        DpadTouching();
        DpadTouchUp();
        AppButton();
        DpadClick();
    }

    void DpadTouching()
    {
        if (GvrController.IsTouching&&DpadTouchingEvent!=null)
        {
            DpadTouchingEvent();
        }
    }

    void DpadTouchUp()
    {
        if (GvrController.TouchUp && DpadTouchUpEvent != null)
        {
            DpadTouchUpEvent();
        }
    }

    void AppButton()
    {
        // If no GVRHandCtrl instance exists, the app button raises no event and does not toggle
        // the menu.
        if (GvrController.AppButtonDown && GVRHandCtrl.Instance)
        {
            if (AppButtonEvent != null)
            {
                AppButtonEvent();
            }
            
            // The menu is toggled only when the laser is not resting on a button, and not after
            // the game is over.
            if (GVRHandCtrl.Instance.uichoosed.uiGameObj == null)//如果选项没有被选中
            {
                if(GVRInput_Game.Instance!=null && GVRInput_Game.Instance.isgameOver)
                {
                    return;
                }
                
                if (option)
                {
                    option.SetActive(!option.activeSelf);
                    Back_HUD_Handle.SetActive(!Back_HUD_Handle.activeSelf);


                    if (handControl)
                    {
                        if (GVRInput_Game.Instance == null || !GVRInput_Game.Instance.isgameOver)
                        {
                            // The laser is active only while the menu is open.
                            handControl.GetComponent<LineRenderer>().enabled = option.activeSelf;
                            handControl.GetComponent<GVRHandCtrl>().enabled = option.activeSelf;
                        }
                    }
                    if (gameObj_Input)
                    {
                        if (gameObj_Input.GetComponent<Handle>())
                        {
                            // Handle and CalibrationHandle are disabled while the menu is open.
                            gameObj_Input.GetComponent<Handle>().enabled = !option.activeSelf;
                            gameObj_Input.GetComponent<CalibrationHandle>().enabled = !option.activeSelf;
                        }
                    }

                    //暂停背景音乐和整个游戏物体
                    AudioListener.pause = option.activeSelf;
                    // A time scale of 0 freezes time-based play, but Update still runs, so the app
                    // button can close the menu again.
                    Time.timeScale = (option.activeSelf) ? 0 : 1;
                    UIAudioManager.instance.Play("Aim");
                }
            }



        }


    }

    void DpadClick()
    {
        if (GvrController.ClickButtonDown)
        {
            // Clicks reach the laser in Menu or GameMenu, or whenever an option object is
            // assigned.
            if (UIInit.instance.uiType == UIType.Menu ||UIInit.instance.uiType == UIType.GameMenu||option)
            {
                if (GVRHandCtrl.Instance)
                {
                    GVRHandCtrl.Instance.ButtonClick();
                }
            }

            // Subscribers are raised after the laser has handled the click.
            if (DpadClickEvent != null)
            {
                DpadClickEvent();
            }


        }
    }

    /// <summary>
    /// 清除监听事件
    /// </summary>
    public void ClearEvents()
    {
        // Setting the delegates to null drops every subscriber, not just one.
        DpadTouchingEvent = null;
        DpadTouchUpEvent = null;
        AppButtonEvent = null;
        DpadClickEvent = null;
    }
}
