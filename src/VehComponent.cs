/*
 * Selectable vehicle part. Awake finds its camSocket and HighLight children. Aiming at it turns
 * the highlight on, and leaving or deactivating it turns the highlight off. The setter acts only
 * on change, so the "Aim" sound plays once per new aim even though OnStay runs every frame.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class VehComponent : GVRSelectable
{
    [HideInInspector]
    public Transform camSocket;
    [HideInInspector]
    public GameObject highLightGO;
    bool _highLight;

    [HideInInspector]
    public bool isAlive = true;
    
    public bool highLight
    {
        get { return _highLight; }
        set
        {
            if (_highLight != value)
            {
                _highLight = value;
                if (value)
                {
                    UIAudioManager.instance.Play("Aim");
                    highLightGO.SetActive(true);
                }
                else
                {
                    highLightGO.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Hides the base Awake, so the base call is what keeps the layer assignment the cursor needs.
    /// </summary>
    new void Awake()
    {
        base.Awake();
        camSocket = transform.FindChild("camSocket");
        highLightGO = transform.FindChild("HighLight").gameObject;
    }

    public override void OnStay()
    {
        base.OnStay();
        highLight = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        highLight = false;
    }

    public IEnumerator SetActiveDelay(bool value, float delay)
    {

        yield return new WaitForSeconds(delay);

        // Skipped for parts that a newer IntroduceManager list has replaced.
        if (isAlive)
        {
            SetActive(value);
        }
    }

    public override void SetActive(bool value)
    {
        base.SetActive(value);
        if (!value)
        {
            highLight = false;
        }
    }

}
