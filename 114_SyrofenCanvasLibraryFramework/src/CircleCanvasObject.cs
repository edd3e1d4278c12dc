/*
 * Models a circle or ellipse defined by two opposite corner points of its enclosing box. It draws
 * the shape on a canvas driver, exports it as a DXF ellipse and saves it to a binary storage
 * stream. UpdateGeometry sets the points and diameter, clears the cached bounding box and reports
 * the change; Draw, GetDXFElements and CalculateBoundingBox then read the first two points. Write
 * and Read must keep the same field order: diameter, a points-present flag, the point count, then
 * the points. The object has no handles, reports no hit in ContainsPoint and leaves its points in
 * place on MoveBy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Class that encapsulates a circle canvas object.
    /// </summary>
    public class CircleCanvasObject : CanvasObjectBase, ICircleCanvasObject
    {
        #region Private Member Variables

        /// <summary>
        /// Stored and restored by Write and Read, but not used by Draw or export; the bounding box
        /// uses it only when fewer than two points are set.
        /// </summary>
        private double m_diameter;
        /// <summary>
        /// Corner points of the enclosing box, kept as the array reference passed to
        /// UpdateGeometry; drawing, export and the bounding box read only the first two entries.
        /// </summary>
        private GeometryPoint[] m_points;
        /// <summary>
        /// Set together with m_diameterUnit by UpdateDimensionUnits and exposed through the
        /// properties; Write does not store either of them.
        /// </summary>
        private NumericFormatter m_diameterNumericFormatter;
        private Unit m_diameterUnit;

        #endregion // Private Member Variables

        #region Constructors

        public CircleCanvasObject(int id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.CircleCanvasObject, id, canvasLayer)
        {
        }

        #endregion // Constructors

        #region Public Properties

        public override string Name
        {
            get
            {
                return "CircleCanvasObject";
            }
        }

        public GeometryPoint[] Points
        {
            get
            {
                return m_points;
            }
        }

        public Double Diameter
        {
            get
            {
                return m_diameter;
            }
        }

        public NumericFormatter DiameterNumericFormatter
        {
            get
            {
                return m_diameterNumericFormatter;
            }
        }

        public Unit DiameterUnit
        {
            get
            {
                return m_diameterUnit;
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Writes the base state, then the diameter, a flag for whether points exist and, if they
        /// do, the count followed by each point. An empty array is written as true and zero, and a
        /// null array as false alone. Read expects exactly this order.
        /// </summary>
        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);

            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            binaryStream.Write(this.m_diameter);
            binaryStream.Write(this.m_points != null);
            if (this.m_points != null)
            {
                binaryStream.Write(this.m_points.Length);
                for (int i = 0; i < this.m_points.Length; ++i)
                {
                    binaryStream.Write(this.m_points[i]);
                }
            }
        }

        public override void Read(IStorageReadStream stream, int version)
        {
            base.Read(stream, version);

            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            this.m_diameter = binaryStream.ReadDouble();
            // The flag tells a null points array apart from an empty one, so a null array comes
            // back as null rather than as an empty array.
            bool doPivotPointsExist = binaryStream.ReadBoolean();
            if (doPivotPointsExist == true)
            {
                int numberOfPoints = binaryStream.ReadInt();
                this.m_points = new GeometryPoint[numberOfPoints];
                for (int i = 0; i < numberOfPoints; ++i)
                {
                    this.m_points[i] = binaryStream.ReadGeometryPoint();
                }
            }
            else
            {
                this.m_points = null;
            }
        }

        #region ICanvasObject Interface member functions

        /// <summary>
        /// Exports the ellipse spanned by the first two points, shifted so the origin becomes (0,
        /// 0) and converted from feet to the requested units; a zero-width or zero-height box
        /// yields an empty array.
        /// </summary>
        public override Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            GeometryPoint[] movedPoints = MoveGeometryPoints(Points, -origin);
            List<IDXFElement> shapes = new List<IDXFElement>();

            // get the drawing scale of canvas
            double canvasHorizontalVerticalScaleFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

            // Both the horizontal and the vertical difference must be nonzero, so a box that is
            // flat on either axis produces no degenerate ellipse.
            if ((movedPoints[0].X - movedPoints[1].X != 0) && (movedPoints[0].Y - movedPoints[1].Y != 0))
            {
                // The corners may arrive in any order, so the half axes below use the absolute
                // width and height.
                GeometryRectangle geometryRectangle = GeometryRectangle.FromLTRB(movedPoints[0].X, movedPoints[0].Y, movedPoints[1].X, movedPoints[1].Y);
                double rectangleHalfWidth = Math.Abs(geometryRectangle.Width) / 2.0;
                double rectangleHalfHeight = Math.Abs(geometryRectangle.Height) / 2.0;

                double unitizedRectangleHalfWidth = UnitizeDouble(rectangleHalfWidth, horizontalLengthUnit);
                // Vertical measures, here the half height and the center Y, are multiplied by the
                // ratio of horizontal to vertical drawing scale. For example, scales of 2 and 1
                // give a factor of 2, so a half height of 1 foot exported in feet becomes 2.
                double unitizedRectangleHalfHeight = UnitizeDouble(rectangleHalfHeight, verticalLengthUnit) * canvasHorizontalVerticalScaleFactor;
                DXFEllipse ellipse = new DXFEllipse(UnitizeDouble(geometryRectangle.Center.X, horizontalLengthUnit), UnitizeDouble(geometryRectangle.Center.Y, verticalLengthUnit) * canvasHorizontalVerticalScaleFactor,
                    unitizedRectangleHalfWidth, unitizedRectangleHalfHeight);
                shapes.Add(ellipse);
            }

            return shapes.ToArray();
        }

        /// <summary>
        /// Draws the ellipse inscribed in the box between the first two points, using the draw
        /// color and line width under the object's smoothing mode.
        /// </summary>
        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawingColor = GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
            // The driver's current smoothing mode is saved so that the finally block restores it
            // even if drawing throws, which leaves later objects unaffected.
            SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(this.GetSmoothingMode());

            try
            {
                // As in export, a box with zero width or zero height draws nothing.
                if ((Points[0].X - Points[1].X != 0) && (Points[0].Y - Points[1].Y != 0))
                {
                    canvasDriver.DrawDriver.DrawEllipse(GeometryRectangle.FromLTRB(Points[0].X, Points[0].Y, Points[1].X, Points[1].Y), drawingColor, lineWidth);
                }
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }
        }

        #endregion // ICanvasObject Interface member functions

        #region ICircleCanvasObject Interface member functions

        /// <summary>
        /// A NaN diameter leaves the stored diameter unchanged, so a caller can update only the
        /// points; the points array is kept as passed, not copied. The cached box is cleared before
        /// the change is reported, so any box requested afterwards is computed from the new points.
        /// </summary>
        public void UpdateGeometry(GeometryPoint[] points, Double diameter)
        {
            if (!Double.IsNaN(diameter))
            {
                this.m_diameter = diameter;
            }

            this.m_points = points;

            InvalidateBoundingBox();

            ReportGeometryChange();
        }

        /// <summary>
        /// Stores the formatter and unit and clears the cached box; unlike UpdateGeometry, it does
        /// not report a geometry change.
        /// </summary>
        public void UpdateDimensionUnits(NumericFormatter diameterNumericFormatter, Unit diameterUnit)
        {
            this.m_diameterNumericFormatter = diameterNumericFormatter;
            this.m_diameterUnit = diameterUnit;

            InvalidateBoundingBox();
        }

        #endregion

        #region Hit Testing

        /// <summary>
        /// Hit testing never matches this object: the handle is set to null and false is returned.
        /// </summary>
        public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            return (false);
        }

        /// <summary>
        /// The body is empty, so moving the object leaves its points where they are; the
        /// handle-index overload below forwards here.
        /// </summary>
        public override void MoveBy(GeometryPoint offset)
        {
        }

        public override void MoveBy(GeometryPoint offset, int handleIndex)
        {
            MoveBy(offset);
        }

        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            double lineWidth = this.GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
            // The box spans the first two points, grown by the line width on each side; without
            // them it spans 0 to Diameter on both axes.
            if (m_points == null || m_points.Length < 2)
            {
                return GeometryRectangle.FromLTRB(-lineWidth, Diameter + lineWidth, Diameter + lineWidth, -lineWidth);
            }
            // Example: points (1, 2) and (4, 0) with a 0.1 width give left 0.9, top 2.1, right 4.1
            // and bottom -0.1; top is the larger Y.
            double left = Math.Min(m_points[0].X, m_points[1].X);
            double right = Math.Max(m_points[0].X, m_points[1].X);
            double bottom = Math.Min(m_points[0].Y, m_points[1].Y);
            double top = Math.Max(m_points[0].Y, m_points[1].Y);
            return GeometryRectangle.FromLTRB(left - lineWidth, top + lineWidth, right + lineWidth, bottom - lineWidth);
        }

        #endregion //Hit Testing

        #region Overridden events

        /// <summary>
        /// A line-width change alters the padding added in CalculateBoundingBox, so the cached box
        /// is cleared after the base handler runs.
        /// </summary>
        protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, Double oldLineWidth, Double newLineWidth)
        {
            base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
            this.InvalidateBoundingBox();
        }

        /// <summary>
        /// A font change also clears the cached box, although this shape draws no text.
        /// </summary>
        protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
        {
            base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
            this.InvalidateBoundingBox();
        }

        #endregion // Overridden Events

        /// <summary>
        /// Returns null: this object exposes no handles.
        /// </summary>
        protected override ICanvasObjectHandle[] GetHandles()
        {
            return null;
        }

        #endregion // Public Methods
    }
}
