/*
 * Spins the object about its up axis at speed degrees per second, independent of frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour
{
    public double speed;

    public Rotate()
    {
        speed = 1;
    }

    public void Start()
    {
    }

    public void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * (float)speed);
    }
}
