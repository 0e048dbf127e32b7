/*
 * Darkens colours by subtracting another colour channel by channel, with each channel clamped at
 * zero. The dynamic and to-correct variants subtract fixed difference colours.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.Drawing;
    using MelnoFen.Lib;

    public static class ColorExtension
    {
        public static Color Substract(this Color source, Color color)
        {
            int r = Math.Max(source.R - color.R, 0);
            int g = Math.Max(source.G - color.G, 0);
            int b = Math.Max(source.B - color.B, 0);
            // Alpha is not carried over, and the result is fully opaque.
            return Color.FromArgb(r, g, b);
        }

        public static Color ToDynamic(this Color color)
        {
            return color.Substract(Constants.ColorDynamicDiff);
        }

        public static Color ToToCorrect(this Color color)
        {
            return color.Substract(Constants.ColorToCorrectDiff);
        }
    }
}
