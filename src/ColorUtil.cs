/*
 * Turns an eight-character RRGGBBAA hex string into a Unity Color by parsing each two-character
 * pair as a byte and scaling it into the 0–1 range.
 */
using UnityEngine;

    public class ColorUtil {

        // RRGGBBAA十六进制字符串转UnityEngine.Color类型
        public static Color HexToColor(string hex)
        {
            // Expects no leading '#', and a string shorter than eight characters throws.
            byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            byte ba = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            // For example, "80" parses to 128, and 128 / 255f ≈ 0.502.
            float r = br / 255f;
            float g = bg / 255f;
            float b = bb / 255f;
            float a = ba / 255f;
            return new Color(r, g, b, a);
        }
    }
