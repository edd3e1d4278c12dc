/*
 * Base for decoration objects: it caches each object's bounding box and supplies conversion
 * helpers to subclasses. GetBoundingBox computes the box through the abstract CalculateBoundingBox
 * on the first request and reuses it until a subclass calls InvalidateBoundingBox. The helpers
 * treat stored geometry as feet. They convert lengths, points and rectangles to export units,
 * translate points by an offset, turn line widths into world or DXF widths, and map colors and
 * text justification to DXF integer codes.
 */
using System;
using System.Drawing;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Abstract class that encapsulates the base functionality for an object that decorates.
    /// </summary>
    public abstract class DecorationObjectBase : IDecorationObject
    {
        #region Member Variables

        /// <summary>
        /// Null means no valid box is cached; the next GetBoundingBox call fills it.
        /// </summary>
        private GeometryRectangle? m_boundingBox;

        #endregion // Member Variables

        #region Constructor

        public DecorationObjectBase() { }

        #endregion // Constructor

        #region IDecorationObject Interface member functions

        /// <summary>
        /// The canvas driver is used only when the box is recalculated, so a cached box is returned
        /// unchanged even when a different driver is passed.
        /// </summary>
        public GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver)
        {
            if (!BoundingBox.HasValue)
            {
                BoundingBox = CalculateBoundingBox(canvasDriver);
            }

            return BoundingBox.Value;
        }

        public abstract void Draw(ICanvasDriver canvasDriver);
        public abstract IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit);

        #endregion // IDecorationObject Interface member functions

        #region protected methods

        protected void InvalidateBoundingBox()
        {
            BoundingBox = null;
        }

        protected abstract GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver);

        /// <summary>
        /// A positive width is a length in feet, returned as is or converted to inches. Zero or
        /// negative is a size in window pixels: zero is read as 1 and a negative value as its
        /// magnitude, rounded up and mapped to world distance. For example, -2.3 becomes 3 pixels,
        /// and 0.5 with conversion on gives 6.
        /// </summary>
        protected double ConvertLineWidthToWorldUnits(double lineWidth, ICanvasDriver canvasDriver, bool convertFeetToInchesIfPositive)
        {
            // If the line width is positive, we know its intended to be feet, so simply return.
            if (lineWidth > 0)
            {
                if (convertFeetToInchesIfPositive == false)
                {
                    return (lineWidth);
                }
                else
                {
                    return (Unit.Inches.ConvertFrom(lineWidth, Unit.Feet));
                }
            }

            //If the line width is zero, just return the smallest possible line width.
            if (lineWidth == 0)
            {
                lineWidth = 1.0;
            }
            else
            {
                lineWidth = Math.Abs(lineWidth);
            }

            // The same pixel count is used on both axes, and the larger world component is
            // returned, which covers unequal horizontal and vertical scaling.
            GeometryPoint worldLineWidth = canvasDriver.TransformDriver.TransformWindowToWorldDistance(new Size((int)Math.Ceiling(lineWidth), (int)Math.Ceiling(lineWidth)));
            return (Math.Max(worldLineWidth.X, worldLineWidth.Y));
        }

        /// <summary>
        /// Negative widths become 0; zero and positive widths pass through unchanged, with no unit
        /// conversion.
        /// </summary>
        protected double ConvertLineWidthToDXFWorldUnits(double lineWidth)
        {
            // Since we cannot get erased lines back by resetting the color, covert erased color to smallest
            // possible width. 
            // The same for invisible lines.
            if (lineWidth < 0.0)
            {
                lineWidth = 0.0;
            }

            return (lineWidth);
        }

        protected int ConvertDrawingColorToDXFColor(DrawingColor drawingColor)
        {
            return (ColorIndexLookupMapManager.Current.ConvertDrawingColorToDXFColor(drawingColor));
        }

        /// <summary>
        /// Left, Center and Right map to 0, 1 and 2; any other value falls back to 0, the same as
        /// Left.
        /// </summary>
        protected int ConvertHorizontalJustificationToDXFJustification(HorizontalJustification horizontalJustification)
        {
            switch (horizontalJustification)
            {
                case HorizontalJustification.Left:
                    return (0);
                case HorizontalJustification.Center:
                    return (1);
                case HorizontalJustification.Right:
                    return (2);
                default:
                    return (0);
            }
        }

        /// <summary>
        /// Bottom, Middle and Top map to 1, 2 and 3; any other value falls back to 1, the same as
        /// Bottom.
        /// </summary>
        protected int ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification verticalJustification)
        {
            switch (verticalJustification)
            {
                case VerticalJustification.Bottom:
                    return (1);
                case VerticalJustification.Middle:
                    return (2);
                case VerticalJustification.Top:
                    return (3);
                default:
                    return (1);
            }
        }

        /// <summary>
        /// The value is taken to be in feet and converted into unit, so 2 with Unit.Inches gives
        /// 24.
        /// </summary>
        protected double UnitizeDouble(double val, Unit unit)
        {
            return unit.ConvertFrom(val, Unit.Feet);
        }

        protected GeometryPoint UnitizeGeometryPoint(GeometryPoint point, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            return new GeometryPoint(horizontalLengthUnit.ConvertFrom(point.X, Unit.Feet), verticalLengthUnit.ConvertFrom(point.Y, Unit.Feet));
        }

        /// <summary>
        /// A null array yields null; otherwise a new array of the same length is returned, holding
        /// new points, and the input array is not written to.
        /// </summary>
        protected GeometryPoint[] UnitizeGeometryPoints(GeometryPoint[] points, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            if (points == null)
            {
                return null;
            }

            GeometryPoint[] unitizedgeometryPoints = new GeometryPoint[points.Length];
            for (int i = 0; i < points.Length; ++i)
            {
                unitizedgeometryPoints[i] = UnitizeGeometryPoint(points[i], horizontalLengthUnit, verticalLengthUnit);
            }
            return unitizedgeometryPoints;
        }

        /// <summary>
        /// Each edge is converted on its own axis: the horizontal unit for left and right, the
        /// vertical unit for top and bottom.
        /// </summary>
        protected GeometryRectangle UnitizeGeometryRectangle(GeometryRectangle rectangle, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            return GeometryRectangle.FromLTRB(horizontalLengthUnit.ConvertFrom(rectangle.Left, Unit.Feet), verticalLengthUnit.ConvertFrom(rectangle.Top, Unit.Feet),
                                              horizontalLengthUnit.ConvertFrom(rectangle.Right, Unit.Feet), verticalLengthUnit.ConvertFrom(rectangle.Bottom, Unit.Feet));
        }

        protected GeometryPoint MoveGeometryPoint(GeometryPoint point, GeometryPoint offset)
        {
            return new GeometryPoint(point.X + offset.X, point.Y + offset.Y);
        }

        /// <summary>
        /// Follows the same null and new-array rules; each point gets offset added, so passing
        /// -origin moves origin to (0, 0).
        /// </summary>
        protected GeometryPoint[] MoveGeometryPoints(GeometryPoint[] points, GeometryPoint offset)
        {
            if (points == null)
            {
                return null;
            }

            GeometryPoint[] movedgeometryPoints = new GeometryPoint[points.Length];
            for (int i = 0; i < points.Length; ++i)
            {
                movedgeometryPoints[i] = MoveGeometryPoint(points[i], offset);
            }
            return movedgeometryPoints;
        }

        /// <summary>
        /// Only the position moves; width and height are kept.
        /// </summary>
        protected GeometryRectangle MoveGeometryRectangle(GeometryRectangle rectangle, GeometryPoint offset)
        {
            return new GeometryRectangle(rectangle.X + offset.X, rectangle.Y + offset.Y, rectangle.Width, rectangle.Height);
        }

        #endregion // protected methods

        #region Private Member Properties

        private GeometryRectangle? BoundingBox
        {
            get
            {
                return m_boundingBox;
            }
            set
            {
                m_boundingBox = value;
            }
        }

        #endregion // Private Member Properties
    }
}
