/*
 * Reports the running device to a telemetry service once the scene starts. Start fills
 * dic_DeviceInfo from the CreatData singleton and posts it as a form in a coroutine that only logs
 * the outcome. One second later it asks the ServerManager singleton to record a
 * HandleCorrection_In event. CreatData and ServerManager must already have run Awake, because
 * their Instance fields are read here.
 */
#pragma warning disable 0168
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ConnectServer : MonoBehaviour
{
    protected CreatData creatData;
    protected TransforData transforData;

    public string isLimit;

    public Dictionary<string, string> dic_DeviceInfo = new Dictionary<string, string>();

    void Start()
    {
        transforData = TransforData.Instance;
        creatData = CreatData.Instance;

        dic_DeviceInfo.Add("VersionNum", creatData.VersionNum());
        dic_DeviceInfo.Add("DeviceID", creatData.DeviceID());
        dic_DeviceInfo.Add("AndroidVersion", creatData.GetDeviceSystem());
        dic_DeviceInfo.Add("PhoneModel", creatData.GetPhoneModel());

        OutputDeviceData();

        // Invoke finds the method by its name, so renaming InvokeHandleIn breaks the delayed
        // report without a compile error.
        Invoke("InvokeHandleIn", 1);
    }

    void InvokeHandleIn()
    {
        ServerManager.Instance.Server_UpdateData(DataType.HandleCorrection_In);
    }

    #region 第三方数据接口

    void OutputDeviceData()
    {
        StartCoroutine(OutputPost("https://telemetry.example/Daydream/MarsData/DeviceID.php", dic_DeviceInfo));
    }


    IEnumerator OutputPost(string url, Dictionary<string, string> data)
    {
        WWWForm form = new WWWForm();
        foreach (var item in data)
        {
            form.AddField(item.Key, item.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is " + www.error);
        }
        else
        {
            Debug.Log("request ok " + www.text);
        }

    }

    #endregion
}
