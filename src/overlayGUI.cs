/*
 * Shows the hit count during play and, once dead is set, a summary of hits, shots and seconds
 * alive, along with a best-hits line. It lives on the persistent Timer object, so its counts and
 * best survive level loads until a retry clears them.
 */
using System;
using UnityEngine;

[Serializable]
public class overlayGUI : MonoBehaviour
{
    public GameObject Player;
    public GUIStyle style;
    public GUIStyle bestStyle;
    protected float timeStarted;
    protected float timeAlive;
    protected string text_top;
    protected string text_bottom;
    public bool dead;
    public int bestHits;
    public int bestShots;
    public int hits;
    public int shots;

    public overlayGUI()
    {
        text_top = String.Empty;
        bestHits = 0;
        bestShots = 0;
        hits = 0;
        shots = 0;
    }

    public void Start()
    {
        timeStarted = Time.time;
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            text_bottom = (" seconds\n\n[r]etry");
        else
            text_bottom = (" seconds\n\n[r]etry or [q]uit");

    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        string label;
        if (dead)
        {
            label = text_top + hits + " spheres\nwith " + shots + " shots\nin " + timeAlive + text_bottom;
        }
        else
        {
            // Elapsed time is only updated while alive, so the summary shows the whole seconds
            // reached at death.
            timeAlive = Mathf.Floor(Time.time - timeStarted);
            label = hits.ToString();
        }
        Rect aRect = new Rect(0, 0, Screen.width, Screen.height);
        GUI.Label(aRect, label, style);
        GUI.Label(aRect, "Best:" + Mathf.Floor(bestHits).ToString(), bestStyle);
        // Best is only raised from the live count while alive, so it holds the highest hit count
        // reached in any run.
        if (!dead && hits > bestHits)
        {
            bestHits = hits;
        }
        if (Input.GetButton("QUIT"))
            Application.Quit();
        // Retry resets the counters and the start time before reloading level 0.
        if (Input.GetButtonUp("RETRY"))
        {
            dead = false;
            timeStarted = Time.time;
            hits = 0;
            shots = 0;
            Application.LoadLevel(0);
        }
    }

    public void IncrementHits()
    {
        hits = checked(hits + 1);
    }

    public void IncrementShots()
    {
        shots = checked(shots + 1);
    }
}
