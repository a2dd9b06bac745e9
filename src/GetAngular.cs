/*
 * Shows the rigidbody's angular velocity, scaled by 200, as three short strings: x under Pitch, y
 * under Row and z under Yaw.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetAngular : MonoBehaviour
{
	public Text text_Pitch;

	public Text text_Row;

	public Text text_Yaw;

	public Rigidbody rig_MAV;

	private Vector3 mav_angular;

	private void Update()
	{
		this.mav_angular = this.rig_MAV.angularVelocity * 200f;
		this.text_Pitch.text = this.Shorten(this.mav_angular.x);
		this.text_Row.text = this.Shorten(this.mav_angular.y);
		this.text_Yaw.text = this.Shorten(this.mav_angular.z);
	}

	private string Shorten(float value)
	{
		string str = value.ToString("0.#########");
		// Keeps only the first 4 characters, so -0.123 becomes "-0.1" and 12345.6 becomes "1234".
		return (str.Length > 4) ? str.Substring(0, 4) : str;
	}
}
