/*
 * Serializable glyph and kerning records for a font; the glyph constructor zeroes the four
 * vectors, clears flipped and leaves gradientUv null.
 */
using UnityEngine;

[System.Serializable]
public class tk2dFontChar
{
    public tk2dFontChar()
    {
        p0 = new Vector3();
        p1 = new Vector3();
        uv0 = new Vector3();
        uv1 = new Vector3();
        flipped = false;
    }

    public Vector3 p0;
    public Vector3 p1;
    public Vector3 uv0;
    public Vector3 uv1;
    public bool flipped;
    public Vector2[] gradientUv;
    public float advance;
    public int channel;
}

[System.Serializable]
public class tk2dFontKerning
{
    public int c0, c1;
    public float amount;
}
