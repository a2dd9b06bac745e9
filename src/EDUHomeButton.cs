/*
 * Gaze-driven menu button: while the pointer stays on it, a child "HighLight" canvas fades in and
 * the button slides toward the viewer, and on exit both ease back. A click switches the main
 * manager's mode, using this GameObject's name as the lookup key.
 */
using UnityEngine;


public class EDUHomeButton : GVRSelectable {

    GameObject highLight;
    CanvasGroup canvasGroup;
    Vector3 defaultPos;
    float targetAlpha;
    public bool active = true;

    void Awake() {
        defaultPos = transform.localPosition;
        highLight = transform.FindChild("HighLight").gameObject;
        canvasGroup = highLight.GetComponent<CanvasGroup>();
    }

    public override void OnStay() {
        // targetAlpha is 1 only between entry and exit, so the aim sound plays once per gaze
        // entry, not every frame.
        if(targetAlpha != 1) {
            if (active)
            {
                UIAudioManager.instance.Play("Aim");
            }
            targetAlpha = 1;
            highLight.SetActive(true);
        }
    }
    public override void OnExit() {
        targetAlpha = 0;
    }

    void Update() {
        if (highLight.activeSelf) {
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, Time.deltaTime * EDUHomeManager.instance.buttonsFadeSpeed);
            transform.localPosition = defaultPos;
            // The offset grows with alpha: at alpha 1 the button sits 0.5 units along local -z
            // from its resting spot.
            transform.Translate(0, 0, -canvasGroup.alpha * 0.5f, Space.Self);
        }
        if (canvasGroup.alpha <= 0.02f) {
            highLight.SetActive(false);
        }
    }

    public override void OnClickDown() {
        if (active)
        {
            EDUMainManager.instance.mode = EDUMainManager.instance.Str2Mode[this.name];
            UIAudioManager.instance.Play("Click");
        }
    }
}
