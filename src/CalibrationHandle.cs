/*
 * Each frame copies the world rotation of handle onto the local rotation of model_Handle, so the
 * model follows the tracked handle, and ActiveModel shows or hides both model objects together.
 */
using UnityEngine;

public class CalibrationHandle : MonoBehaviour
{
	public Transform handle;

	public Transform reference;

	public Transform model_Handle;

	public Transform model_Reference;

	private void Start()
	{
	}

	private void Update()
	{
		this.CorrectTransform();
	}

	private void CorrectTransform()
	{
		this.model_Handle.localRotation = Quaternion.Euler(this.handle.rotation.eulerAngles);
	}

	public void ActiveModel(bool active)
	{
		this.model_Handle.gameObject.SetActive(active);
		this.model_Reference.gameObject.SetActive(active);
	}
}
