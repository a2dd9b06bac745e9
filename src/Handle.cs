/*
 * Each frame converts rotateInput from the GVRInput_Game on this object into discrete PlayMaker
 * inputs: z sets LStick_V, x sets LStick_H, and y raises R1 or L1. Nothing is written once the
 * game is over.
 */
using UnityEngine;

public class Handle : MonoBehaviour
{
	public PlayMakerFSM control;

	private GVRInput_Game gvr_Input;

	private float f_offset = 0.4f;

	private void Start()
	{
		this.gvr_Input = base.GetComponent<GVRInput_Game>();
	}

	private void Update()
	{
		this.RotateSelf();
	}

	private void RotateSelf()
	{
		if (this.gvr_Input.isgameOver)
		{
			return;
		}
		// The thresholds are asymmetric: z above 0.6 gives -1, z below -0.2 gives 1, and z = 0.1
		// falls between them and gives 0.
		if (this.gvr_Input.rotateInput.z > this.f_offset + 0.2f)
		{
			this.control.Fsm.GetFsmFloat("LStick_V").Value = -1f;
		}
		else if (this.gvr_Input.rotateInput.z < -this.f_offset + 0.2f)
		{
			this.control.Fsm.GetFsmFloat("LStick_V").Value = 1f;
		}
		else
		{
			this.control.Fsm.GetFsmFloat("LStick_V").Value = 0f;
		}
		// Uses plus or minus 0.7, so x = 0.5 leaves LStick_H at 0.
		if (this.gvr_Input.rotateInput.x > this.f_offset + 0.3f)
		{
			this.control.Fsm.GetFsmFloat("LStick_H").Value = -1f;
		}
		else if (this.gvr_Input.rotateInput.x < -this.f_offset - 0.3f)
		{
			this.control.Fsm.GetFsmFloat("LStick_H").Value = 1f;
		}
		else
		{
			this.control.Fsm.GetFsmFloat("LStick_H").Value = 0f;
		}
		// Uses plus or minus 0.6; setting one bool leaves the other as it was, and both clear only
		// in the middle band.
		if (this.gvr_Input.rotateInput.y > this.f_offset + 0.2f)
		{
			this.control.Fsm.GetFsmBool("R1").Value = true;
		}
		else if (this.gvr_Input.rotateInput.y < -this.f_offset - 0.2f)
		{
			this.control.Fsm.GetFsmBool("L1").Value = true;
		}
		else
		{
			this.control.Fsm.GetFsmBool("R1").Value = false;
			this.control.Fsm.GetFsmBool("L1").Value = false;
		}
	}
}
