using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the whole view through one black image: FadeOut takes it to opaque black and FadeIn to
/// clear, over the given seconds of scaled time.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;

    public Image fade;

    void Awake()
    {
        instance = this;
    }

    public static void FadeOut(float time)
    {
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.Fade(1, time));
    }

    public static void FadeIn(float time)
    {
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.Fade(0, time));
    }

    IEnumerator Fade(float targetAlpha, float time)
    {
        float startAlpha = fade.color.a;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            SetFade(Mathf.Lerp(startAlpha, targetAlpha, t / time));
            yield return 0;
        }
        SetFade(targetAlpha);
    }

    public void SetFade(float alpha)
    {
        fade.color = new Color(0, 0, 0, alpha);
    }
}
