/*
 * Positions the laser on the left or right side of the controller model, once at start, using the
 * platform's handedness setting.
 */
using UnityEngine;

//知道用户习惯哪只手
public class GVRHandedness : MonoBehaviour
{
    /// <summary>
    /// The two offsets differ only in the sign of x, mirroring the laser across the body.
    /// </summary>
    Vector3 v3_LeftHand = new Vector3(-0.2f, -0.57f, 0.33f);
    Vector3 v3_RightHand = new Vector3(0.2f, -0.57f, 0.33f);
    void Start()
    {
        Handedness();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Handedness()
    {
        // The laser is assumed to be the first child.
        LineRenderer laser = transform.GetChild(0).GetComponent<LineRenderer>();
        if (GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Left)
        {
            // 左手
            laser.transform.localPosition = v3_LeftHand;
            laser.SetPosition(0, v3_LeftHand);
            laser.SetPosition(1, v3_LeftHand + Vector3.forward);

            GameObject Mode_Parent_Obj = GameObject.Find("Mode_Parent");
            Transform Mode_Parent = Mode_Parent_Obj ? Mode_Parent_Obj.transform : null;

            if (Mode_Parent)
            {
                Vector3 Self_Position_Vector3 = Mode_Parent.localPosition;
                // Negates the local x, e.g. 0.3 becomes -0.3. Because this runs only in Start, the
                // flip is applied once.
                Mode_Parent.localPosition = new Vector3(-Self_Position_Vector3.x, Self_Position_Vector3.y, Self_Position_Vector3.z);
            }
        }
        else if (GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Right || GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Error)
        {
            // 右手或者出问题都默认右手
            laser.transform.localPosition = v3_RightHand;
            laser.SetPosition(0, v3_RightHand);
            laser.SetPosition(1, v3_RightHand + Vector3.forward);
        }
    }
}
