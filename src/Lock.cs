/*
 * Gates the next scene by time and device. It keeps the latest timestamp it has seen in
 * PlayerPrefs as a yyyyMMddHHmmss number. When the current time is later than that value and
 * earlier than EndTime, it posts the device identifier to a server and loads NextLevelName if the
 * reply equals that identifier.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Lock : MonoBehaviour
{
	public string NextLevelName;

	public int StartTime;

	public int EndTime;

	private Time dd;

	private double Nowtime;

	private double lasttime;

	private string PhoneInfo;

	private void Start()
	{
		this.PhoneInfo = SystemInfo.deviceUniqueIdentifier;
		if (PlayerPrefs.GetString("starttime", string.Empty) == string.Empty)
		{
			// StartTime is read as yyyyMMdd, and appending six zeros adds a time of day of
			// 00:00:00.
			PlayerPrefs.SetString("starttime", this.StartTime + "000000");
		}
		this.lasttime = double.Parse(PlayerPrefs.GetString("starttime", "1").ToString());
		this.Nowtime = double.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
		// A current time that is not later than the stored value skips everything, and each run
		// that passes moves the stored value forward.
		if (this.Nowtime > this.lasttime)
		{
			PlayerPrefs.SetString("starttime", this.Nowtime.ToString());
			// EndTime is padded the same way; at or after it, the scene stays where it is.
			if (this.Nowtime < double.Parse(this.EndTime + "000000"))
			{
				UnityEngine.Debug.Log("TimePass");
				base.StartCoroutine("WWW_");
			}
			else
			{
				UnityEngine.Debug.Log("Timeout");
			}
		}
	}

	private IEnumerator WWW_()
	{
		WWWForm form = new WWWForm();
		form.AddField("paw", "YOUR_PASSWORD");
		form.AddField("PhoneNumber", this.PhoneInfo);
		string url = "http://203.0.113.10/Phone_ID/content1.php";
		WWW Locked = new WWW(url, form);
		yield return Locked;
		string Get = Locked.text;
		if (!string.IsNullOrEmpty(Locked.error))
		{
			UnityEngine.Debug.Log("Bug");
		}
		else
		{
			UnityEngine.Debug.Log(Get);
			// The whole response body must match the device identifier exactly.
			if (Get == this.PhoneInfo)
			{
				UnityEngine.Debug.Log("WWWpass");
				SceneManager.LoadScene(this.NextLevelName);
			}
			else
			{
				UnityEngine.Debug.Log("not pass");
			}
		}
		yield break;
	}
}
