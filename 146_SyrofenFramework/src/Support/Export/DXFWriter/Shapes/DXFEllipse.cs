using System;
using System.IO;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
    /// <summary>
    /// Drawn as a closed 40-point POLYLINE, not a native ELLIPSE entity; Name still returns ELLIPSE
    /// but is never written.
    /// </summary>
    public class DXFEllipse : DXFShapeBase
    {
        //Members
        protected int m_CADColor;
        protected DXFPolyLine aPolyLine;

        //contructors

        public DXFEllipse(double centerXPosition, double centerYPosition, double hRadius, double vRadius) :
        this(centerXPosition, centerYPosition, hRadius, vRadius, "0", 0)
        {
        }

        public DXFEllipse(double centerXPosition, double centerYPosition, double hRadius, double vRadius,
            string aLayer, int aCADColor) :
            base(centerXPosition, centerYPosition, 0)
        {
            // With 40 points the step is 2π/40 = 9 degrees, so the last point is at 351 degrees
            // and Closed joins it back to the first.
            int numberOfPolylinePoints = 40;

            double[] x = new double[numberOfPolylinePoints];
            double[] y = new double[numberOfPolylinePoints];
            
            m_Layer = aLayer;
            m_CADColor = aCADColor;

            // define the step-size.
            double maxTheta = 2.0 * Math.PI;
            double minTheta = 0.0;
            double minusStep = (maxTheta - minTheta) / numberOfPolylinePoints;

            double currTheta = minTheta;

            for (int i = 0; i < numberOfPolylinePoints; i++)
            {
                x[i] = hRadius * Math.Cos(currTheta) + centerXPosition;
                // Axes are aligned with X and Y; hRadius scales X and vRadius scales Y, with no
                // rotation.
                y[i] = vRadius * Math.Sin(currTheta) + centerYPosition;
                currTheta += minusStep;
            }

            // The polyline's own position is 0,0 since the vertices already hold absolute
            // coordinates.
            aPolyLine = new DXFPolyLine(0.0, 0.0);

            // Closed must be set before Write because it decides whether flag 70 is emitted.
            aPolyLine.Closed = true;

            // use a for loop that counts to length of x, because they're both the
            // same size.
            for (int i = 0; i < x.Length; i++)
            {
                // The polyline is made with layer "0" and colour 0 and is not given this ellipse's
                // aLayer or aCADColor.
                aPolyLine.AddVertex(x[i], y[i]);
            }

            m_Product = "Bentley_Syrofen_Solutions";
            
        }

        //method overrides
        public override void Write(StreamWriter aStream)
        {
            Begin(aStream);
            End(aStream);
        }

        protected override void Begin(StreamWriter aStream)
        {
            aPolyLine.Write(aStream);
        }

        protected override void End(StreamWriter aStream)
        {
            //vaporware to allow child types to add data
        }

        public override string Name()
        {
            return "ELLIPSE";
        }
    }
}
