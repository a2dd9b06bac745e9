/*
 * Timeline browser: each entry id, starting at 1, selects a frame on a movie texture atlas shown
 * on the renderers under "MovieScreen", plus a title, instruction text and a year on the time
 * ruler. Holding the touchpad's right or left half steps the id up or down with key-repeat timing.
 * Setting id starts a Lerp coroutine that slides the atlas offset, fades the text in and moves the
 * ruler year, replacing any Lerp still running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class HistoryManager : MonoBehaviour {

    float step_U, step_V;
    Vector2 targetUV; 

    List<Material> mats;

    CanvasGroup textGroup;
    Text title;
    Text instruction;

    public AudioClip turnPageSFX;
    TimeRuler timeRuler;

    [SerializeField]
    int _id;
    int row = 8;
    int column = 4;

    public float lerpTime = 1;
    public bool lerping = false;
    public AnimationCurve curve_ImageMove;
    public AnimationCurve curve_ImageBrightness;
    public AnimationCurve curveText;

    public Texture[] texMovies;
    public string[] titles;
    public string[] instructions;
    public int[] years;

    void OnEnable() {
        mats = new List<Material>();
        // Reading .material gives each renderer its own material, so offsets and brightness are
        // set per renderer in every loop over mats.
        foreach (MeshRenderer m in GameObject.Find("MovieScreen").transform.GetComponentsInChildren<MeshRenderer>()) {
            mats.Add(m.material);
        }

        textGroup = GameObject.Find("textGroup").GetComponent<CanvasGroup>();
        title = textGroup.transform.FindChild("Text_Title").GetComponent<Text>();
        instruction = textGroup.transform.FindChild("Text_Instruction").GetComponent<Text>();

        step_U = 1f / column;
        step_V = 1f / row;
        // Start UV is the top-left cell, (0, 0.875) for 8 rows; id 1 maps to that same cell, so
        // the first assignment below snaps without animation. The text is set first because Lerp
        // replaces text only when the UV changes.
        targetUV = Vector2.up * (float)(row - 1) / row;

        ReplaceText(1);

        id = 1;
        ClearButtonStay();
        GVRCursor.instance.FadeOut(0.2f);
        timeRuler = TimeRuler.instance;
    }

    private int id {
        get {
            return _id;
        }
        set {
            // Ids outside 1..titles.Length are ignored, which also stops repeat stepping at both
            // ends.
            if (value > titles.Length || value < 1) {
                return;
            }
            if (lerping) {
                StopAllCoroutines();
                StartCoroutine(Lerp(value, true));
            } else {
                StartCoroutine(Lerp(value));
            }
            _id = value;
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator Lerp(int value, bool forceLerp = false) {
        lerping = true;

        Vector2 startUV = targetUV;

        // Each atlas holds 32 frames (8 rows by 4 columns). Example: value 6 gives frame 6, x =
        // 1*0.25 + 5/4 = 1.25, y = (7 - 1)*0.125 - 0 = 0.75; the integer-division terms add whole
        // units.
        int frame = 1 + (value - 1) % 32; //1~32
        targetUV = new Vector2((frame - 1) % column * step_U + (value-1) / column, (row - 1 - (frame - 1) / column) * step_V - (value - 1) / 32);
        mats.ForEach(mat => mat.SetTextureOffset("_Tex_Movie", startUV));

        // The atlas is switched before animating: ids 1-32 use texMovies[0], 33-64 use
        // texMovies[1], and so on.
        texID = (value - 1) / 32;

        mats.ForEach(mat => mat.SetTextureOffset("_Tex_Movie", new Vector2(mat.GetTextureOffset("_Tex_Movie").x, targetUV.y)));

        float i = 0;
        float deltaPerSecond = 1f / lerpTime;

		if (targetUV != startUV) {
            UIAudioManager.instance.Play(turnPageSFX, true);
            ReplaceText(value);

			while (i < 1) {
				i += deltaPerSecond * Time.deltaTime;

                if (textGroup) {
                    textGroup.alpha = curveText.Evaluate(i);
                    Vector3 tempV3 = textGroup.transform.localPosition;
                    tempV3.x = (1f - curveText.Evaluate(i)) * 0.5f;
                    textGroup.transform.localPosition = tempV3;
                }

                var startYear = timeRuler.year;
                // The start is re-read every frame, so the year eases toward the target instead of
                // moving linearly.
                timeRuler.year = Mathf.Lerp(startYear, years[value-1], i);

                // Curves are sampled at 2*i, so their time range 0 to 2 is covered over one
                // lerpTime.
                mats.ForEach(mat => mat.SetTextureOffset("_Tex_Movie", new Vector2(Mathf.Lerp(startUV.x, targetUV.x, curve_ImageMove.Evaluate(2 * i)), mat.GetTextureOffset("_Tex_Movie").y)) );
                mats.ForEach(mat => mat.SetFloat("_Brightness", curve_ImageBrightness.Evaluate(2 * i)));

				yield return 0;
			}      
		}

        mats.ForEach(mat => mat.SetTextureOffset("_Tex_Movie", targetUV));
        mats.ForEach(mat => mat.SetFloat("_Brightness", 1));

        if (textGroup) {
            textGroup.alpha = 1;
        }

        lerping = false;
    }

    int _texID = -1;
    int texID {
        get {
            return _texID;
        }
        set {
            // _texID starts at -1, so the first assignment always sets the texture; later ones set
            // it only when the atlas changes.
            if (_texID != value) {
                mats.ForEach(mat => mat.SetTexture("_Tex_Movie", texMovies[value]) );
                _texID = value;
            }
        }
    }

    void ReplaceText(int value) {
        if (textGroup) {
            title.text = titles[value - 1].Replace("!", "\n");
            instruction.text = instructions[value - 1].Replace("!", "\n");
        }
    }

    float stayRight = 0, stayLeft = 0, nextShoot = 0;
    public float CD_Long = 0.7f;
    public float CD_Short = 0.15f;
    public float TimeToBeFaster = 2;
    void ClearButtonStay() {
        stayRight = stayLeft = nextShoot = 0;
    }

    void Update() {
        if (GvrController.ClickButtonDown) {
            if (GvrController.TouchPos.x >= 0.5f) {
                stayRight += Time.deltaTime;
            }
            else {
                stayLeft += Time.deltaTime;
            }
        }

        if (GvrController.ClickButtonUp) {
            ClearButtonStay();
        }

        if (stayLeft != 0) {
            stayLeft += Time.deltaTime;
            // nextShoot starts at 0, so a press steps at once; further steps come every CD_Long
            // until the hold passes TimeToBeFaster, then every CD_Short. With the defaults, steps
            // fall at roughly 0, 0.7, 1.4, 2.1, 2.25 and 2.4 seconds.
            if (stayLeft > nextShoot) {
                id--;
                if (stayLeft < TimeToBeFaster) {
                    nextShoot += CD_Long;
                }
                else {
                    nextShoot += CD_Short;
                }
            }
        }

        if (stayRight != 0) {
            stayRight += Time.deltaTime;
            if (stayRight > nextShoot) {
                id++;
                if (stayRight < TimeToBeFaster) {
                    nextShoot += CD_Long;
                }
                else {
                    nextShoot += CD_Short;
                }
            }
        }
    }

}
