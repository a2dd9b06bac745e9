/*
 * On start, places Player offset units behind this transform along its forward, shifted by a
 * random point within radius offsetSphere on world x and y, then turns Player to face this
 * transform.
 */
using System;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	public Transform Player;

	public int offset;

	public int offsetSphere;

	private void Start()
	{
		this.SetPos();
		this.LookAt();
	}

	private void SetPos()
	{
		this.Player.position = base.transform.position - base.transform.forward * this.offset + (Vector3)(UnityEngine.Random.insideUnitCircle * this.offsetSphere);
	}

	private void LookAt()
	{
		this.Player.forward = base.transform.position - this.Player.position;
	}

	private void RandomRot()
	{
		this.Player.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.value * 50f);
	}
}
