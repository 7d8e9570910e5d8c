/*
 * Steers the object each physics step by the mouse's offset from the screen centre, moving it
 * along its local X and Z axes.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovement : MonoBehaviour
{
    public double horizontalSpeed;
    public double verticalSpeed;

    public PlayerMovement()
    {
        horizontalSpeed = 2;
        verticalSpeed = 2;
    }

    public void Start()
    {
    }

    public void FixedUpdate()
    {
        int w = Screen.width;
        int h = Screen.height;

        // A mouse at the centre gives zero; with speed 2, a mouse at the right edge gives 2 × 0.5
        // = 1 unit per step, and a mouse at the top moves toward negative Z.
        transform.Translate(new Vector3((float)(horizontalSpeed * ((Input.mousePosition.x - (0.5 * w)) / w)), 0, (float)(verticalSpeed * (((Input.mousePosition.y * -1) + (0.5 * h)) / h))));
    }
}
