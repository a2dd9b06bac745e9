/*
 * On start, fades fadeInImage to transparent black over 3 seconds. When time is positive, a
 * coroutine waits that long, fades back to opaque black over 3 seconds, and then loads the scene
 * with build index sceneNum.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
	public Image fadeInImage;

	public float time;

	public int sceneNum;

	private void Start()
	{
		if (this.time > 0f)
		{
			base.StartCoroutine(this.StartScene(this.time, this.sceneNum));
		}
		this.fadeInImage.enabled = true;
		HOTween.To(this.fadeInImage, 3f, "color", new Color(0f, 0f, 0f, 0f));
	}

	private IEnumerator StartScene(float t, int num)
	{
		yield return new WaitForSeconds(t);
		HOTween.To(this.fadeInImage, 3f, new TweenParms().Prop("color", Color.black).OnComplete(delegate
		{
			SceneManager.LoadScene(num);
		}));
	}
}
