using UnityEngine;

/// <summary>
/// Has no logic; it is enabled and disabled by EDUMainManager for the Table mode.
/// </summary>
public class TableManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }


}
