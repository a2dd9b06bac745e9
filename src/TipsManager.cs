/*
 * Shows a short message as a fading text panel. Tips sets the text, position and scale and
 * restarts ShowTips, which fades the panel in, holds it for remainTime, then fades it out and
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TipsManager : MonoBehaviour {
    public static TipsManager instance;

    CanvasGroup textGroup;
    Text text;

    public bool followHeadRotation;

    void Awake() {
        instance = this;
        textGroup = transform.GetChild(0).GetChild(0).GetComponent<CanvasGroup>();
        text = textGroup.transform.GetComponentInChildren<Text>();
        textGroup.gameObject.SetActive(false);
        // followHeadRotation is read only here; when it is false the panel is moved under this
        // object.
        if (!followHeadRotation) {
            textGroup.transform.SetParent(transform);
        }
    }

    public void Tips(string str, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3), float remainTime = 1.5f) {
        // A zero vector counts as not given, so a tip cannot be placed at the exact local origin
        // or given a scale of zero.
        if (pos == default(Vector3)) {
            pos = Vector3.forward;
        }
        if (scale == default(Vector3)) {
            scale = Vector3.one;
        }
        text.text = str;
        textGroup.transform.localPosition = pos;
        textGroup.transform.localScale = scale;
        // Stopping every coroutine lets a new tip replace a running one, so two fades never fight
        // over alpha.
        StopAllCoroutines();
        StartCoroutine(ShowTips(remainTime));
    }

    IEnumerator ShowTips(float _remainTime) {
        textGroup.gameObject.SetActive(true);
        textGroup.alpha = 0;

        while (textGroup.alpha < 1f) {
            textGroup.alpha += Time.deltaTime * 5;
            yield return 0;
        }

        yield return new WaitForSeconds(_remainTime);

        while (textGroup.alpha > 0f) {
            textGroup.alpha -= Time.deltaTime * 5;
            yield return 0;
        }

        textGroup.gameObject.SetActive(false);
    }
}
