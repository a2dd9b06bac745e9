using System;
using UnityEngine;

/// <summary>
/// The button the pointer holds as chosen; name stays null while nothing is chosen.
/// </summary>
[Serializable]
public class UIchoosed
{
    public string name;

    public bool choosed;

    public GameObject uiGameObj;
}
