/*
 * Fires charged bullets with the FIRE button. Holding the button charges forceModifier, which also
 * drives the camera zoom and the background saturation, and releasing it spawns one bullet scaled
 * by that charge. Each bullet's suicide component points back here, so its timeout calls Respawn,
 * which destroys the bullet.
 */
using System;
using UnityEngine;

[Serializable]
public class bulletSpawner : MonoBehaviour
{
    public GameObject spawn_obj;
    public double spawn_freq;
    public int numToSpawn;
    public int numSpawned;
    public int spawnPerUpdate;
    public int yForce;
    public float buttonDownTime;
    public double chargeRate;
    public double forceModifier;
    public double bgCycleSpeed;
    protected overlayGUI gui;
    public GameObject timer;
    protected float last_spawn;

    public bulletSpawner()
    {
        spawn_freq = 0.3;
        numToSpawn = 50;
        numSpawned = 0;
        yForce = 2000;
        chargeRate = 2.5;
        bgCycleSpeed = 1;
    }

    public void Start()
    {
        buttonDownTime = Time.time;
        last_spawn = Time.time;
        gui = (overlayGUI) GameObject.Find("Timer").GetComponent(typeof(overlayGUI));
    }

    public void Update()
    {
        // buttonDownTime is reset every frame the button is up, so holdTime counts only the
        // current press; at chargeRate 2.5 the charge reaches 1 after 0.4 seconds.
        float holdTime = Time.time - buttonDownTime;
        forceModifier = (holdTime * chargeRate);
        forceModifier = Mathf.Clamp01((float)forceModifier);
        Camera.mainCamera.fieldOfView = Mathf.LerpAngle(45, 60, (float)forceModifier);
        // Hue cycles at bgCycleSpeed per second while saturation follows the charge, so an
        // uncharged state shows white.
        Color c = HSBColor.ToColor(new HSBColor(Mathf.Repeat((float)(Time.time * bgCycleSpeed), 1), (float)forceModifier, 1, 1));
        Camera.mainCamera.backgroundColor = c;
        RenderSettings.fogColor = c;

        // The release is handled before the reset below, so the charge of the press that just
        // ended is used.
        if (Input.GetButtonUp("FIRE"))
        {
            Spawn(forceModifier);
            last_spawn = Time.time;
        }

        if (!Input.GetButton("FIRE"))
            buttonDownTime = Time.time;
    }

    public void Spawn(double forceModifier)
    {
        gui.IncrementShots();
        numSpawned = checked(numSpawned + 1);
        GameObject o = (GameObject) UnityEngine.Object.Instantiate(spawn_obj, transform.position, Quaternion.identity);
        // At a charge of 0.5 the scale grows by 4, 2 and 4, and the upward force is 2000 × 0.25 =
        // 500, since force goes with the square of the charge.
        o.transform.localScale = Vector3.Scale(o.transform.localScale, new Vector3((float)(8 * forceModifier), (float)(4 * forceModifier), (float)(8 * forceModifier)));
        o.rigidbody.mass = (float)(o.rigidbody.mass * forceModifier);
        o.rigidbody.AddForce(new Vector3(0, (float)(yForce * forceModifier * forceModifier), 0));
        suicide s = (suicide) o.GetComponent(typeof(suicide));
        s.spawnedBy = this;
    }

    public void Respawn(GameObject obj)
    {
        numSpawned = checked(numSpawned - 1);
        Destroy(obj);
    }
}
