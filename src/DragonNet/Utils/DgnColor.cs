using System;
using System.Drawing;

namespace DragonNet.Utils
{
    public abstract class DgnColor
    {
        /// <summary>
        /// Hue, lightness and saturation here use a 0 to 240 scale, while RGB channels use 0 to
        /// 255.
        /// </summary>
        private const int DefaultHue = 160; // base hue used for algorithm
        private const int MaxHLSColorValue = 240;
        private const int MaxRGBColorValue = 255;

        #region special colors

        /// <summary>
        /// Gray used for read-only objects, matching the Windows Forms read-only control color.
        /// </summary>
        public static Color GetReadOnlyBackColor()
        {
            // Winforms uses SystemColors.Control as the read-only control color,
            //  so use the same color here to make editable (aka Petrol) dragon
            //  RO objects gray.
            return SystemColors.Control;
        }

        #endregion

        #region color conversion related functions

        /// <summary>
        /// Keeps hue and saturation and scales lightness by the fraction; 0.5 halves it, and the
        /// result is capped at 240.
        /// </summary>
        public static Color ChangeBrightness(Color c, double newFractionalIntensity)
        {
            Color temp;
            // GetHue returns degrees 0 to 360, so two thirds maps it onto 0 to 240; brightness and
            // saturation are 0 to 1 and scale by 240.
            temp = ConvertHBSToColor((int)(c.GetHue() * 2f / 3f), Math.Min((int)(c.GetBrightness() * 240f * newFractionalIntensity), MaxHLSColorValue), (int)(c.GetSaturation() * 240f));
            return temp;
        }

        //--------------
        // Name:  ConvertHBSToColor
        // Desc:	transforms the given hue (0-240), brightness
        //			(0-240) and saturation 0-240) into a color.
        //
        //			(note that this function is copied from the 
        //			Win32 MSDN page on color conversion).
        //--------------
        public static Color ConvertHBSToColor(int hue, int lightness, int saturation)
        {
            int r, g, b;

            if (saturation == 0)
            {
                // Zero saturation is a gray; lightness 120 gives (120*255)/240 = 127.
                int grey = (lightness * 255) / 240;
                r = grey;
                g = grey;
                b = grey;
            }
            else
            {
                //-- convert to RGB
                int magic1;
                // Below or at mid lightness the top of the range grows with lightness; above it,
                // it shrinks toward white. The added 120 rounds the division by 240.
                if (lightness <= 120)
                    magic1 = (lightness * (240 + saturation) + 120) / 240;
                else
                    magic1 = lightness + saturation - (lightness * saturation + 120) / 240;

                int magic2 = 2 * lightness - magic1;

                // Red and blue are read a third of the hue circle, 80 of 240, either side of
                // green; HueToRGB wraps values out of range.
                r = (HueToRGB(magic2, magic1, (hue + 80)) * 255 + 120) / 240;
                g = (HueToRGB(magic2, magic1, hue) * 255 + 120) / 240;
                b = (HueToRGB(magic2, magic1, (hue - 80)) * 255 + 120) / 240;
            }

            return Color.FromArgb(r, g, b);
        }

        //--------------
        // Name:  HueToRGB
        // Desc:	returns the hue value for RGB conversion
        //			(note that this function is copied from the 
        //			Win32 MSDN page on color conversion).
        //--------------
        private static int HueToRGB(int n1, int n2, int hue)
        {
            const int HLSMAX = 240;
            // Wraps hue by one full turn of 240; inputs farther than one turn out of range are not
            // wrapped further.
            if (hue < 0)
                hue += HLSMAX;
            else if (hue > HLSMAX)
                hue -= HLSMAX;

            // Piecewise ramp: rising over 0 to 40, flat at the top up to 120, falling over 120 to
            // 160, flat at the bottom beyond that.
            if (hue < 40)
                return (n1 + (((n2 - n1) * hue + 20) / 40));
            else if (hue < 120)
                return n2;
            else if (hue < 160)
                return (n1 + (((n2 - n1) * (160 - hue) + 20) / 40));
            else
                return (n1);
        }
        #endregion
    }
}
