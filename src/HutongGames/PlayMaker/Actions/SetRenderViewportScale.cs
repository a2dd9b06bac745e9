/*
 * Writes a float into VRSettings.renderViewportScale once on state entry, and again each update
 * while EveryFrame keeps the action from finishing.
 */
using HutongGames.PlayMaker;
using UnityEngine.VR;
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("VR")]
	public class SetRenderViewportScale : FsmStateAction
	{
		public FsmFloat RenderViewportScale;

		public bool EveryFrame;

		public override void Reset()
		{
			// Defaults to reading a variable rather than a typed constant.
			RenderViewportScale =
				new FsmFloat
				{
					UseVariable = true
				}
			;
		
			EveryFrame = false;
		}

		public override void OnEnter()
		{
			DoSetRenderViewportScale();
			if (!EveryFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoSetRenderViewportScale();
		}

		void DoSetRenderViewportScale()
		{
			VRSettings.renderViewportScale = RenderViewportScale.Value;
		}
	}
}
