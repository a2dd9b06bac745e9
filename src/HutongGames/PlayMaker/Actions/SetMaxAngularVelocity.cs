/*
 * Copies a float into the target object's Rigidbody maxAngularVelocity once on entering the state,
 * or again on each update when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
    [Tooltip("Sets the Maximum Angular Velocity a Game Object's Rigid Body.")]    
	[HelpUrl("http://hutonggames.com/playmakerforum/index.php?topic=4734.0")]
    public class SetMaxAngularVelocity : ComponentAction<Rigidbody>
	{
		[RequiredField]
		[CheckForComponent(typeof(Rigidbody))]
		public FsmOwnerDefault gameObject;

		[RequiredField]
        [HasFloatSlider(0, 10)]
		public FsmFloat maxAngularVelocity;

		[Tooltip("Repeat every frame. Typically this would be set to True.")]
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
            maxAngularVelocity = 1f;
		}
				
		public override void OnEnter()
		{
			DoSetmaxAngularVelocity();
			
			// Finishing here makes the single write in OnEnter the only one, so OnUpdate does not
			// repeat it.
			if (!everyFrame)
			{
                Finish();
			}
		}

        public override void OnUpdate()
        {
            DoSetmaxAngularVelocity();
        }

		
		void DoSetmaxAngularVelocity()
		{
		    var go = Fsm.GetOwnerDefaultTarget(gameObject);
            // When UpdateCache returns false, nothing is set for this call.
            if (UpdateCache(go))
			{
                rigidbody.maxAngularVelocity = maxAngularVelocity.Value;
			}
		}		
	}
}
