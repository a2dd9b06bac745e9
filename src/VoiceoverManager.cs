/*
 * Plays the current scene's narration in the language saved under Voiceover, loading
 * Resources/Voiceover/<scene>_CN or _EN; with the default value 0 (OFF) no AudioSource is added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VoiceoverManager : MonoBehaviour {
    AudioSource audio;

    public enum Voiceover {
        OFF, Chinese, English
    }

    void Start () {
        int voiceover = PlayerPrefs.GetInt("Voiceover");
        if (voiceover == (int)Voiceover.OFF) {
            return;
        }

        audio = gameObject.AddComponent<AudioSource>();
        // English in a scene named Level1 would load Voiceover/Level1_EN.
        string path = "Voiceover/" + SceneManager.GetActiveScene().name + "_";

        if (voiceover == (int)Voiceover.Chinese) {
            path += "CN";
        }
        else if (voiceover == (int)Voiceover.English) {
            path += "EN";
        }

        audio.clip = Resources.Load<AudioClip>(path);

        StartCoroutine(ReadyToPlay());
    }

    IEnumerator ReadyToPlay() {
        yield return 0;
        audio.Play();
    }
}
