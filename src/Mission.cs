/*
 * Holds one mission: its code, its display text, the action run each frame, and its completion
 * flag.
 */
using System;

public class Mission
{
	public int missionCode;

	public string missionText;

	public Action Action_DoingMission;

	public bool isCompleted;
}
