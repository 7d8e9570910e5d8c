/*
 * Ends the run when the player's trigger touches an object on the forward_lights or reverse_lights
 * layer.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerDeath : MonoBehaviour
{
    public PlayerDeath()
    {
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("forward_lights") ||
            other.gameObject.layer == LayerMask.NameToLayer("reverse_lights"))
        {
        	Application.LoadLevel(1);
        	// The Timer object survives level loads, so setting its overlay's dead flag carries
        	// the end-of-run screen across the level switch.
        	RuntimeServices.SetProperty(GameObject.Find("Timer").GetComponent("overlayGUI"), "dead", true);
        }
    }
}
