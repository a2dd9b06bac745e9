/*
 * Plain-object singleton around the skybox material. FadeToBlur waits delay seconds, then moves
 * _MipLevel linearly from its current value to the target over duration seconds. Callers must run
 * it with their own StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridBoxManager
{
    public Material gridMat;

    public static GridBoxManager instance;
    public GridBoxManager(Material skybox)
    {
        gridMat = skybox;
        instance = this;
    }

    public IEnumerator FadeToBlur(float targetValue,float delay, float duration)
    {
        float startValue = gridMat.GetFloat("_MipLevel");
        yield return new WaitForSeconds(delay);

        float deltaPS = 1.0f / duration;
        for (float i = 0; i < 1; i += Time.deltaTime * deltaPS)
        {
            gridMat.SetFloat("_MipLevel",  startValue+i*(targetValue-startValue));
            yield return 0;
        }
        gridMat.SetFloat("_MipLevel", targetValue);
    }
}
