/*
 * Runs a sequence of training missions. Each Update calls the current mission's action, which uses
 * Invoke to reach the method named "Mission" plus its code; those methods time how long one axis
 * of GVRInput_Game.rotateInput stays past 0.4. After more than 3 seconds, FinishMission marks the
 * mission done and selects the next code, and missions 4, 6 and 8 also switch which rotation axes
 * GVRInput_Game reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMission : MonoBehaviour
{
	public Text missionText;

	public int currentMissionCode;

	public Rigidbody rig_Player;

	public List<Mission> missions = new List<Mission>();

	private Vector3 angularV;

	/// <summary>
	/// Threshold compared against one rotateInput component, with a positive or negative sign
	/// depending on the mission.
	/// </summary>
	private float maxangles = 0.4f;

	private Mission currentMission;

	private Transform transform_DisplayMid;

	private GVRInput_Game gvrInput;

	private Mission mission;

	private float t;

	/// <summary>
	/// Grows only while the axis is past the threshold and is not reset when the input drops back,
	/// so the 3 seconds may add up over several holds.
	/// </summary>
	public float mission_Time;

	private void Start()
	{
		this.transform_DisplayMid = GameObject.Find("Canvas_Display_Mid").transform;
		// Moves the first child under Canvas_Display_Mid, 20 units up in local space.
		Transform child = base.transform.GetChild(0);
		child.SetParent(this.transform_DisplayMid);
		child.localPosition = new Vector3(0f, 20f, 0f);
		// Relies on GVRInput_Game's Awake having already set Instance.
		this.gvrInput = GVRInput_Game.Instance;
		this.AddMission();
		// The inspector value of currentMissionCode picks the starting mission.
		this.DoMission(this.currentMissionCode);
	}

	private void AddMission()
	{
		this.missions.Add(this.InitMission(1, "Control the speed between 0.3-0.4 when docking to the box"));
		this.missions.Add(this.InitMission(2, "Control the speed between 0.3-0.4 when docking to the MTV"));
		this.missions.Add(this.InitMission(3, "Pitch forward 3s"));
		this.missions.Add(this.InitMission(4, "Pitch backward 3s"));
		this.missions.Add(this.InitMission(5, "Row left 3s"));
		this.missions.Add(this.InitMission(6, "Row right 3s"));
		this.missions.Add(this.InitMission(7, "Yaw left 3s"));
		this.missions.Add(this.InitMission(8, "Yaw right 3s"));
		this.missions.Add(this.InitMission(9, "Try to dock to the MTV"));
	}

	private void DoMission(int _missionCode)
	{
		this.currentMissionCode = _missionCode;
		// Scans the whole list; with no match currentMission is left as the just-completed
		// mission, so Missioning does nothing further.
		this.missions.ForEach(delegate(Mission item)
		{
			if (item.missionCode == _missionCode)
			{
				this.missionText.text = item.missionText;
				this.currentMission = item;
			}
		});
	}

	private Mission InitMission(int _missionCode, string _missionText)
	{
		// The mission field is only scratch storage; each call still creates a fresh Mission.
		this.mission = new Mission();
		this.mission.isCompleted = false;
		this.mission.missionCode = _missionCode;
		this.mission.missionText = _missionText;
		this.mission.Action_DoingMission = this.Missioning;
		return this.mission;
	}

	private void Update()
	{
		if (this.rig_Player)
		{
			this.angularV = this.rig_Player.angularVelocity * 200f;
		}
		if (this.currentMission != null)
		{
			// Every mission shares the same action, Missioning.
			this.currentMission.Action_DoingMission();
		}
	}

	private void Missioning()
	{
		if (!this.currentMission.isCompleted)
		{
			// Invoke finds the method by its name string, for example code 4 reaches Mission4, so
			// renaming a Mission method disconnects it from its code.
			base.Invoke("Mission" + this.currentMission.missionCode, 0f);
		}
	}

	private void FinishMission()
	{
		// Marking the mission done before advancing means the next Update runs the new mission.
		this.currentMission.isCompleted = true;
		this.DoMission(this.currentMission.missionCode + 1);
	}

	private void Mission1()
	{
	}

	private void Mission2()
	{
	}

	private void Mission3()
	{
		// Pitch forward: rotateInput.z, filled from f_Pitch, must be above 0.4; Mission4 checks
		// below -0.4.
		if (this.gvrInput.rotateInput.z > this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.mission_Time = 0f;
			this.FinishMission();
		}
	}

	private void Mission4()
	{
		if (this.gvrInput.rotateInput.z < -this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.FinishMission();
			// After pitching, only the Row axis is reported, for missions 5 and 6.
			this.gvrInput.rotate_Row = true;
			this.gvrInput.rotate_Piatch = false;
			this.mission_Time = 0f;
		}
	}

	private void Mission5()
	{
		// Row left counts positive x and row right counts negative x.
		if (this.gvrInput.rotateInput.x > this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.mission_Time = 0f;
			this.FinishMission();
		}
	}

	private void Mission6()
	{
		if (this.gvrInput.rotateInput.x < -this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.mission_Time = 0f;
			this.FinishMission();
			// After both Row missions, only Yaw is reported, for missions 7 and 8.
			this.gvrInput.rotate_Yaw = true;
			this.gvrInput.rotate_Row = false;
		}
	}

	private void Mission7()
	{
		// Yaw left counts negative y and yaw right counts positive y.
		if (this.gvrInput.rotateInput.y < -this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.mission_Time = 0f;
			this.FinishMission();
		}
	}

	private void Mission8()
	{
		if (this.gvrInput.rotateInput.y > this.maxangles)
		{
			this.mission_Time += Time.deltaTime;
		}
		if (this.mission_Time > 3f)
		{
			this.mission_Time = 0f;
			this.FinishMission();
			// Turns Row and Pitch back on with Yaw still on, and enables this object's
			// PlayMakerFSM.
			this.gvrInput.rotate_Row = true;
			this.gvrInput.rotate_Piatch = true;
			base.GetComponent<PlayMakerFSM>().enabled = true;
		}
	}

	private void Mission9()
	{
	}
}
