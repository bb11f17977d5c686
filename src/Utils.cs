/*
 * Parses six hex digits, e.g. "FF8000", into an opaque Color (1, 0.502, 0); a "#" prefix makes
 * int.Parse throw.
 */
using System.Globalization;
using UnityEngine;

public static class Utils
{
    public static Color HexToColor(string hex)
    {
        int rgb = int.Parse(hex, NumberStyles.HexNumber);
        return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
    }
}
