/*
 * PlayMaker state action that, on entering its state, pauses or resumes all audio through
 * AudioListener.pause and finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Sets the global audio setting.")]
	public class GlobalAudioPause : FsmStateAction
	{
		public FsmBool Pause;
        public override void OnEnter()
        {
        AudioListener.pause = Pause.Value;
        Finish();
        }
    }
}
