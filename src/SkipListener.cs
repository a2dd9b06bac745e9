/*
 * Lets the player skip to the title scene by holding the controller click. A press starts
 * TryToSkip, which over two seconds darkens the overlay, fills the progress image and lowers the
 * listener volume. Releasing early starts CancelSkip, which stops that and brightens the screen
 * back. Any click or app press also shows the hint text. These coroutines are started by name so
 * they can be stopped by name, and StopInput ends input before the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class SkipListener : MonoBehaviour {
    bool stopInput = false;

    Image translation;
    CanvasGroup textGroup;
    Image progress;

    void Awake() {
        stopInput = false;

        Transform canvas = transform.GetChild(0).GetChild(0).GetChild(0);
        translation = canvas.GetComponentInChildren<Image>();
        textGroup = canvas.GetComponentInChildren<CanvasGroup>();
        progress = textGroup.transform.GetComponentInChildren<Image>();
        textGroup.gameObject.SetActive(false);
    }

    void Update() {
        if (!stopInput) {
            if (GvrController.ClickButtonDown || GvrController.AppButtonDown) {
                // Stopping before starting restarts the hint, so each press gives it a full
                // two-second hold.
                StopCoroutine("FadeOutTheText");
                StartCoroutine("FadeOutTheText");
            }
            if (GvrController.ClickButtonDown) {
                StartCoroutine("TryToSkip");
            }
            else if (GvrController.ClickButtonUp) {
                StartCoroutine("CancelSkip", 1);
            }
        }
    }

    IEnumerator TryToSkip() {
        StopCoroutine("CancelSkip");
        float scale = 1;

        Color startColor = new Color(0, 0, 0, 0);
        Color endColor = new Color(0, 0, 0, 1);

        while (scale > 0) {
            translation.color = Color.Lerp(startColor, endColor, 1 - scale);
            AudioListener.volume = scale;
            // Scale falls at 0.5 per second from 1, so a full hold lasts two seconds and volume
            // follows scale down to silence.
            scale -= Time.deltaTime * .5f;

            progress.fillAmount = 1 - scale;

            yield return 0;
        }

        PlayerPrefs.DeleteKey("FirstTime");
        // Pausing the listener keeps the audio silent while the volume is reset to 1 for the next
        // scene.
        AudioListener.pause = true;
        AudioListener.volume = 1;
        textGroup.alpha = 0;
        yield return 0;

        SceneManager.LoadScene("Map02_TitleScreen_NASA");
    }

    IEnumerator CancelSkip(float startFrom = 1) {
        StopCoroutine("TryToSkip");
        progress.fillAmount = 0;

        float scale = 1;
        Color endColor = new Color(0, 0, 0, 0);

        while (scale > 0) {
            translation.color = Color.Lerp(translation.color, endColor, 1 - scale);
            // Scale falls at 3.5 per second, so the fade back lasts under a third of a second
            // while volume climbs at 1 per second.
            scale -= Time.deltaTime * 3.5f;

            if (AudioListener.volume < 1) {
                AudioListener.volume += Time.deltaTime;
            }
            else
                AudioListener.volume = 1;
            yield return 0;
        }
    }

    IEnumerator FadeOutTheText() {
        textGroup.gameObject.SetActive(true);

        while (textGroup.alpha < 1f) {
            textGroup.alpha += Time.deltaTime * 5;
            yield return 0;
        }

        yield return new WaitForSeconds(2f);

        while (textGroup.alpha > 0f) {
            textGroup.alpha -= Time.deltaTime;
            yield return 0;
        }

        textGroup.gameObject.SetActive(false);
    }

    public void StopInput() {
        stopInput = true;
        StopCoroutine("CancelSkip");
        StopCoroutine("TryToSkip");
        StartCoroutine(CancelSkip(translation.color.a));

        Destroy(gameObject, 5);
    }
}
