/*
 * Laser pointer for the Daydream controller. LateUpdate orients it to the controller, offset by 15
 * degrees about X, and draws a line of the current length. Update raycasts along it against the
 * GVRSelectable layer and forwards aim and click events to the GVRSelectable that is hit. The hit
 * setter tracks which item is aimed and calls OnExit on the previous one when the collider
 * changes. FadeIn and FadeOut animate the line length, and fading out switches the cursor off,
 * which hides the line and drops any pending click.
 */
using UnityEngine;
using System.Collections;

public class GVRCursor : MonoBehaviour
{
    public static GVRCursor instance;

    public float length;

    static float defaultLength = 10;


    [SerializeField]
    bool _working = true;
    public bool working
    {
        get
        {
            return _working;
        }
        // Turning the cursor off also clears clickingItem, so a later release is not delivered to
        // that item.
        set
        {
            lineRenderer.enabled = value;
            _working = value;
            if (!value)
                clickingItem = null;
        }
    }

    public GVRSelectable aimedItem;
    public GVRSelectable clickingItem;

    LineRenderer lineRenderer;
    int hitLayer;

    LineRenderer otherCursor;

    void ShowLine()
    {

        transform.localRotation = Quaternion.Euler(GvrController.Orientation.eulerAngles + new Vector3(15, 0, 0));


        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position + transform.forward * length);

    }
    RaycastHit tempHit = new RaycastHit();
    RaycastHit _hit = new RaycastHit();
    RaycastHit hit
    {
        get
        {
            return _hit;
        }
        set
        {
            // A change means gaining, losing or switching colliders. While the same collider stays
            // hit, nothing is stored or called, so OnExit fires once per change.
            bool hitChanged = false;
            if (_hit.collider == null)
            {
                if (value.collider != null)
                    hitChanged = true;
            }
            else if (!_hit.collider.Equals(value.collider))
            {
                hitChanged = true;
            }
            if (hitChanged)
            {
                if (aimedItem != null)
                    aimedItem.OnExit();
                _hit = value;

                if (value.collider)
                    aimedItem = value.collider.GetComponent<GVRSelectable>();
                else
                    aimedItem = null;



            }




        }
    }

    void GetHitInfo()
    {

        Physics.Raycast(transform.position, transform.forward, out tempHit, Mathf.Infinity, hitLayer);
        hit = tempHit;


    }

    public void FadeIn(float fadeTime = 0)
    {
        // Stops a running fade in either direction so the two never fight over length.
        StopAllCoroutines();
        StartCoroutine(FadeIn_(fadeTime));
    }
    IEnumerator FadeIn_(float fadeTime)
    {
        working = true;
        // fadeTime is reused as progress from 0 to 1. For example, 0.5 seconds gives a rate of 2
        // per second, so length moves from its start to 10 over half a second. The default of 0
        // gives an infinite rate that finishes after one frame.
        float deltaPerSecond = 1.0f / fadeTime;
        float startLength = length;
        fadeTime = 0;
        while (fadeTime < 1)
        {
            length = startLength + fadeTime * (defaultLength - startLength);
            fadeTime += Time.deltaTime * deltaPerSecond;
            yield return 0;
        }
        length = defaultLength;
    }

    public void FadeOut(float fadeTime = 0)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut_(fadeTime));
    }
    IEnumerator FadeOut_(float fadeTime)
    {
        float deltaPerSecond = 1.0f / fadeTime;
        float startLength = length;
        fadeTime = 1;
        while (fadeTime > 0)
        {
            length = fadeTime * startLength;
            fadeTime -= Time.deltaTime * deltaPerSecond;
            yield return 0;
        }
        length = 0;
        working = false;
    }

    void Awake()
    {
        instance = this;
        lineRenderer = GetComponent<LineRenderer>();
        // A bit mask of that single layer, e.g. layer index 8 becomes 256.
        hitLayer = 1 << LayerMask.NameToLayer("GVRSelectable");

        otherCursor = transform.parent.FindChild("HandControl").GetComponent<LineRenderer>();


    }

    void Update()
    {
        if (!working)
            return;
        GetHitInfo();

        if (aimedItem)
        {
            aimedItem.OnStay();
            if (GvrController.ClickButtonDown)
            {

                // The pressed item is remembered, so OnClicking continues only while the same item
                // stays aimed. The release still goes to it even if the aim has moved away.
                clickingItem = aimedItem;
                aimedItem.OnClickDown();


            }
            else if (GvrController.ClickButton && aimedItem.Equals(clickingItem))
            {//Keep Clicking

                aimedItem.OnClicking();

            }
        }
        // Handled outside the aimed check, so a button released over nothing still ends the click.
        if (GvrController.ClickButtonUp)
        {
            if (clickingItem)
            {
                clickingItem.OnClickUp();
            }
            clickingItem = null;
        }

    }

    void LateUpdate()
    {
        // Applied even when not working, so the ray direction already follows the controller once
        // the cursor turns back on.
        transform.localRotation = Quaternion.Euler(GvrController.Orientation.eulerAngles + new Vector3(15, 0, 0));
        if (working)
            ShowLine();
    }
}
