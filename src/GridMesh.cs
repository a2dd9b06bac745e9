/*
 * Keeps this object within 10 units of the target on each axis by jumping it in whole steps of 10,
 * so a repeating grid seems to follow the camera.
 */
using UnityEngine;

public class GridMesh : MonoBehaviour {

    public Transform target;
    Vector3 deltaPos;

    void Awake() {
        if (target == null) {
            target = GameObject.Find("Cam_Veh").transform;
        }
    }

    void Update() {
        deltaPos = transform.position - target.position;

        Vector3 pos = transform.position;
        for (int i = 0; i < 3; i++) {
            // An x offset of 23 takes two steps, moving x by -20 and leaving 3; each offset ends
            // strictly between -10 and 10.
            while (Mathf.Abs(deltaPos[i]) >= 10) {
                int direction = deltaPos[i] > 0 ? -1 : 1;
                deltaPos[i] += 10 * direction;
                pos[i] += 10 * direction;
            }
        }
        transform.position = pos;
    }
}
