/*
 * On enable, starts the grid blur fade with timings from the EDUMainManager on the same
 * GameObject, and fades the cursor in over half a second once the main manager reports that
 * preloading is done.
 */
using UnityEngine;
using System.Collections;

public class EDUHomeManager : MonoBehaviour {

    public static EDUHomeManager instance;

    [Range(1, 20)]
    public float buttonsFadeSpeed = 10;
    public float MipLevelFadeTime = 2;

	void Awake () {
        instance = this;
	}

    void OnEnable() {
        StartCoroutine(WaitForEnableCursor());
        StartCoroutine(GridBoxManager.instance.FadeToBlur(1, GetComponent<EDUMainManager>().levelsFadeTime, MipLevelFadeTime));
    }

    IEnumerator WaitForEnableCursor() {
        yield return 0;
        while (!EDUMainManager.instance.Preloaded) {
            yield return 0;
        }
        GVRCursor.instance.FadeIn(0.5f);
        GVRCursor.instance.working = true;
    }
}
