/*
 * Aims a controller-driven laser at world-space UI and tracks which button it is hovering over.
 * Each frame Update turns the object to match the controller, draws the line, then raycasts along
 * its forward axis. Hover state lives in the shared uichoosed object: RayInfo fills it when the
 * ray first lands on a button and clears it when the ray leaves, toggling the button animator
 * between "Pressed" and "Normal". ButtonClick fires its own ray and invokes whatever button or
 * toggle it hits. The static Instance is set in Awake, so the most recently awakened copy is the
 * one other scripts reach.
 */
using UnityEngine;
using UnityEngine.UI;

public class GVRHandCtrl : MonoBehaviour
{
    private LineRenderer lineRender;
    private GameObject vehPlayer;
    private bool isGame;
    private Transform handle;
    public GameObject hitPoint;
    public UIchoosed uichoosed;
    public float lineLength;
    private float realLineLength;
    public static LineMode mode;
    private Ray ray;
    private RaycastHit hit;
    private Ray clickRay;
    public static GVRHandCtrl Instance = null;

    public bool isClicked;
    private int hitLayer;
    


    private void Awake()
    {
        Instance = this;
        // The mask keeps every layer except IgnoreGVRRaycast; both raycasts below use it.
        hitLayer = 1 << LayerMask.NameToLayer("IgnoreGVRRaycast");
        hitLayer = ~hitLayer;
    }

    void Start ()
    {
        lineRender = GetComponent<LineRenderer>();
    }

    private void Update()
    {
        if (mode == LineMode.Balls)
        {
            // Divides by the cosine of the angle to world forward, e.g. lineLength 2 at 60° off
            // axis gives 2 / 0.5 = 4.
            realLineLength = Mathf.Abs(lineLength / Vector3.Dot(Vector3.forward, transform.forward));
        }
        else
        {
            // The cross product's magnitude is the sine of the angle to the reference axis, e.g.
            // lineLength 2 at 30° from it gives 2 / 0.5 = 4.
            realLineLength = lineLength / Vector3.Cross(transform.forward, UIInit.instance.uiType == UIType.Game ? Vector3.right : Vector3.up).magnitude;
        }

        // DrawLaser runs before RayInfo, so the hit point dot is placed from the previous frame's
        // hit.
        DrawLaser();
        Rot();
        RayInfo();

    }

    void DrawLaser()
    {
        lineRender.SetPosition(0, this.transform.position);
        lineRender.SetPosition(1, transform.position + transform.forward * lineLength);
        // The hit dot is shown only while a button is held in uichoosed.
        if (uichoosed.uiGameObj == null)
        {
            hitPoint.SetActive(false);
        }
        else if (uichoosed.uiGameObj != null)
        {
            hitPoint.transform.position = hit.point;
            hitPoint.SetActive(true);
        }
    }

    void RayInfo()
    {
        hit = new RaycastHit();
        ray.origin = transform.position;
        ray.direction = transform.forward; 
        Debug.DrawRay(ray.origin,ray.direction);

        // The distance is unlimited, so the ray reaches the first non-ignored collider however far
        // away it is.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity,hitLayer))
        {
            
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI")||hit.collider.gameObject.layer == LayerMask.NameToLayer("GameUI"))
            {
                // This gate makes "Pressed" and the "Aim" sound fire once on entering a button
                // rather than on every frame.
                if (ChoosedUI())
                {
                    Button button = hit.collider.gameObject.GetComponent<Button>();
                    if (button)
                    {
                        uichoosed.name = hit.collider.name;
                        uichoosed.choosed = true;
                        uichoosed.uiGameObj = hit.collider.gameObject;

                        if (button.animator)
                        {
                            button.animator.SetTrigger("Pressed");
                        }

                        UIAudioManager.instance.Play("Aim");
                    }
                    

                }
            }
            else
            {
                // Hitting any non-UI collider releases the current button and resets its animator
                // to "Normal".
                if (uichoosed.uiGameObj)
                {
                    Button button = uichoosed.uiGameObj.GetComponent<Button>();
                    if (button)
                    {
                        if (button.animator)
                        {
                            button.animator.SetTrigger("Normal");
                        }
                    }
                }
                uichoosed.choosed = false;
                uichoosed.name = null;
                uichoosed.uiGameObj = null;
            }

        }
        else
        {
            // On a complete miss, release happens only if a button is currently chosen.
            if (uichoosed.name != null && uichoosed.choosed)
            {
                Button button = uichoosed.uiGameObj.GetComponent<Button>();
                if (button)
                {
                    if (button.animator)
                    {
                        button.animator.SetTrigger("Normal");
                    }
                }
                uichoosed.choosed = false;
                uichoosed.name = null;
                uichoosed.uiGameObj = null;
            }
        }
    }

    //控制射线的方向
    void Rot()
    {
        // Adds a 15° pitch to the controller's orientation.
        transform.localRotation = Quaternion.Euler(GvrController.Orientation.eulerAngles + new Vector3(15f, 0,0));

    }

    void ClickUI()
    {
        hit.collider.gameObject.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Returns true only when nothing is chosen yet, or the same-named object is not yet flagged.
    /// Once button A is chosen, this returns false for button B, so A stays chosen until the ray
    /// reaches a non-UI collider or nothing at all.
    /// </summary>
    bool ChoosedUI()
    {
        if (uichoosed.name == null || uichoosed.name == hit.collider.name)
        {
            if (!uichoosed.choosed)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fires a fresh ray and writes into the shared hit field, which the next DrawLaser also reads.
    /// </summary>
    public void ButtonClick()
    {
        if (isClicked) return;

        clickRay.origin = transform.position;
        clickRay.direction = transform.forward;

        if (Physics.Raycast(clickRay, out hit, Mathf.Infinity,hitLayer))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI")||hit.collider.gameObject.layer == LayerMask.NameToLayer("GameUI"))
            {

                Button button = hit.collider.gameObject.GetComponent<Button>();
               
                // A Button gets its onClick, the "Pressed" trigger and the "Click" sound. A Toggle
                // is only ever switched on here, never off.
                if (button)
                {
                    button.onClick.Invoke();

                    if (button.animator)
                    {
                        button.animator.SetTrigger("Pressed");
                    }
                     
                    UIAudioManager.instance.Play("Click");
                }
                else if (hit.collider.gameObject.GetComponent<Toggle>())
                {
                    hit.collider.gameObject.GetComponent<Toggle>().isOn = true;
                }

            }
        }
    }
}
