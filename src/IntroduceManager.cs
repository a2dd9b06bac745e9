/*
 * Runs the vehicle introduction scenes. On enable it records the camera's home pose, collects the
 * VehComponent children of "vehComponents" and starts clearing the skybox blur. A click while
 * zoomed out zooms into the part the cursor holds: it disables every part's colliders, glides the
 * camera to that part's camSocket, shows its panel and fades the cursor out. A click while zoomed
 * in reverses this. The lerping flag blocks input until the camera move ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroduceManager : MonoBehaviour
{
    private Transform camParent;
    public enum IntroduceMode
    {
        ZoomIn,
        ZoomOut
    }
    [SerializeField]
    private IntroduceMode _mode;
    public IntroduceMode mode
    {
        get { return _mode; }
        set
        {
            _mode = value;
            if (value == IntroduceMode.ZoomIn)
            {

                // The cursor's clickingItem at the moment of the click becomes the zoom target;
                // ZoomIn only reaches this point when one is held.
                target = GVRCursor.instance.clickingItem as VehComponent;
                vehComponents.ForEach(obj =>
                    {
                        obj.SetActive(false);
                    }
                );
                StartCoroutine(CamLerp(camParent, target.camSocket.position, target.camSocket.rotation));
                // The part's panel and the title swap at half the camera move, the same time the
                // cursor fade takes.
                StartCoroutine(Content_FadeIn(target, lerpTime * 0.5f));
                GVRCursor.instance.FadeOut(lerpTime * 0.5f);

                if (ServerManager.Instance)
                {
                    if (EDUMainManager.instance.mode == EDUMainManager.EDUMode.Introduce_MTV)
                    {
                        ServerManager.Instance.Server_UpdateData(DataType.ShowRoom_MTV_ZoomIn, "1");
                    }
                    else if (EDUMainManager.instance.mode == EDUMainManager.EDUMode.Introduce_MAV)
                    {
                        ServerManager.Instance.Server_UpdateData(DataType.ShowRoom_MAV_ZoomIn, "1");
                    }
                }

            }
            else
            {
                // The fade coroutine receives the target before the field is cleared.
                StartCoroutine(Content_FadeOut(target, lerpTime * 0.5f));
                target = null;

                vehComponents.ForEach(obj =>
                    {
                        // Parts become selectable again 0.2 seconds after the camera returns, e.g.
                        // after 1.2 seconds with lerpTime 1.
                        StartCoroutine(obj.SetActiveDelay(true, lerpTime + 0.2f));
                    }
                );
                StartCoroutine(CamLerp(camParent, defaultPos, defaultRot));
                GVRCursor.instance.FadeIn(lerpTime * 0.5f);
            }

        }
    }

    public bool lerping;

    private Vector3 defaultPos;
    private Quaternion defaultRot;

    public AnimationCurve lerpCurve;
    public AnimationCurve fadeCurve;
    public float lerpTime = 1;

    private List<VehComponent> vehComponents = new List<VehComponent>();
    private VehComponent target;
    private CanvasGroup title;

    IEnumerator Content_FadeIn(VehComponent tar, float delay)
    {
        yield return new WaitForSeconds(delay);
        tar.camSocket.GetComponentInChildren<CanvasGroup>().alpha = 1;

        title.alpha = 0;
    }

    IEnumerator Content_FadeOut(VehComponent tar, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (tar)
        {
            tar.camSocket.GetComponentInChildren<CanvasGroup>().alpha = 0;
        }
        title.alpha = 1;

    }

    IEnumerator CamLerp(Transform T_From, Vector3 posTo, Quaternion rotTo)
    {

        Vector3 posFrom = T_From.position;
        Quaternion rotFrom = T_From.rotation;
        lerping = true;

        float _lerpTime = 1;
        // _lerpTime counts down from 1. Motion evaluates the curve at 1 - _lerpTime as progress,
        // while the fade uses the remaining amount. After the loop, the exact final pose and a
        // fade of 0 are set.
        float deltaPerSecond = 1.0f / lerpTime;
        while (_lerpTime > 0)
        {
            // Stops if the camera object has been destroyed mid-move.
            if (!camParent)
                yield break;

            float curveValue = lerpCurve.Evaluate(1 - _lerpTime);
            camParent.position = Vector3.Lerp(posFrom, posTo, curveValue);
            camParent.rotation = Quaternion.Lerp(rotFrom, rotTo, curveValue);

            FadeManager.instance.SetFade(fadeCurve.Evaluate(_lerpTime));
            _lerpTime -= Time.deltaTime * deltaPerSecond;
            yield return 0;
        }
        camParent.position = posTo;
        camParent.rotation = rotTo;
        FadeManager.instance.SetFade(0);
        lerping = false;

    }


    void OnEnable()
    {
        camParent = GameObject.Find("Camera").transform;
        defaultPos = camParent.position;
        defaultRot = camParent.rotation;

        title = GameObject.Find("Title").GetComponent<CanvasGroup>();
        // Parts from a previous list are marked not alive, so their pending delayed reactivation
        // does nothing.
        vehComponents.ForEach(obj =>
            {
                obj.isAlive = false;
            }
        );
        vehComponents = new List<VehComponent>();
        if (GameObject.Find("vehComponents"))
        {
            Transform vehComponentRoot = GameObject.Find("vehComponents").transform;
            for (int i = 0; i < vehComponentRoot.childCount; i++)
            {
                vehComponents.Add(vehComponentRoot.GetChild(i).GetComponent<VehComponent>());
            }
            vehComponents.ForEach(obj =>
                {
                    obj.GetComponentInChildren<CanvasGroup>().alpha = 0;
                }
            );
        }

        // Set on the field rather than the property, so enabling does not trigger a zoom
        // transition.
        _mode = IntroduceMode.ZoomOut;
        lerping = false;


        // Waits one level fade before unblurring the skybox over MipLevelFadeTime seconds.
        StartCoroutine(
            GridBoxManager.instance.FadeToBlur(0, this.GetComponent<EDUMainManager>().levelsFadeTime, MipLevelFadeTime)
        );
    }

    void OnDisable()
    {
        // Stops camera moves and content fades still running when EDUMainManager disables this
        // manager; OnEnable resets lerping.
        this.StopAllCoroutines();

    }

    public float MipLevelFadeTime = 2;
    void Update()
    {
        // Ignores clicks during a camera move or while time is paused.
        if (lerping || Time.timeScale == 0)
            return;

        if (GvrController.ClickButtonDown)
        {
            if (mode == IntroduceMode.ZoomOut)
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }
        }

    }

    void ZoomIn()
    {
        if (GVRCursor.instance.clickingItem)
        {
            mode = IntroduceMode.ZoomIn;
            UIAudioManager.instance.Play("Click");
        }
    }

    void ZoomOut()
    {
        mode = IntroduceMode.ZoomOut;
    }
}
