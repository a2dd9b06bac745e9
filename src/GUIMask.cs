/*
 * Clips UI by height. It pushes the world-space top and bottom of this RectTransform, plus a fade
 * band fraction, into a shared material. It then assigns that material to every Image and Text
 * below it, including inactive ones. Awake applies the effect once from the material's own
 * settings and then removes the component. Update re-applies it each frame, including in the
 * editor because of ExecuteInEditMode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class GUIMask : MonoBehaviour {
    public Material mat;

    [Range(0, 0.5f)]
    public float delta;

    public bool affectInEditorMode = false;

    Image[] imgs;
    Text[] texts;
    Vector3[] corners;

    void Awake()
    {
        mat = Resources.Load<Material>("GUIMask");
        delta = mat.GetFloat("_DeltaHeight");
        RefreshEffect();
        Destroy(this);
    }

    void RefreshEffect()
    {
     
            corners = new Vector3[4];
            // Unity fills the corners as bottom-left, top-left, top-right, bottom-right, so index
            // 1 gives the top and index 0 the bottom.
            GetComponent<RectTransform>().GetWorldCorners(corners);
            mat.SetFloat("_Top", corners[1].y);
            mat.SetFloat("_Bottom", corners[0].y);
            mat.SetFloat("_DeltaHeight", delta);
            imgs = GetComponentsInChildren<Image>(true);

            texts = GetComponentsInChildren<Text>(true);

            // In edit mode without the flag, the material is reset to null so the UI renders with
            // its default material.
            if (affectInEditorMode || Application.isPlaying)
            {
                foreach (Image i in imgs)
                {
                    i.material = mat;
                }
                foreach (Text i in texts)
                {
                    i.material = mat;
                }
            }
            else
            {
                foreach (Image i in imgs)
                {
                    i.material = null;
                }
                foreach (Text i in texts)
                {
                    i.material = null;
                }
            }
        

    }

    void Update()
    {
        RefreshEffect();
    }

    void OnDrawGizmos()
    {
        // The red lines sit delta times the height inside each edge, e.g. a height of 200 and a
        // delta of 0.1 put them 20 units in.
        Vector3 deltaCorner = Vector3.up * delta * (corners[1].y - corners[0].y);
        Gizmos.color = Color.white;
        Gizmos.DrawLine(corners[0], corners[3]);
        Gizmos.DrawLine(corners[1], corners[2]);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(corners[0] + deltaCorner, corners[3] + deltaCorner);
        Gizmos.DrawLine(corners[1] - deltaCorner, corners[2] - deltaCorner);
    }

}
