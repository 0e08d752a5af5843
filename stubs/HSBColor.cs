// Stand-in for the HSBColor helper: hue, saturation, brightness and alpha (each 0..1) with HSV <-> RGB conversion.
using System;
using UnityEngine;

public struct HSBColor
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

    public HSBColor(Color color)
    {
        this = FromColor(color);
    }

    public static HSBColor FromColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float min = Math.Min(color.r, Math.Min(color.g, color.b));
        float delta = max - min;
        float hue = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                hue = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hue = 2f + (color.b - color.r) / delta;
            }
            else
            {
                hue = 4f + (color.r - color.g) / delta;
            }
            hue /= 6f;
            if (hue < 0f)
            {
                hue += 1f;
            }
        }
        return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
    }

    public static Color ToColor(HSBColor hsb)
    {
        float v = hsb.b;
        if (hsb.s <= 0f)
        {
            return new Color(v, v, v, hsb.a);
        }
        float sector = (hsb.h - (float)Math.Floor(hsb.h)) * 6f;
        int i = (int)Math.Floor(sector) % 6;
        float f = sector - (float)Math.Floor(sector);
        float p = v * (1f - hsb.s);
        float q = v * (1f - hsb.s * f);
        float t = v * (1f - hsb.s * (1f - f));
        switch (i)
        {
            case 0:
                return new Color(v, t, p, hsb.a);
            case 1:
                return new Color(q, v, p, hsb.a);
            case 2:
                return new Color(p, v, t, hsb.a);
            case 3:
                return new Color(p, q, v, hsb.a);
            case 4:
                return new Color(t, p, v, hsb.a);
            default:
                return new Color(v, p, q, hsb.a);
        }
    }

    public Color ToColor()
    {
        return ToColor(this);
    }
}
