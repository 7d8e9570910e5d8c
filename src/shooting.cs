/*
 * Each frame casts a ray from the screen centre out to colliderDepth units, scores a hit on any
 * Shot it strikes, and logs what was struck.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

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
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, colliderDepth))
        {
            Debug.Log(hit.transform.gameObject.name);
            try
            {
                Shot s = (Shot) hit.transform.gameObject.GetComponent(typeof(Shot));
                // When the struck object has no Shot, GetComponent gives null and this call
                // throws, and the catch turns that into a log line.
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
