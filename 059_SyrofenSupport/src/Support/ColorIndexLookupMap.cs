/*
 * Finds the nearest entry of a fixed 256-entry RGB table by squared RGB distance and caches each
 * answer per instance. The table is built once per process by the static initializer.
 * ConvertDrawingColorToColorIndex checks the cache, and only on a miss does it run the linear
 * search over indices 1 to 255.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// Finds the CAD colour index (the 255-colour palette of DXF files) nearest to a drawing
    /// colour, and remembers each answer, so one map serves a whole export.
    /// </summary>
    public class ColorIndexLookupMap
    {
        /// <summary>
        /// Each entry is an {R, G, B} triple from 0 to 255. Index 0 is filled, but the search never
        /// reads it.
        /// </summary>
        private static readonly int[][] s_palette = BuildPalette();
        private readonly Dictionary<int, int> m_colorToIndex = new Dictionary<int, int>();

        public int ConvertDrawingColorToColorIndex(DrawingColor color)
        {
            // Packs the colour into 24 bits, so (255, 128, 0) gives 0xFF8000. Alpha is left out,
            // so colours that differ only in alpha share one cached answer.
            int key = (color.Red << 16) | (color.Green << 8) | color.Blue;
            int index;
            if (!m_colorToIndex.TryGetValue(key, out index))
            {
                index = FindNearestIndex(color.Red, color.Green, color.Blue);
                m_colorToIndex[key] = index;
            }
            return index;
        }

        private static int FindNearestIndex(int red, int green, int blue)
        {
            int bestIndex = 7;
            int bestDistance = int.MaxValue;
            // The loop starts at 1, so index 0 is never returned. The strict less-than keeps the
            // lowest index among ties: pure red is at distance 0 from both 1 and 10 and gives 1,
            // and pure black gives 7.
            for (int i = 1; i < s_palette.Length; i++)
            {
                int dr = s_palette[i][0] - red;
                int dg = s_palette[i][1] - green;
                int db = s_palette[i][2] - blue;
                // The largest distance is 3 × 255² = 195075, so the sum cannot overflow an int.
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestIndex = i;
                }
            }
            return bestIndex;
        }

        /// <summary>
        /// Indices 1 to 9 are the named colours (7 is white, shown black on a white sheet), 10 to
        /// 249 are 24 hues 15 degrees apart, each in five brightnesses at full and at half
        /// saturation, and 250 to 255 are greys.
        /// </summary>
        private static int[][] BuildPalette()
        {
            int[][] palette = new int[256][];
            palette[0] = new int[] { 0, 0, 0 };
            palette[1] = new int[] { 255, 0, 0 };
            palette[2] = new int[] { 255, 255, 0 };
            palette[3] = new int[] { 0, 255, 0 };
            palette[4] = new int[] { 0, 255, 255 };
            palette[5] = new int[] { 0, 0, 255 };
            palette[6] = new int[] { 255, 0, 255 };
            palette[7] = new int[] { 0, 0, 0 };
            palette[8] = new int[] { 128, 128, 128 };
            palette[9] = new int[] { 192, 192, 192 };

            double[] values = { 1.0, 0.8, 0.6, 0.5, 0.3 };
            for (int i = 10; i < 250; i++)
            {
                // Ten indices share each hue: 10 to 19 give 0 degrees, 20 to 29 give 15, and 240
                // to 249 give 345. Each brightness covers two neighbouring indices, the even one
                // at full saturation and the odd one at half. For example, i = 11 gives value 1.0
                // and saturation 0.5, which becomes (255, 128, 128).
                double hue = ((i - 10) / 10) * 15.0;
                double value = values[((i - 10) % 10) / 2];
                double saturation = (i % 2 == 0) ? 1.0 : 0.5;
                palette[i] = FromHsv(hue, saturation, value);
            }

            int[] greys = { 51, 80, 105, 130, 190, 255 };
            for (int i = 0; i < greys.Length; i++)
                palette[250 + i] = new int[] { greys[i], greys[i], greys[i] };

            return palette;
        }

        private static int[] FromHsv(double hue, double saturation, double value)
        {
            double c = value * saturation;
            // c is the chroma, x is the middle component and m is the offset added to all three.
            // The 60-degree sector of the hue then decides which channel gets c, x or 0.
            double x = c * (1 - Math.Abs((hue / 60.0) % 2 - 1));
            double m = value - c;
            double r, g, b;
            if (hue < 60) { r = c; g = x; b = 0; }
            else if (hue < 120) { r = x; g = c; b = 0; }
            else if (hue < 180) { r = 0; g = c; b = x; }
            else if (hue < 240) { r = 0; g = x; b = c; }
            else if (hue < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            // Math.Round rounds halves to even, so 127.5 becomes 128.
            return new int[] { (int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255) };
        }
    }
}
