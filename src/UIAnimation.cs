/*
 * Hides every item in uis, then every 5 seconds shows the next item, hides the previous one with
 * its scale reset to one, and tweens the new item's scale by a relative 0.05.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
	public List<GameObject> uis;

	private int num;

	private int lastNum;

	private void Start()
	{
		this.uis.ForEach(delegate(GameObject item)
		{
			item.SetActive(false);
		});
		base.InvokeRepeating("ActiveUI", 0f, 5f);
	}

	private void Update()
	{
	}

	private void ActiveUI()
	{
		this.num++;
		this.lastNum = this.num - 1;
		// num runs from 1 to Count and wraps; with 3 items the fourth call sets num to 1 and
		// lastNum to 3. On the first call lastNum is also Count, which hides an item that is
		// already hidden.
		if (this.num > this.uis.Count)
		{
			this.num = 1;
		}
		if (this.num == 1)
		{
			this.lastNum = this.uis.Count;
		}
		this.uis[this.num - 1].SetActive(true);
		this.uis[this.lastNum - 1].SetActive(false);
		this.uis[this.lastNum - 1].transform.localScale = Vector3.one;
		HOTween.To(this.uis[this.num - 1].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.05f, 0.05f, 0.05f), true));
	}
}
