/*
 * Controller-alignment intro: the handle model mirrors the controller's orientation each frame,
 * while a coroutine guides the player to match a reference model and then press the touchpad. A
 * local step counter tracks progress, and each wait loop polls once per frame. After the click the
 * text fades, the screen fades to black, a server counter is updated when a server manager exists,
 * and the title loading scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GVRControllerConfirm : MonoBehaviour {

    public Text confirmText;
    public Transform controllerHandle;
    public Transform referenceHandle;
    public ParticleSystem particle;
    public SpriteRenderer translation;  

	void Start () {
        // Scene objects are found by exact name, so renaming any of them in the scene breaks these
        // lookups.
        confirmText = GameObject.Find("confirmText").GetComponent<Text>();
        controllerHandle = GameObject.Find("Mode_Handle").transform;
        referenceHandle = GameObject.Find("Mode_Reference").transform;
        particle = GameObject.Find("particle").GetComponent<ParticleSystem>();
        translation = GameObject.Find("translation").GetComponent<SpriteRenderer>();
        StartCoroutine(Confirm());
    }

    void Update()
    {
        controllerHandle.rotation = GvrController.Orientation;
    }

    IEnumerator Confirm()
    {

        #region -----------------(Text Info)-----------------
        confirmText.text =
        "Align your controller to start ...\n" +
        "<size=10>\n"+
        "Press and hold the Home Button for 2 seconds to recenter your view at anytime\n"+
        "</size>";
        #endregion

        #region -----------------(Get Controller & Reference Position)-----------------
        Transform controller = controllerHandle.GetChild(0);
        Transform reference = referenceHandle.GetChild(0);
        int step = 0;
        #endregion

        // Not awaited: the fade-in from black runs alongside the scale pop below.
        StartCoroutine(Fade(1, 0));

        yield return new WaitForSeconds(0.5f);
        // Pop effect: grow at 8 units per second to 1.2, shrink at 5 per second back to 1, then
        // snap to exactly 1 to remove overshoot.
        while (this.transform.localScale.x < 1.2)
        {
            this.transform.localScale += Vector3.one * Time.deltaTime * 8;
            yield return 0;
        }
        while (this.transform.localScale.x > 1f)
        {
            this.transform.localScale -= Vector3.one * Time.deltaTime * 5;
            yield return 0;
        }
        this.transform.localScale = Vector3.one;

        step = 1;
        while (step == 1)
        {
            // Dot products of unit vectors are cosines, so 0.98 allows about 11.5 degrees of
            // forward deviation and 0.99 about 8.1 degrees on the up axis.
            if (Vector3.Dot(reference.forward, controller.forward) >= 0.98f
             && Vector3.Dot(reference.up, controller.up) >= 0.99f)
            {
                step = 2;
            }
            yield return 0;
        }
        particle.Play();
        UIAudioManager.instance.Play("Aim");
        reference.gameObject.SetActive(false);
        #region -----------------(Text Info)-----------------
        confirmText.text =
        "Press the Touchpad to start ...\n"+
        "<size=10>\n" +
        "For best experience, please use a pair of headphones\n" +
        "</size>";
        #endregion
        Debug.Log("....................");

        GameObject.Find("Mode_Handle").transform.GetChild(1).gameObject.SetActive(true);

        while (step == 2)
        {
            if (GvrController.ClickButtonDown)
            {
                step = 3;
            }
            yield return 0;
        }
        var sh = particle.shape;
        sh.arc = 360;
        particle.Emit(40);
        UIAudioManager.instance.Play("Click");
        confirmText.GetComponent<Animation>().enabled = false;
        controllerHandle.GetComponent<Animation>().Play();
        // Alpha drops by deltaTime per frame, so from full opacity the text vanishes in about one
        // second.
        while (step == 3)
        {
            confirmText.color -= new Color(0, 0, 0, Time.deltaTime);
            if (confirmText.color.a <= 0)
            {
                step = 4;
            }
            yield return 0;
        }

        // Awaited, so the scene loads only once the screen is fully black.
        yield return StartCoroutine(Fade(0, 1));

        if (ServerManager.Instance)
        {
            ServerManager.Instance.Server_UpdateData(DataType.HandleCorrection_Out, "1");
        }
        SceneManager.LoadScene("Map_LoadingScreen_01_TitleScreen");
        Destroy(this.gameObject);
    }

    IEnumerator Fade(float startAlpha, float targetAlpha)
    {
        translation.enabled = true;
        translation.color = new Color(0, 0, 0, startAlpha);
        Color targetColor = new Color(0, 0, 0, targetAlpha);
        // Exponential approach at rate 3 never quite reaches the target, so the 0.05 tolerance
        // ends the loop and the exact color is set afterwards. A fully transparent sprite is then
        // disabled.
        while (Mathf.Abs(translation.color.a - targetAlpha) > 0.05f)
        {
            translation.color = Color.Lerp(translation.color, targetColor, Time.deltaTime * 3);
            yield return 0;
        }
        translation.color = targetColor;
        if (targetAlpha == 0)
        {
            translation.enabled = false;
        }
    }
}
