/*
 * Supplies fixed outline coordinates for several drawing symbols, each as parallel X and Y arrays
 * returned through out parameters and paired by index. Most shapes are literal tables. The
 * pipe-break bars are built by mirroring one half, and the isolate-break arcs are computed from a
 * radius, with a fixed-radius wrapper supplying 3. Every call allocates fresh arrays, so a caller
 * may change them without affecting later results. No state is shared between the methods.
 */
using System;

using Syrofen.Support.Library;

namespace Syrofen.Mapping.Support
{
    public static class DrawingSymbolLibraryHelper
    {
        /// <summary>
        /// Both arrays hold 124 values, so point i is (x[i], y[i]). The points span roughly -4.98
        /// to 4.02 in X and -6.05 to 5.98 in Y. The last point (3.18, -0.04) lies near but not on
        /// the first (3.14, 0.06), so the data does not close the ring itself.
        /// </summary>
        public static void GetFireDrawingSymbolCoordinates(out double[] x, out double[] y)
        {
            x = new double[] {  3.14, 3.1, 3.02, 2.98, 2.92, 2.86, 2.82, 2.82, 2.86, 2.94, 3, 3.12, 3.16, 2.96, 2.8, 2.46, 2.22, 2.06, 1.92, 1.66, 1.54, 1.4, 1.32,
                                1.32, 1.36, 1.06, 0.76, 0.44, 0.16, 0.06, 0, -0.06, -0.28, -0.58, -0.64, -0.58, -0.48, -0.3, -0.18, -0.3, -0.68, -1.32, -1.76, -2.26, -2.38,
                                -2.34, -2.26, -2.14, -1.96, -1.96, -1.96, -2, -2.06, -2.1, -2.18, -2.26, -2.36, -2.46, -2.42, -2.4, -2.38, -2.38, -2.38, -2.39, -2.4, -2.42,
                                -2.44, -2.46, -2.54, -2.62, -2.84, -2.9, -3.04, -3.3, -3.64, -3.74, -3.74, -3.7, -3.68, -3.64, -3.66, -3.7, -3.72, -3.76, -3.82, -3.9, -3.98,
                                -4.04, -4.12, -4.22, -4.32, -4.38, -4.44, -4.7, -4.98, -4.96, -4.66, -4.4, -4.18, -3.94, -3.76, -3.4, -2.94, -2.36, -1.76, -0.96, -0.4, 0, 0.32,
                                0.62, 1.06, 1.4, 1.9, 2.72, 3.32, 3.7, 3.92, 4.02, 4.02, 4, 3.94, 3.7, 3.4, 3.18};

            y = new double[] {  0.06, 0.2, 0.46, 0.62, 0.9, 1.28, 1.56, 1.74, 2.14, 2.42, 2.64, 2.8, 2.84, 2.78, 2.72, 2.52, 2.34, 2.2, 2.04, 1.7, 1.5, 1.12, 0.76, 0.54,
                                0.38, 0.64, 0.96, 1.32, 1.7, 1.86, 1.96, 2.04, 2.52, 3.42, 4.26, 4.78, 5.22, 5.68, 5.98, 5.96, 5.76, 5.24, 4.68, 3.56, 2.8, 1.98, 1.64, 1.1, 0.48,
                                0.1, -0.08, -0.26, -0.46, -0.62, -0.9, -1.04, -1.12, -1.18, -0.84, -0.7, -0.52, -0.34, -0.24, -0.14, -0.04, 0.1, 0.28, 0.36, 0.62, 0.78, 1.14,
                                1.24, 1.38, 1.64, 1.86, 1.9, 1.76, 1.54, 1.34, 0.74, 0.38, 0.16, 0.02, -0.16, -0.34, -0.48, -0.58, -0.64, -0.74, -0.86, -1.02, -1.1, -1.2, -1.74,
                                -2.8, -3.26, -4.12, -4.5, -4.8, -4.96, -5.1, -5.3, -5.5, -5.7, -5.88, -6, -6.04, -6.05, -6, -5.92, -5.8, -5.68, -5.46, -5.02, -4.48, -3.96, -3.36,
                                -2.9, -2.78, -2.46, -1.96, -1.22, -0.56, -0.04 };
        }

