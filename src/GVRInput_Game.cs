/*
 * Turns Daydream controller input into PlayMaker FSM variables that drive the player. Touchpad
 * zones become DPad_H, DPad_V, R2 and L2 through callbacks inherited from GVRInput_Experience, and
 * controller orientation becomes rotateInput. Update copies GvrController.Orientation onto this
 * transform, then CalibrationCtrl projects its axes against Reference; once the controller has
 * been held near level for over a second, canRotate is set and PitchRowYaw starts publishing
 * rotateInput, which GameMission and Handle read. GameOver zeroes the values and blocks further
 * touch and rotation handling through isgameOver.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GVRInput_Game : GVRInput_Experience
{
	/// <summary>
	/// Assigned in Awake so other components can reach this object from their Start; if several
	/// exist, the last one to wake is kept.
	/// </summary>
	public static GVRInput_Game Instance;

	public PlayMakerFSM control;

	/// <summary>
	/// Zone chosen by the latest touch; it keeps its value when a touch lands outside every zone,
	/// so the previous zone's values are re-applied.
	/// </summary>
	private TouchPos touchPos;

	/// <summary>
	/// Set while a touch has written values, so DpadTouchUped resets them only once per touch.
	/// </summary>
	private bool touched;

	private Vector3 forwardOnPlane;

	private Vector3 downOnPlane;

	/// <summary>
	/// x comes from f_Row, y from f_Yaw and z from f_Pitch; each is zero while its rotate_ flag is
	/// off.
	/// </summary>
	public Vector3 rotateInput;

	private Vector3 calibrationOffset;

	public Transform Reference;

	public bool isgameOver;

	public bool needCalibrationCtrl;

	public bool canRotate;

	public bool rotate_Piatch;

	public bool rotate_Row;

	public bool rotate_Yaw;

	public bool canMove;

	public bool move_Forward_Back;

	public bool move_Up_Down_Left_Rifgt;

	public Text text_CalibrationController;

	public GameObject handle;

	/// <summary>
	/// Seconds the controller has stayed continuously inside the calibration window.
	/// </summary>
	private float t;

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
		// Reads UIInit.instance, so UIInit's Awake must already have run; handle is the first
		// child of HandControlHandle.
		this.handle = UIInit.instance.HandControlHandle.GetChild(0).gameObject;
	}

	protected override void Start()
	{
		base.Start();
		this.InitGamePadEvents();
	}

	protected override void Update()
	{
		base.Update();
		// Orientation is copied before calibration and rotation, so both read this frame's pose,
		// and the frame in which canRotate turns true also publishes rotateInput.
		base.transform.rotation = GvrController.Orientation;
		if (this.needCalibrationCtrl)
		{
			this.CalibrationCtrl();
		}
		if (this.canRotate)
		{
			this.PitchRowYaw();
		}
	}

	private void InitGamePadEvents()
	{
		this.DpadTouchingEvent = this.DpadTouched;
		// DpadClickEvent is bound only if move_Forward_Back or canMove is already true at Start;
		// flags changed later do not bind it.
		if (this.move_Forward_Back || this.canMove)
		{
			this.DpadClickEvent = this.DpadClicked;
		}
		this.DpadTouchUpEvent = this.DpadTouchUped;
		this.InitValue();
	}

	private void InitValue()
	{
		this.SetValue("DPad_H", 0f);
		this.SetValue("DPad_V", 0f);
		this.SetValue("R2", 0f);
		this.touchPos = TouchPos.NONE;
	}

	private void ClearGamePadEvents()
	{
		this.DpadTouchingEvent = null;
		this.DpadClickEvent = null;
		this.DpadTouchUpEvent = null;
	}

	private void DpadTouched()
	{
		if (!this.isgameOver)
		{
			// Touch coordinates run 0 to 1 on both axes, and the code treats small y as Up and
			// large y as Down.
			Vector2 touchPos = GvrController.TouchPos;
			if (this.move_Up_Down_Left_Rifgt && this.canMove)
			{
				// Edge zones: the middle band of x with y below 0.3 is Up and y above 0.7 is Down;
				// the middle band of y with x below 0.3 is Left and x above 0.7 is Right. For
				// example, (0.5, 0.1) gives Up, while a corner such as (0.1, 0.1) matches no zone.
				if (touchPos.x > 0.3f && touchPos.x < 0.7f)
				{
					if (touchPos.y > 0f && touchPos.y < 0.3f)
					{
						this.touchPos = TouchPos.Up;
					}
					else if (touchPos.y > 0.7f && touchPos.y < 1f)
					{
						this.touchPos = TouchPos.Dowm;
					}
				}
				if (touchPos.y > 0.3f && touchPos.y < 0.7f)
				{
					if (touchPos.x > 0f && touchPos.x < 0.3f)
					{
						this.touchPos = TouchPos.Left;
					}
					else if (touchPos.x > 0.7f && touchPos.x < 1f)
					{
						this.touchPos = TouchPos.Right;
					}
				}
				this.Dir_Up_Down_Left_Right();
			}
			if (this.move_Forward_Back)
			{
				// The centre square from 0.35 to 0.65 means forward only while the pad is not
				// pressed; a press there is turned into back by DpadClicked.
				if (touchPos.y > 0.35f && touchPos.y < 0.65f && touchPos.x > 0.35f && touchPos.x < 0.65f && !GvrController.ClickButton)
				{
					this.touchPos = TouchPos.forward;
				}
				this.Dir_Forward_Back();
			}
		}
	}

	private void Dir_Up_Down_Left_Right()
	{
		this.touched = true;
		if (this.touchPos == TouchPos.Up)
		{
			this.SetValue("DPad_V", 1f);
			this.SetValue("DPad_H", 0f);
			this.SetValue("R2", 0f);
		}
		else if (this.touchPos == TouchPos.Dowm)
		{
			this.SetValue("DPad_V", -1f);
			this.SetValue("DPad_H", 0f);
			this.SetValue("R2", 0f);
		}
		else if (this.touchPos == TouchPos.Left)
		{
			this.SetValue("DPad_H", -1f);
			this.SetValue("DPad_V", 0f);
			this.SetValue("R2", 0f);
		}
		else if (this.touchPos == TouchPos.Right)
		{
			this.SetValue("DPad_H", 1f);
			this.SetValue("DPad_V", 0f);
			this.SetValue("R2", 0f);
		}
	}

	private void Dir_Forward_Back()
	{
		this.touched = true;
		if (this.touchPos == TouchPos.forward)
		{
			this.SetValue("R2", 1f);
			this.SetValue("L2", 0f);
			this.SetValue("DPad_V", 0f);
			this.SetValue("DPad_H", 0f);
		}
		else if (this.touchPos == TouchPos.back)
		{
			this.SetValue("L2", 1f);
			this.SetValue("R2", 0f);
			this.SetValue("DPad_V", 0f);
			this.SetValue("DPad_H", 0f);
		}
	}

	private void DpadTouchUped()
	{
		// Resets only after the finger has lifted and a touch had set values, and it also clears
		// L2, which InitValue leaves as it was.
		if (!GvrController.IsTouching && this.touched && !this.isgameOver)
		{
			this.touched = false;
			this.touchPos = TouchPos.NONE;
			this.SetValue("DPad_H", 0f);
			this.SetValue("DPad_V", 0f);
			this.SetValue("R2", 0f);
			this.SetValue("L2", 0f);
		}
	}

	private void DpadClicked()
	{
		Vector2 touchPos = GvrController.TouchPos;
		if (touchPos.y > 0.35f && touchPos.y < 0.65f && touchPos.x > 0.35f && touchPos.x < 0.65f && !this.isgameOver && GvrController.ClickButton)
		{
			this.touchPos = TouchPos.back;
		}
	}

	private void SetValue(string _name, float _value)
	{
		// Reads first and writes only on a change, so repeated frames in the same zone leave the
		// FSM variable alone.
		if (this.control.FsmVariables.FindFsmFloat(_name).Value != _value)
		{
			this.control.FsmVariables.FindFsmFloat(_name).Value = _value;
		}
	}

	private void SetBool(string _name, bool _state)
	{
		this.control.FsmVariables.FindFsmBool(_name).Value = _state;
	}

	private void PitchRowYaw()
	{
		if (!this.isgameOver)
		{
			this.rotateInput = new Vector3(this.f_Row, this.f_Yaw, this.f_Pitch);
		}
	}

	/// <summary>
	/// Reads state refreshed only by CalibrationCtrl, so the value stops changing while
	/// needCalibrationCtrl is false.
	/// </summary>
	private float f_Row
	{
		get
		{
			if (this.rotate_Row)
			{
				return this.downOnPlane.x;
			}
			return 0f;
		}
		set
		{
		}
	}

	private float f_Yaw
	{
		get
		{
			if (this.rotate_Yaw)
			{
				return this.forwardOnPlane.x;
			}
			return 0f;
		}
		set
		{
		}
	}

	private float f_Pitch
	{
		get
		{
			if (this.rotate_Piatch)
			{
				return this.forwardOnPlane.z;
			}
			return 0f;
		}
		set
		{
		}
	}

	private void CalibrationCtrl()
	{
		// Both projections keep their world-space components, so the x and z read later are world
		// axes rather than axes local to Reference.
		this.forwardOnPlane = Vector3.ProjectOnPlane(base.transform.forward, this.Reference.up);
		this.downOnPlane = Vector3.ProjectOnPlane(-base.transform.up, this.Reference.forward);
		this.calibrationOffset = new Vector3(this.forwardOnPlane.z, this.downOnPlane.x, this.forwardOnPlane.x);
		// After calibration the projections keep updating for PitchRowYaw, but the timer logic is
		// skipped.
		if (this.canRotate)
		{
			return;
		}
		// All three components must stay under 0.4 in magnitude for more than 1 second in a row;
		// one frame outside resets t, so 0.5 s inside followed by a miss starts the count again.
		if (Mathf.Abs(this.calibrationOffset.x) < 0.4f && Mathf.Abs(this.calibrationOffset.y) < 0.4f && Mathf.Abs(this.calibrationOffset.z) < 0.4f)
		{
			this.t += Time.deltaTime;
			if (this.t > 1f)
			{
				this.canRotate = true;
				if (this.canMove)
				{
					this.move_Up_Down_Left_Rifgt = true;
					this.move_Forward_Back = true;
				}
				// The success text is destroyed after 2 seconds so it stays visible briefly; the
				// Square FSM flag is set only when this text is assigned.
				if (this.text_CalibrationController != null)
				{
					UnityEngine.Object.Destroy(this.text_CalibrationController.gameObject, 2f);
					this.text_CalibrationController.text = "Calibration Success!";
					this.control.FsmVariables.FindFsmBool("Square").Value = true;
				}
			}
		}
		else
		{
			this.t = 0f;
		}
	}

	public void InitHandleTransform()
	{
		this.ClearGamePadEvents();
		// A timeScale of 0 also makes Time.deltaTime zero, which halts timers such as the
		// calibration count.
		Time.timeScale = 0f;
	}

	public void GameOver()
	{
		this.InitValue();
		this.isgameOver = true;
		// Shows the pointer line on the handle once the game is over.
		this.handle.GetComponent<LineRenderer>().enabled = true;
	}
}
