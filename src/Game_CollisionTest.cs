/*
 * Switches this Rigidbody's mass between 1 and 8 depending on contact: mass stays 1 while touching
 * anything and becomes 8 once contact has been absent for over 0.3 seconds; the gizmo shows
 * contact as green or red.
 */
using UnityEngine;

public class Game_CollisionTest : MonoBehaviour {

	Rigidbody rig;

	bool _hit;
	public bool hit
    {
		get
        {
			return _hit;
        }
		set
        {
			if(_hit != value)
            {
				_hit = value;
            }
        }
    }

    void Awake()
    {
		rig = GetComponent<Rigidbody>();
    }

    void OnCollisionExit(Collision col)
    {
		hit = false;
	}

	void OnCollisionStay(Collision col)
    {
		hit = true;
	}

	/// <summary>
	/// Seconds since contact was last reported; any OnCollisionStay frame resets it, e.g. at 60 fps
	/// roughly 19 contact-free frames push it past 0.3.
	/// </summary>
	float keepLeaving;

	void Update()
    {
		if(hit)
        {
			keepLeaving = 0f;
		}
		else
        {
			keepLeaving += Time.deltaTime;
		}
		if(keepLeaving > 0.3f)
        {
			rig.mass = 8f;
		}
		else
        {
			rig.mass = 1f;
        }
    }

	public Mesh mesh;

	void OnDrawGizmos()
    {
		Gizmos.color = hit ? Color.green : Color.red;
		Gizmos.DrawMesh(mesh, transform.position, transform.rotation, Vector3.one);
    }

}
