/*
 * Holds the server host, device details and request results that other scripts share, and runs the
 * web requests that fill them. OutputData and GetNet each clear a completion flag and start a
 * coroutine. Callers poll is_OutPutBack or is_GetBack until the coroutine sets it back to true,
 * then read str_OutPutBack or isConnected. ipurl must be set first, as UpdateServer does, because
 * both URLs are built from it.
 */
#pragma warning disable 0168 // variable declared but not used.

using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TransforData : MonoBehaviour
{

    public static TransforData Instance;


    public string ipurl    //ip地址

    {
        get;
        set;
    }

    public string appVersion //app版本号

    {
        get;
        set;
    }
    public string deviceID  //机器ID

    {
        get;
        set;
    }

    public bool isConnected //是否连接上网络

    {
        get;
        set;
    }

    string returnGet;// get返回的数据


    public string str_OutPutBack //POST返回的字符

    {
        get;
        set;
    }
    public bool is_OutPutBack  //POST是否返回完成

    {
        get;
        set;
    }

    public string str_GetBack //GET返回的字符

    {
        get;
        set;
    }

    public bool is_GetBack
    {
        get;
        set;
    }


    void Awake()
    {
        Instance = this;
    }

    public bool Welcome()
    {
        int islimit =0;

        if (islimit == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    #region 发送数据 

    public void OutputData(string phpName, Dictionary<string,string> dic)
    {

        // Clearing the flag before the request starts makes pollers wait for this response rather
        // than an older one.
        is_OutPutBack = false;

        StartCoroutine(OutputPost("http://" + ipurl + "/Daydream/MarsData/"+phpName+".php", dic));
    }


    IEnumerator OutputPost(string url, Dictionary<string, string> data)
    {//发送数据 
        WWWForm form = new WWWForm();
        foreach (var item in data)
        {//传入数组的成员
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

            string endGet = www.text;


            int indexAdd = endGet.IndexOf("isLimit+");

            // Takes the single character after the "isLimit+" marker, skipping the marker's eight
            // characters; a reply containing "isLimit+1" yields "1".
            str_OutPutBack = endGet.Substring(indexAdd + 8, 1);
        }

        // This is set after errors too, so pollers stop waiting either way; on an error
        // str_OutPutBack keeps its previous value.
        is_OutPutBack = true;
    }

    #endregion

    #region GET方式返回是否连接到网络

    public void GetNet()
    {
        is_GetBack = false;

        StartCoroutine(Get("http://" + ipurl + "/Daydream/MarsData/welcome.php"));
    }


    IEnumerator Get(string url)
    {//GET方式 获取数据
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            isConnected = false;
            Debug.Log("error is" + www.error);

        }
        else
        {
            Debug.Log("request ok " + www.text);
            isConnected = true;
        }


        is_GetBack = true;
    }

    #endregion
}
