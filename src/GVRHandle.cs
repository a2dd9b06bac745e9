/*
 * An empty component: its Start, Update and trigger callback do nothing.
 */
using UnityEngine;

public class GVRHandle : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter()
    {
        
    }
}
