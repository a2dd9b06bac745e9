/*
 * Pushes a float into VRSettings.renderScale when the state is entered, then either finishes at
 * once or, with EveryFrame set, reapplies it on every update so that later changes to the bound
 * variable take effect.
 */
using HutongGames.PlayMaker;
using UnityEngine.VR;
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Sets the 'texel:pixel' ratio before lens correction, trading performance for sharpness. Eye textures are allocated to match the largest value encountered at runtime. If the value increases beyond this, eye textures are re-allocated. If the value decreases, viewport scaling is used.")]
	public class SetRenderScale : FsmStateAction
	{
		public FsmFloat RenderScale;

		public bool EveryFrame;

		public override void Reset()
		{
			RenderScale =
				new FsmFloat
				{
					UseVariable = true
				}
			;
		
			EveryFrame = false;
		}

		public override void OnEnter()
		{
			DoSetRenderScale();

			// Without EveryFrame the action finishes after its single write, so OnUpdate never
			// runs.
			if (!EveryFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoSetRenderScale();
		}

		void DoSetRenderScale()
		{
			VRSettings.renderScale = RenderScale.Value;
		}
	}
}
