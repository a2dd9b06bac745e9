/*
 * Sends named events, tagged with this device's ID, to a fixed telemetry endpoint.
 * Server_UpdateData packs the DataType's enum name, the ID from CreatData and a value into a form.
 * OutputPost posts that form and retries after failures.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerManager : MonoBehaviour
{
    public static ServerManager Instance;

    string ipurl = "https://telemetry.example/Daydream/MarsData/UpdateData.php";

    void Awake()
    {
        Instance = this;
    }

    public void Server_UpdateData(DataType datatype, string value = "1")
    {
        Dictionary<string, string> dataTemp = new Dictionary<string, string>();

        dataTemp.Add("DataName", datatype.ToString());
        dataTemp.Add("DeviceID", CreatData.Instance.DeviceID());
        dataTemp.Add("DataValue", value);

        StartCoroutine(OutputPost(dataTemp));
    }


    private System.Collections.IEnumerator OutputPost(Dictionary<string, string> data)
    {
        WWWForm form = new WWWForm();
        foreach (var item in data)
        {
            form.AddField(item.Key, item.Value);
        }
        WWW www = new WWW(ipurl, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is " + www.error);

            // On failure the same data is sent again after 30 seconds in a fresh coroutine, so an
            // event keeps being retried until a request succeeds.
            yield return new WaitForSeconds(30);
            StartCoroutine(OutputPost(data));
        }
        else
        {
            Debug.Log("request ok " + www.text);
        }

    }


}
