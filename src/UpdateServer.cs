/*
 * Base class that fills TransforData with the server host, app version and device ID, and keeps
 * checking the connection. Subclasses must call base.Start and base.FixedUpdate, as the note below
 * says. FixedUpdate then starts ConnectedAndStart about every 30 seconds, and InitServer also runs
 * one check at once. CreatData and TransforData must have run Awake first.
 */
using UnityEngine;
using System.Collections;

//用法

/*
 * 1.对象继承此代码
 * 2.对象编写protected virtual void Start() {}，并删除start
 * 3.对象编写protected virtual void FixedUpdate() {}，并删除fixedupdate
 * 3.对象在protected override void Start() { base.Start(); }中调用base.Start()
 * 3.对象在protected override void FixedUpdate() { base.FixedUpdate();}中
 */

public class UpdateServer : MonoBehaviour {
    protected TransforData transforData;
    protected CreatData creatData;


    float t;
    string ipurl = "telemetry.example";

    protected virtual void Start()
    {
        InitInstance();

        InitTransforData();
    }


    protected virtual void FixedUpdate()
    {//此函数主要用于统计时间
        AddTotalTime();

    }

    //---------------上面是必加项目 前面是重写函数-------------

    //---------------下面是连接服务器-------------

    /*
     * 1.添加脚本
     * 2.在Start方法中执行InitServer()方法
     */

    protected void InitServer()
    {//初始化
        InitInstance();
        InitTransforData();
        StartCoroutine(ConnectedAndStart());
    }

    void InitInstance()
    {//获取CreatData和TransforData实例
        creatData = CreatData.Instance;

        transforData = TransforData.Instance;
    }

    void InitTransforData()
    {//初始化服务器
        transforData.ipurl = ipurl;
        transforData.appVersion = creatData.VersionNum();
        transforData.deviceID = creatData.DeviceID();
    }

    IEnumerator ConnectedAndStart()
    {//以这个角色的名义请求服务器连接
        transforData.GetNet();
        // Polls every 0.2 seconds until GetNet's coroutine reports completion, whether the request
        // succeeded or not.
        while (!transforData.is_GetBack)
        {//请求是否完成
            yield return new WaitForSeconds(0.2f);
        }

        if (transforData.isConnected)
        {//成功连接了服务器
            Debug.Log("成功连接服务器，正在接收数据");
        }
        else
        {
            Debug.Log("服务器请求失败");
        }
    }

    void AddTotalTime()
    {
        if (Timing)
        {
            StartCoroutine(ConnectedAndStart());
        }

    }

    bool Timing
    {
        get
        {
            // Reading Timing adds elapsed time as a side effect. In FixedUpdate, Time.deltaTime is
            // the fixed step, so with a step of 0.02 it turns true after roughly 1500 steps and
            // then resets.
            t += Time.deltaTime;
            if (t > 30f)
            {
                t = 0;
                return true;
            }
            return false;
        }
        set { }
    }
}
