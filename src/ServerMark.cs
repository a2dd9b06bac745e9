/*
 * Reports the DataType chosen in the inspector once on Start when a ServerManager exists, and
 * otherwise does nothing.
 */
using UnityEngine;

public class ServerMark : MonoBehaviour
{
    public DataType dataType;
	// Use this for initialization
	void Start ()
    {
        if (ServerManager.Instance)
        {
            ServerManager.Instance.Server_UpdateData(dataType);
        }

    }
    
}
