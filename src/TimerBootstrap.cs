/*
 * Keeps one persistent Timer object: it creates one from the prefab only if none is found, then
 * removes this bootstrap.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerBootstrap : MonoBehaviour
{
    public GameObject timer;

    public TimerBootstrap()
    {
    }

    public void Start()
    {
        GameObject t = GameObject.Find("Timer");
        if (t == null)
        {
            GameObject newTimer = (GameObject) UnityEngine.Object.Instantiate(timer);
            // The clone is renamed because other scripts find it by the name Timer, and
            // Instantiate gives clones a suffixed name.
            newTimer.name = "Timer";
            DontDestroyOnLoad(newTimer);
        }
        Destroy(gameObject);
    }

    public void Update()
    {
    }
}
