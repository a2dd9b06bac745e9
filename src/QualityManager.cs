/*
 * Applies the saved graphics quality choice, either directly in Awake or through a hidden
 * transition. During the transition the screen fades to black through the first Image under
 * Canvas_CamCuts. Every camera found is then switched off while anti-aliasing and the VR viewport
 * scale change, and the cameras come back before the overlay fades away. The changing flag stops a
 * second request from starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;

public class QualityManager : MonoBehaviour {
    public static QualityManager instance;
    public enum Quality {
        High,
        Low
    }
    bool changing = false;

    void Awake() {
        if (instance) {
            // Destroy here removes only the older component, not its GameObject.
            Destroy(instance);
        }
        instance = this;

        DoRefreshQuality();
    }

    public void RefreshQuality() {
        if (!changing) {
            StartCoroutine(RefreshQuality_());
        }
    }
    IEnumerator RefreshQuality_() {
        changing = true;

        Image translation = GameObject.Find("Canvas_CamCuts").transform.GetComponentInChildren<Image>();
        if (!translation.enabled) {
            translation.enabled = true;
        }
        while (translation.color.a < 1) {
            // Alpha rises at 3 per second, so the fade takes about a third of a second.
            translation.color += new Color(0, 0, 0, Time.deltaTime * 3);
            yield return 0;
        }

        Camera[] heads = FindObjectsOfType<Camera>();
        foreach (Camera head in heads) {
            head.enabled = false;
        }
        DoRefreshQuality();
        yield return new WaitForSeconds(1);
        foreach (Camera head in heads) {
            head.enabled = true;
        }

        while (translation.color.a > 0) {
            translation.color -= new Color(0, 0, 0, Time.deltaTime * 3);
            yield return 0;
        }

        changing = false;
    }

    public void DoRefreshQuality() {
        // A missing key reads as 0, which is High; any value other than 0 or 1 leaves the settings
        // untouched.
        int quality = PlayerPrefs.GetInt("Quality");
        if (quality == (int)Quality.High) {

            QualitySettings.antiAliasing = 2;

            VRSettings.renderViewportScale = 1f;
        }
        else if (quality == (int)Quality.Low) {

            QualitySettings.antiAliasing = 0;

            VRSettings.renderViewportScale = .7f;
        }
    }
}
