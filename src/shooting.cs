using System;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Casts a ray from the screen centre each frame and hits any Shot it meets within colliderDepth
/// units.
/// </summary>
[Serializable]
public class shooting : MonoBehaviour
{
    public int colliderDepth;

    public shooting()
    {
        colliderDepth = 240;
    }

    public void Start()
    {
    }

    public void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3((float)(0.5 * Screen.width), (float)(0.5 * Screen.height), 0));
        RaycastHit shotRay;
        if (Physics.Raycast(ray, out shotRay, colliderDepth))
        {
            Debug.Log(shotRay.transform.gameObject.name);
            try
            {
                Shot s = (Shot) shotRay.transform.gameObject.GetComponent(typeof(Shot));
                s.Hit();
            }
            catch (Exception)
            {
                Debug.Log("not a black sphere");
            }
        }
        else
        {
            Debug.Log("HIT NOTHING");
        }
    }
}
