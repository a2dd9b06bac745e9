/*
 * Persistent singleton that plays interface sounds from one AudioSource, with clips loaded from
 * Resources/UIAudio and looked up by asset name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAudioManager : MonoBehaviour {
    public static UIAudioManager instance;

    AudioSource audioSource;
    Dictionary<string, AudioClip> dic;

    void Awake() {
        if (instance) {
            Destroy(gameObject);
        }
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);

            audioSource = gameObject.AddComponent<AudioSource>();
            // Ignoring listener pause keeps interface sounds audible while AudioListener.pause is
            // set, as SkipListener does before loading a scene.
            audioSource.ignoreListenerPause = true;
            audioSource.volume = .5f;

            dic = new Dictionary<string, AudioClip>();
            AudioClip[] aClips = Resources.LoadAll<AudioClip>("UIAudio");
            foreach (var item in aClips) {
                dic.Add(item.name, item);
            }
        }
    }

    public void Play(string clipName) {
        // An unknown name throws KeyNotFoundException; two clips with the same name would already
        // have thrown in Awake.
        audioSource.PlayOneShot(dic[clipName]);
    }

    public void Play(AudioClip clip, bool main) {
        if (main) {
            audioSource.clip = clip;
            audioSource.Play();
        }
        else
            audioSource.PlayOneShot(clip);
    }
}
