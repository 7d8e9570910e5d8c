using System;
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness, each from 0 to 1.
/// </summary>
[Serializable]
public class HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public static Color ToColor(HSBColor hsbColor)
    {
        // The hue picks one of six sectors of the colour wheel, from red through green and blue back
        // to red; saturation 0 gives the grey of the brightness.
        float sector = Mathf.Repeat(hsbColor.h, 1) * 6;
        int i = (int) sector;
        float f = sector - i;
        float v = hsbColor.b;
        float p = v * (1 - hsbColor.s);
        float q = v * (1 - hsbColor.s * f);
        float t = v * (1 - hsbColor.s * (1 - f));
        switch (i)
        {
            case 0: return new Color(v, t, p, hsbColor.a);
            case 1: return new Color(q, v, p, hsbColor.a);
            case 2: return new Color(p, v, t, hsbColor.a);
            case 3: return new Color(p, q, v, hsbColor.a);
            case 4: return new Color(t, p, v, hsbColor.a);
            default: return new Color(v, p, q, hsbColor.a);
        }
    }
}