        /// <summary>
        /// Returns two mirrored side outlines and 24 bar corners. x1/y1 run from (0.5, 1.5) right
        /// to (3.3, 1.5), bevel in three steps to (3.5, 1.2), drop to (3.5, -1.2), then bevel back
        /// and return to (0.5, -1.5).
        /// </summary>
        public static void GetPipeBreakSymbolCoordinates(out double[] x1, out double[] y1, out double[] x2, out double[] y2,
                                                         out double[] xPipeBreakLines, out double[] yPipeBreakLines)
        {
            x1 = new double[] { 0.5, 3.3, 3.38, 3.46, 3.5, 3.5, 3.46, 3.38, 3.3, 0.5 };
            y1 = new double[] { 1.5, 1.5, 1.4, 1.3, 1.2, -1.2, -1.3, -1.4, -1.5, -1.5 };

            x2 = new double[x1.Length];
            y2 = new double[y1.Length];

            for(int i=0; i<x2.Length; i++)
            {
                // Mirrors the right outline across the Y axis, with Y copied unchanged; for
                // example (3.5, 1.2) becomes (-3.5, 1.2).
                x2[i] = x1[i] * -1;
                y2[i] = y1[i];
            }

            // Doing the X Pipe Break lines
            xPipeBreakLines = new double[24];
            // Both arrays are sized 24: six bars of four corners each. Indices 0-11 lie above the
            // pipe and 12-23 are their copies below it.
            yPipeBreakLines = new double[24];

            // Half-width of every bar, so each bar spans 0.4 horizontally, from its centre X minus
            // 0.2 to plus 0.2.
            double width = 0.2;
            
            // Center line
            xPipeBreakLines[0] = 0 - width;
            // Corners go bottom-left, bottom-right, top-right, top-left: (-0.2, 2), (0.2, 2),
            // (0.2, 4), (-0.2, 4). This makes a vertical bar from Y 2 to 4.
            yPipeBreakLines[0] = 2;

            xPipeBreakLines[1] = 0 + width;
            yPipeBreakLines[1] = 2;

            xPipeBreakLines[2] = 0 +  width;
            yPipeBreakLines[2] = 4;

            xPipeBreakLines[3] = 0 - width;
            yPipeBreakLines[3] = 4;

            // Line on right
            xPipeBreakLines[4] = 1 - width;
            // This bar slants outward. Its base spans X 0.8 to 1.2 at Y 2 and its top spans 2.3 to
            // 2.7 at Y 3.8, with the corners in the same winding as the centre bar.
            yPipeBreakLines[4] = 2;

            xPipeBreakLines[5] = 1 + width;
            yPipeBreakLines[5] = 2;

            xPipeBreakLines[6] = 2.5 + width;
            yPipeBreakLines[6] = 3.8;
            
            xPipeBreakLines[7] = 2.5 - width;
            yPipeBreakLines[7] = 3.8;
            
            // Line on left
            xPipeBreakLines[8] = -1 - width;
            // X-mirror of the right bar: its base spans -1.2 to -0.8 at Y 2 and its top spans -2.7
            // to -2.3 at Y 3.8, still listed bottom-left, bottom-right, top-right, top-left.
            yPipeBreakLines[8] = 2;

            xPipeBreakLines[9] = -1 + width;
            yPipeBreakLines[9] = 2;

            xPipeBreakLines[10] = -2.5 + width;
            yPipeBreakLines[10] = 3.8;
            
            xPipeBreakLines[11] = -2.5 - width;
            yPipeBreakLines[11] = 3.8;

            // Below elements mirrors above, but is negative

            xPipeBreakLines[12] = xPipeBreakLines[0];
            // Each lower corner copies its upper counterpart's X and negates its Y; for example,
            // index 12 is (-0.2, -2). The lower bars therefore occupy Y -2 to -4, and the
            // reflection reverses their winding.
            yPipeBreakLines[12] = -yPipeBreakLines[0];

            xPipeBreakLines[13] = xPipeBreakLines[1];
            yPipeBreakLines[13] = -yPipeBreakLines[1];

            xPipeBreakLines[14] = xPipeBreakLines[2];
            yPipeBreakLines[14] = -yPipeBreakLines[2];

            xPipeBreakLines[15] = xPipeBreakLines[3];
            yPipeBreakLines[15] = -yPipeBreakLines[3];

            xPipeBreakLines[16] = xPipeBreakLines[4];
            yPipeBreakLines[16] = -yPipeBreakLines[4];

            xPipeBreakLines[17] = xPipeBreakLines[5];
            yPipeBreakLines[17] = -yPipeBreakLines[5];

            xPipeBreakLines[18] = xPipeBreakLines[6];
            yPipeBreakLines[18] = -yPipeBreakLines[6];

            xPipeBreakLines[19] = xPipeBreakLines[7];
            yPipeBreakLines[19] = -yPipeBreakLines[7];

            xPipeBreakLines[20] = xPipeBreakLines[8];
            yPipeBreakLines[20] = -yPipeBreakLines[8];

            xPipeBreakLines[21] = xPipeBreakLines[9];
            yPipeBreakLines[21] = -yPipeBreakLines[9];

            xPipeBreakLines[22] = xPipeBreakLines[10];
            yPipeBreakLines[22] = -yPipeBreakLines[10];

            xPipeBreakLines[23] = xPipeBreakLines[11];
            yPipeBreakLines[23] = -yPipeBreakLines[11];
        }
        public static void GetIsolateBreakSymbolCoordinatesWIthRadius(double radius, out double[] x1, out double[] y1,
                                                                      out double[] x2, out double[] y2)
        {
            // Twenty arc steps give arrays of 21 entries; the extra last slot is filled with the
            // centre point after the loop.
            int dimension = 20;
            x1 = new double[dimension + 1];
            y1 = new double[x1.Length];
            x2 = new double[x1.Length];
            y2 = new double[x1.Length];

            double start     = MathLibrary.DegreesToRadians(45);
            double end       = MathLibrary.DegreesToRadians(-45);
            // increment is negative (-90° / 20 = -4.5° in radians), so adding it lowers the
            // angle and the arc runs from 45° down toward -45°.
            double increment = (end - start)/dimension;
            
            // Fills indices 0-19 only, so the sampled angles are 45°, 40.5°, … down to -40.5°.
            // With radius 3, the first point is about (2.12, 2.12) and the last arc point is about
            // (-1.95, 2.28).
            for(int i=0; i<dimension; i++)
            {                
                // Sine gives X and cosine gives Y, so the angle is measured from the +Y axis and
                // the arc passes over the top of the origin. A zero radius collapses every point
                // to (0, 0).
                x1[i] = radius * Math.Sin(start);
                y1[i] = radius * Math.Cos(start);
                start = start + increment;
            }

            // The final point is the arc's centre, so the point list runs along the arc and then
            // back to the origin.
            x1[x1.Length-1] = 0.0;
            y1[y1.Length-1] = 0.0;

            for(int i=0; i<x1.Length; i++)
            {
                // The second outline mirrors the first across the Y axis with Y unchanged, so it
                // covers -45° to 40.5° instead of 45° to -40.5°.
                x2[i] = -x1[i];
            }

            for(int i=0; i<y1.Length; i++)
            {
                y2[i] = y1[i];
            }
          
        }
        public static void GetIsolateBreakSymbolCoordinates(out double radius, out double[] x1, out double[] y1,
                                                      out double[] x2, out double[] y2)
        {   
            // The fixed radius is returned through the out parameter so callers know the scale of
            // the coordinates they receive.
            radius = 3;
            GetIsolateBreakSymbolCoordinatesWIthRadius(radius, out x1, out y1, out x2, out y2);
        }

        public static void GetFilledTriangleCoordinates(out double[] x, out double[] y)
        {
            // Apex at (0, 2.5) and a base 5 wide along Y -2.5.
            x = new double[] { 0, 2.5, -2.5 };
            y = new double[] { 2.5, -2.5, -2.5 };
        }

        public static void GetFilledLightningBolt(out double[] x, out double[] y)
        {
            // Six points paired by index, spanning X -2.0 to 2.0 and Y -3.5 to 1.5.
            x = new double[] { 0.8, -0.5, 2.0, -0.8, 0.0, -2.0 };
            y = new double[] { 1.5, -0.6, -0.6, -3.5, -1.4, -1.4 };
        }
    }
}
