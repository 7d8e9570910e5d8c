/*
 * Times an object out after TTL seconds, or when it drops below y = 0, by calling Respawn on
 * whatever spawnedBy holds, with the method looked up by name at run time.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class suicide : MonoBehaviour
{
    public int TTL;
    protected float timeCreated;
    public object spawnedBy;

    public suicide()
    {
        TTL = 5;
    }

    public void Start()
    {
        timeCreated = Time.time;
    }

    public void Update()
    {
        if (Time.time > (timeCreated + TTL))
        {
            // With a bulletSpawner the object is destroyed; with a spawner it is moved back and
            // reused.
            RuntimeServices.Invoke(spawnedBy, "Respawn", new object[]
                {
                    gameObject
                });
            timeCreated = Time.time;
        }
        if (transform.position.y < 0)
        {
            RuntimeServices.Invoke(spawnedBy, "Respawn", new object[]
                {
                    gameObject
                });
            timeCreated = Time.time;
        }
    }
}
