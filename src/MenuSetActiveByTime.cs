/*
 * Timed menu: the listed objects start hidden and appear after 60 seconds, and after 120 seconds
 * the scene at build index 2 loads whatever the player does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MenuSetActiveByTime : MonoBehaviour {

    public List<GameObject> lists;

    void Awake()
    {
        foreach (GameObject obj in lists)
        {
            obj.SetActive(false);
        }
        Invoke("InvokeActive", 60);
    }

    void Start()
    {
        Invoke("InvokeStartExp", 120);
    }

    void InvokeActive()
    {
        foreach (GameObject obj in lists)
        {
            obj.SetActive(true);
        }
    }
    void InvokeStartExp()
    {
        SceneManager.LoadScene(2);
    }
}
