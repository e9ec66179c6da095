using System;
using UnityEngine;

/// <summary>
/// Helpers for the old immediate-mode GUI: the base text style, fitting a font size to a box,
/// one-pixel colour textures and short number labels ("12.5K", "3.10M").
/// </summary>
public static class GUIUtil
{
    private static readonly string[] Suffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    private static GUIStyle _baseTextStyle;

    /// <summary>
    /// White text in the game font, sized to the screen; popups copy it and fit their own sizes.
    /// </summary>
    public static GUIStyle baseTextStyle
    {
        get
        {
            if (_baseTextStyle == null)
            {
                _baseTextStyle = new GUIStyle();
                _baseTextStyle.font = Resources.Load<Font>("Fonts/Minecraftia");
                _baseTextStyle.normal.textColor = Color.white;
                _baseTextStyle.alignment = TextAnchor.MiddleCenter;
                _baseTextStyle.richText = true;
                UpdateBaseTextStyleSize();
            }
            return _baseTextStyle;
        }
    }

    /// <summary>
    /// The base size follows the shorter screen side, so it stays the same after a turn to
    /// landscape.
    /// </summary>
    public static void UpdateBaseTextStyleSize()
    {
        baseTextStyle.fontSize = Mathf.Max(1, Mathf.RoundToInt(Mathf.Min(Screen.width, Screen.height) / 24f));
    }

    /// <summary>
    /// The largest font size at which the text fits the box (width, height), at least 1. The style
    /// itself is left unchanged.
    /// </summary>
    public static int FontSizeCalc(GUIStyle style, string text, Vector2 bounds)
    {
        GUIStyle measure = new GUIStyle(style);
        GUIContent content = new GUIContent(text);
        int size = Mathf.Max(1, (int)bounds.y);
        while (size > 1)
        {
            measure.fontSize = size;
            Vector2 needed = measure.CalcSize(content);
            if (needed.x <= bounds.x && needed.y <= bounds.y)
            {
                break;
            }
            size--;
        }
        return size;
    }

    public static Texture2D colorPixel(Color color)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, color);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// "#RRGGBB", "RRGGBB" or with alpha "RRGGBBAA"; unreadable digits count as 0.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        byte r = HexByte(hex, 0);
        byte g = HexByte(hex, 2);
        byte b = HexByte(hex, 4);
        byte a = hex.Length >= 8 ? HexByte(hex, 6) : (byte)255;
        return new Color32(r, g, b, a);
    }

    private static byte HexByte(string hex, int start)
    {
        byte value;
        if (hex.Length >= start + 2 && byte.TryParse(hex.Substring(start, 2), System.Globalization.NumberStyles.HexNumber, null, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// Below 1000 the whole number; above, three significant digits and a suffix, e.g. 1234 gives
    /// "1.23K" and 45600000 gives "45.6M".
    /// </summary>
    public static string SuffixifyDouble(double number)
    {
        double abs = Math.Abs(number);
        if (abs < 1000d)
        {
            return Math.Floor(number).ToString("0");
        }
        int tier = Math.Min((int)(Math.Floor(Math.Log10(abs)) / 3), Suffixes.Length - 1);
        double scaled = number / Math.Pow(1000d, tier);
        string format = Math.Abs(scaled) >= 100d ? "0" : (Math.Abs(scaled) >= 10d ? "0.0" : "0.00");
        return scaled.ToString(format) + Suffixes[tier];
    }

    /// <summary>
    /// Below a million the whole number with thousands commas ("123,456"), above it the suffixed
    /// form.
    /// </summary>
    public static string SuffixifyDoubleWithComma(double number)
    {
        if (Math.Abs(number) < 1000000d)
        {
            return Math.Floor(number).ToString("#,0");
        }
        return SuffixifyDouble(number);
    }

    public static string SuffixifyFloat(float number)
    {
        return SuffixifyDouble(number);
    }

    /// <summary>
    /// Digits of the whole part, e.g. 0 and 9 give 1, 12345.6 gives 5.
    /// </summary>
    public static int NumOfDigits(double number)
    {
        double abs = Math.Floor(Math.Abs(number));
        if (abs < 10d)
        {
            return 1;
        }
        return (int)Math.Floor(Math.Log10(abs)) + 1;
    }
}
