/*
 * Tweens the hMstr string toward "HELLO MARS" over 3 seconds and copies it to hMText every frame,
 * while the menu animation plays Panel at 2 seconds and Button at 3.2 seconds.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HelloText : MonoBehaviour
{
	public string hMstr;

	public Text hMText;

	public Animation menuAnim;

	private void Start()
	{
		HOTween.To(this, 3f, new TweenParms().Prop("hMstr", "HELLO MARS"));
		base.StartCoroutine(this.StartPlay("Panel", 2f));
		base.StartCoroutine(this.StartPlay("Button", 3.2f));
	}

	private void Update()
	{
		this.hMText.text = this.hMstr;
	}

	private IEnumerator StartPlay(string str, float t = 0f)
	{
		yield return new WaitForSeconds(t);
		this.menuAnim.Play(str);
	}
}
