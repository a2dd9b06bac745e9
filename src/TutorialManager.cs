/*
 * Shows a tutorial board that blocks other UI until the player clicks. Open reuses the existing
 * instance or loads the prefab. OnEnable moves the board beside the UI camera, disables the
 * colliders of the other enabled buttons and fixes the pointer line length. Any click or app press
 * then hides the object, and OnDisable undoes those changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
    static TutorialManager instance;

    Transform board;
    List<Collider> buttons;
    float lineLength_Saved;

    public static void Open() {
        if (instance) {
            instance.gameObject.SetActive(true);
        }
        else {
            Instantiate(Resources.Load<GameObject>("Tutorial/Tutorial"));
        }
    }

    void Awake() {
        instance = this;

        board = transform.GetChild(0);
    }

    void Update() {
        if (GvrController.ClickButtonDown || GvrController.AppButtonDown) {
            // Init moved the board out from under this object, so it must be taken back before
            // deactivating or it would stay visible.
            board.SetParent(transform);
            gameObject.SetActive(false);
        }
    }

    void Init() {
        Transform _parent;
        if (UIInit.instance.uiType == UIType.Game) {
            _parent = GameObject.Find("Cam_GameUI").transform;

            board.gameObject.layer = LayerMask.NameToLayer("GameUI");
        }
        else {
            _parent = GameObject.Find("Cam_MenuUI").transform;
            board.SetParent(_parent.parent);
        }
        board.SetParent(_parent.parent);
        board.localPosition = new Vector3(0, 0, 0);
        board.localEulerAngles = new Vector3(-90, -90, 0);
        board.localScale = Vector3.one *.5f;
    }

    void OnEnable() {
        Init();

        buttons = new List<Collider>();
        Button[] _buttons = FindObjectsOfType<Button>();
        foreach (var button in _buttons) {
            Collider col = button.GetComponent<Collider>();
            // Only colliders enabled at this moment are recorded, so ones already off stay off
            // after OnDisable; this object's own collider stays active.
            if (col && col.enabled && col != GetComponent<Collider>()) {
                buttons.Add(col);
                col.enabled = false;
                Animator anim = col.GetComponent<Animator>();
                if (anim) {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Normal")) {
                        // Buttons left in a state other than Normal are sent back to Normal after
                        // 0.3 seconds.
                        StartCoroutine(BackToNormal(anim));
                    }
                }
            }
        }

        GVRHandCtrl.mode = LineMode.FixedDistance;
        // The current length is saved so OnDisable can restore it.
        lineLength_Saved = GVRHandCtrl.Instance.lineLength;
        GVRHandCtrl.Instance.lineLength =  3.46f;
    }

    IEnumerator BackToNormal(Animator theAnimator) {
        yield return new WaitForSeconds(.3f);
        theAnimator.SetTrigger("Normal");
    }

    void OnDisable() {
        buttons.ForEach(obj => {
            obj.enabled = true;
        });

        GVRHandCtrl.mode = LineMode.DistanceToPlane;
        GVRHandCtrl.Instance.lineLength = lineLength_Saved;
    }
}
