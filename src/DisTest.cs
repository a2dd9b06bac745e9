/*
 * Picks a zoom level for dockCam from the distance between player and baseStation and shows its
 * label in text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisTest : MonoBehaviour
{
	public float dis;

	public Transform player;

	public Transform baseStation;

	public Camera dockCam;

	public Text text;

	private void Update()
	{
		this.dis = Vector3.Distance(this.baseStation.position, this.player.position);
		// Each branch writes only when the field of view differs, so a steady distance causes no
		// writes; for example, dis 30 falls in the 25 to 50 band and sets 2 with "ZOOM X2".
		if (this.dis >= 50f && this.dockCam.fieldOfView != 1f)
		{
			this.dockCam.fieldOfView = 1f;
			this.text.text = "ZOOM X1";
		}
		else if (this.dis < 50f && this.dis >= 25f && this.dockCam.fieldOfView != 2f)
		{
			this.dockCam.fieldOfView = 2f;
			this.text.text = "ZOOM X2";
		}
		else if (this.dis < 25f && this.dis >= 10f && this.dockCam.fieldOfView != 5f)
		{
			this.dockCam.fieldOfView = 5f;
			this.text.text = "ZOOM X3";
		}
		else if (this.dis < 10f && this.dockCam.fieldOfView != 10f)
		{
			this.dockCam.fieldOfView = 14f;
			this.text.text = "ZOOM X4";
		}
	}
}
