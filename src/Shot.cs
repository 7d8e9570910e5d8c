/*
 * Drives a target sphere that goes back to its spawner after TTL seconds, on falling below y = 0,
 * or when hit, and a hit is also scored.
 */
using System;
using UnityEngine;

[Serializable]
public class Shot : MonoBehaviour
{
    public int TTL;
    protected float timeCreated;
    public spawner spawnedBy;
    protected overlayGUI gui;

    public Shot()
    {
        TTL = 5;
    }

    public void Start()
    {
        timeCreated = Time.time;
        // The overlay is looked up on the persistent Timer object, which must already exist when
        // this starts.
        gui = (overlayGUI) GameObject.Find("Timer").GetComponent(typeof(overlayGUI));
    }

    public void Update()
    {
        if (Time.time > (timeCreated + TTL))
        {
            // spawner.Respawn moves the object rather than destroying it, so the timer restarts
            // for the reused object.
            spawnedBy.Respawn(gameObject);
            timeCreated = Time.time;
        }
        if (transform.position.y < 0)
        {
            spawnedBy.Respawn(gameObject);
            timeCreated = Time.time;
        }
    }

    public void Hit()
    {
        spawnedBy.Respawn(gameObject);
        gui.IncrementHits();
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.gameObject.tag == "bullet")
            Hit();
    }
}
