/*
 * Shows a fading volume slider whenever the Android system music volume changes. Check polls that
 * value through the current activity about every tenth of a second. The volume property keeps the
 * previous reading, so volumeChanged compares the last two polls. Show restarts Close, which waits
 * one real second and then fades the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class VolumeUI : MonoBehaviour {
    float deltaTime;

    [Range(0, 1)]
    public float volume_System;

    float volume_;
    float volume {
        get { return volume_; }
        set {
            volume_Previous = volume_;
            volume_ = value;
        }
    }
    float volume_Previous;
    bool volumeChanged {
        get { return volume_Previous != volume; }
    }

    GameObject cam_AudioUI;
    CanvasGroup UIGroup;

    Slider slider;

    AndroidJavaClass jc;
    AndroidJavaObject jo;

    void Awake() {

        cam_AudioUI = transform.FindChild("Cam_VolumeUI").gameObject;
        UIGroup = cam_AudioUI.transform.FindChild("Canvas_VolumeUI").GetComponent<CanvasGroup>();
        UIGroup.alpha = 1;
        slider = UIGroup.transform.FindChild("Slider_VolumeUI").GetComponent<Slider>();

        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Start() {
        cam_AudioUI.SetActive(false);
        // Seeding the value here means the first poll in Check reads the same value, so the slider
        // is not shown at startup.
        volume = VolumeUpdate();
        StartCoroutine(Check());
    }

    IEnumerator Check() {
        while (true) {
            if (Time.timeScale == 1) {
                // The frame time is kept only at normal speed, so the fade in Close still advances
                // when the game is paused or slowed.
                deltaTime = Time.deltaTime;
            }

            volume = VolumeUpdate();
            if (volumeChanged) {
                Show(volume);
            }

            float remainTime = .1f;
            // When time is stopped deltaTime is 0, so this wait is skipped and polling happens
            // every frame.
            while (remainTime > 0 && Time.deltaTime != 0) {
                remainTime -= Time.deltaTime;
                yield return 0;
            }
            yield return 0;
        }
    }

    void Show(float value) {
        StopCoroutine("Close");
        slider.value = value;
        cam_AudioUI.SetActive(true);
        UIGroup.alpha = 1;
        StartCoroutine("Close");
    }

    IEnumerator Close() {
        yield return new WaitForSecondsRealtime(1);

        while (UIGroup.alpha > 0) {
            UIGroup.alpha -= deltaTime;
            yield return 0;
        }

        cam_AudioUI.SetActive(false);
    }

    float VolumeUpdate() {
        volume_System = jo.Call<float>("GetMusicVolume");
        return volume_System;
    }
}
