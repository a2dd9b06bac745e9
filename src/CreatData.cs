/*
 * Singleton that exposes device and app facts from SystemInfo and Application, and keeps the
 * assigned server object alive across scene loads; Awake publishes Instance so other scripts can
 * query it in their Start.
 */
using UnityEngine;


public class CreatData : MonoBehaviour
{
    public static CreatData Instance;

    public GameObject gameOBJ_Server;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameOBJ_Server);
    }

    public string GetDeviceSystem()
    {
        string _text_Android = null;
        string SystemText = SystemInfo.operatingSystem;
        int SystemAnd = SystemText.IndexOf("OS ");
        int SystemAndTo = SystemText.IndexOf(" / ");
        if (SystemText.StartsWith("Android"))
        {
            #region 去掉字符串前后的空格并获取有效值
            // For a value such as "Android OS 7.0 / API-24", "OS " is at 8 and " / " at 14, giving
            // start 11 and length 3, so "7.0"; the length SystemAndTo - 11 relies on the text
            // starting with "Android OS ".
            _text_Android = SystemText.Substring(SystemAnd + 3, SystemAndTo - 11);

            #endregion
        }

        else
        {
            #region 提取 系统版本
            _text_Android = SystemText.Substring(0, 10);
            #endregion
        }
        return _text_Android;

    }

    public string GetPhoneModel()
    {
        return SystemInfo.deviceModel;
    }
    public string VersionNum()
    {
        return Application.version;
    }

    public string DeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
