/*
 * Sets up the VR interface for the scene kind chosen by uiType. Awake publishes the static
 * instance, finds UI objects by name, hides the option menu and HUD handles, and disables the hand
 * pointer; Start then reparents those objects under camera rigs with a zeroed local pose. Game,
 * GameMenu and Introduce also set VRSettings.renderScale to 0.77. Because GVRInput_Game reads
 * instance.HandControlHandle in its own Awake, this Awake must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;

public class UIInit : MonoBehaviour
{
	public static UIInit instance;

	/// <summary>
	/// Selects the branch in both Awake and Start; any other value sets up only the audio manager.
	/// </summary>
	public UIType uiType;

	[HideInInspector]
	public Transform uiButtons;

	/// <summary>
	/// Shown in the inspector but overwritten in Awake for Control and Introduce.
	/// </summary>
	public Transform buttonsParent;

	[HideInInspector]
	public Transform HandControlHandle;

	[HideInInspector]
	public GameObject option;

	[HideInInspector]
	public GameObject Front_HUD_Handle;

	[HideInInspector]
	public GameObject Back_HUD_Handle;

	/// <summary>
	/// Overwritten in Awake for all four scene kinds.
	/// </summary>
	public Transform HUD_Handle_Parent;

	private void Awake()
	{
		UIInit.instance = this;
		if (this.uiType == UIType.Control)
		{
			// Lookups go by object name, so a missing or renamed object yields null and the
			// following dereference throws.
			this.buttonsParent = GameObject.Find("CameraActors").transform;
			this.uiButtons = base.transform.FindChild("UIButtons");
			this.HandControlHandle = base.transform.FindChild("HandControlHandle");
			this.option = this.uiButtons.FindChild("Option").gameObject;
			this.Back_HUD_Handle = base.transform.FindChild("OptionHUD_Back_Handle").gameObject;
			this.Front_HUD_Handle = base.transform.FindChild("OptionHUD_Front_Handle").gameObject;
			this.HUD_Handle_Parent = this.buttonsParent.FindChild("Cam_HUD");
			this.option.SetActive(false);
			this.Back_HUD_Handle.SetActive(false);
			this.Front_HUD_Handle.SetActive(false);
			// The pointer line and GVRHandCtrl on the handle's first child start disabled;
			// GVRInput_Game.GameOver turns the line back on.
			this.HandControlHandle.GetChild(0).GetComponent<LineRenderer>().enabled = false;
			this.HandControlHandle.GetChild(0).GetComponent<GVRHandCtrl>().enabled = false;
		}
		else if (this.uiType == UIType.Game)
		{
			VRSettings.renderScale = 0.77f;
			this.uiButtons = base.transform.FindChild("UIButtons");
			this.HandControlHandle = base.transform.FindChild("HandControlHandle");
			this.option = this.uiButtons.FindChild("Option").gameObject;
			this.Back_HUD_Handle = base.transform.FindChild("OptionHUD_Back_Handle").gameObject;
			this.Front_HUD_Handle = base.transform.FindChild("OptionHUD_Front_Handle").gameObject;
			this.HUD_Handle_Parent = base.transform.FindChild("Cam_GameUI_Handle").FindChild("Cam_GameUI");
			// Each option button forwards its click through SendMessage to the UIBase on the
			// UIEvent object, using the button's own name as the method name. methodName is
			// declared inside the loop, so each closure keeps its own name, and UIEvent is looked
			// up at click time.
			Button[] optionButtons = this.option.GetComponentsInChildren<Button>();
			for (int i = 0; i < optionButtons.Length; i++)
			{
				Debug.Log(optionButtons[i].name);
				string methodName = optionButtons[i].name;
				optionButtons[i].onClick.AddListener(delegate
				{
					GameObject.Find("UIEvent").GetComponent<UIBase>().SendMessage(methodName);
				});
			}
			// Moves the object named "-" under this transform, 3.9 units ahead on local z.
			Transform transform = GameObject.Find("-").transform;
			transform.SetParent(base.transform);
			transform.localPosition = new Vector3(0f, 0f, 3.9f);
			this.option.SetActive(false);
			this.Back_HUD_Handle.SetActive(false);
			this.Front_HUD_Handle.SetActive(false);
			this.HandControlHandle.GetChild(0).GetComponent<LineRenderer>().enabled = false;
			this.HandControlHandle.GetChild(0).GetComponent<GVRHandCtrl>().enabled = false;
		}
		else if (this.uiType == UIType.GameMenu)
		{
			VRSettings.renderScale = 0.77f;
			// GameMenu finds only these objects and leaves uiButtons, option and Back_HUD_Handle
			// unset, so its Start touches only Front_HUD_Handle and HandControlHandle.
			this.HUD_Handle_Parent = GameObject.Find("Cam_HUD").transform;
			this.Front_HUD_Handle = base.transform.FindChild("OptionHUD_Front_Handle").gameObject;
			this.HandControlHandle = base.transform.FindChild("HandControlHandle");
		}
		else if (this.uiType == UIType.Introduce)
		{
			VRSettings.renderScale = 0.77f;
			this.buttonsParent = GameObject.Find("Cam_UI_Parent").transform;
			this.uiButtons = base.transform.FindChild("UIButtons");
			this.HandControlHandle = base.transform.FindChild("HandControlHandle");
			this.option = this.uiButtons.FindChild("Option").gameObject;
			this.Back_HUD_Handle = base.transform.FindChild("OptionHUD_Back_Handle").gameObject;
			this.Front_HUD_Handle = base.transform.FindChild("OptionHUD_Front_Handle").gameObject;
			this.HUD_Handle_Parent = this.buttonsParent.FindChild("Cam_UI");
			this.option.SetActive(false);
			this.Back_HUD_Handle.SetActive(false);
			// The back handle's first child is switched on while the handle itself stays hidden,
			// so it appears whenever the handle is shown.
			this.Back_HUD_Handle.transform.GetChild(0).gameObject.SetActive(true);
			this.Front_HUD_Handle.SetActive(false);
			this.HandControlHandle.GetChild(0).GetComponent<LineRenderer>().enabled = false;
			this.HandControlHandle.GetChild(0).GetComponent<GVRHandCtrl>().enabled = false;
		}
		// Runs for every uiType; creating the GameObject with the type adds a UIAudioManager
		// component.
		if (!UIAudioManager.instance)
		{
			new GameObject("UIAudioManager", typeof(UIAudioManager));
		}
	}

	private void Start()
	{
		if (this.uiType == UIType.Control)
		{
			this.SetParent(this.uiButtons, this.buttonsParent, 1f);
			this.SetParent(this.HandControlHandle, this.buttonsParent, 1f);
			this.SetParent(this.Front_HUD_Handle.transform, this.HUD_Handle_Parent, 1f);
			// Control places the back handle under the Canvas found among HUD_Handle_Parent's
			// children, not directly under HUD_Handle_Parent.
			this.SetParent(this.Back_HUD_Handle.transform, this.HUD_Handle_Parent.GetComponentInChildren<Canvas>().transform, 1f);
		}
		else if (this.uiType == UIType.Game)
		{
			// Game places HandControlHandle under Cam_GameUI_Handle, the parent of Cam_GameUI.
			this.SetParent(this.HandControlHandle, this.HUD_Handle_Parent.parent, 1f);
			this.SetParent(this.Front_HUD_Handle.transform, this.HUD_Handle_Parent, 1f);
			this.SetParent(this.Back_HUD_Handle.transform, this.HUD_Handle_Parent, 1f);
		}
		else if (this.uiType == UIType.GameMenu)
		{
			// GameMenu scales the front handle to 0.1 relative to its new parent.
			this.SetParent(this.Front_HUD_Handle.transform, this.HUD_Handle_Parent, 0.1f);
			this.SetParent(this.HandControlHandle, this.HUD_Handle_Parent.parent, 1f);
		}
		// This is a separate if rather than an else-if, but since uiType holds a single value,
		// only one branch runs.
		if (this.uiType == UIType.Introduce)
		{
			this.SetParent(this.uiButtons, this.buttonsParent, 1f);
			this.SetParent(this.HandControlHandle, this.buttonsParent, 1f);
			this.SetParent(this.Front_HUD_Handle.transform, this.HUD_Handle_Parent, 1f);
			this.SetParent(this.Back_HUD_Handle.transform, this.HUD_Handle_Parent, 1f);
		}
	}

	/// <summary>
	/// After reparenting, overwrites local position, rotation and scale, so the child sits exactly
	/// at the parent's origin with a uniform scale relative to the new parent.
	/// </summary>
	private void SetParent(Transform child, Transform parent, float scale = 1)
	{
		child.SetParent(parent);
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one * scale;
	}
}
