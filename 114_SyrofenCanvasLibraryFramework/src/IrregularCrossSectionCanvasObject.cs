using System;
using System.Drawing;
using System.Globalization;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Draws a cross section as an open polyline through its station and elevation pairs. It has no
    /// handles, cannot be hit by ContainsPoint and ignores moves.
    /// </summary>
    public class IrregularCrossSectionCanvasObject : CanvasObjectBase, IIrregularCrossSectionCanvasObject
    {
        public IrregularCrossSectionCanvasObject(Int32 id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.IrregularCrossSectionCanvasObject, id, canvasLayer)
        {
        }

        #region Properties

        public override String Name
        {
            get { return "IrregularCrossSectionCanvasObject"; }
        }

        /// <summary>
        /// The location of the left bank in this cross section in world units.
        /// </summary>
        public Double LeftBankStation
        {
            get { return m_leftBankStation; }
        }
        private Double m_leftBankStation;

        /// <summary>
        /// The location of the right bank in this cross section in world units.
        /// </summary>
        public Double RightBankStation
        {
            get { return m_rightBankStation; }
        }
        private Double m_rightBankStation;

        /// <summary>
        /// The (station, elevation) pairs in world units that define this cross section.
        /// </summary>
        public GenericPair<Double, Double>[] StationElevationPairs
        {
            get { return m_stationElevationPairs; }
        }
        GenericPair<Double, Double>[] m_stationElevationPairs;

        /// <summary>
        /// The NumericFormatter currently being used to display the station on the screen.
        /// </summary>
        public NumericFormatter StationNumericFormatter
        {
            get { return m_stationNumericFormatter; }
        }
        private NumericFormatter m_stationNumericFormatter;

        /// <summary>
        /// The NumericFormatter currently being used to display the elevation on the screen.
        /// </summary>
        public NumericFormatter ElevationNumericFormatter
        {
            get { return m_elevationNumericFormatter; }
        }
        private NumericFormatter m_elevationNumericFormatter;

        /// <summary>
        /// The unit the station is displayed in.
        /// </summary>
        public Unit StationUnit
        {
            get { return m_stationUnit; }
        }
        private Unit m_stationUnit;

        /// <summary>
        /// The unit the elevation is displayed in.
        /// </summary>
        public Unit ElevationUnit
        {
            get { return m_elevationUnit; }
        }
        private Unit m_elevationUnit;

        #endregion

        #region Methods

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
            // The cast assumes a binary storage stream; any other stream type throws
            // InvalidCastException here.
            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream) stream;

            //v0
            binaryStream.Write(m_leftBankStation);
            // The field order written here must match Read exactly: left bank, right bank, a
            // presence flag, then the count and each station and elevation.
            binaryStream.Write(m_rightBankStation);
            // A flag is written before the array so that a null array round-trips as null and not
            // as an empty one.
            binaryStream.Write(m_stationElevationPairs != null);
            if (m_stationElevationPairs != null)
            {
                binaryStream.Write(m_stationElevationPairs.Length);
                for (Int32 i = 0; i < m_stationElevationPairs.Length; i++)
                {
                    binaryStream.Write(m_stationElevationPairs[i].First);
                    binaryStream.Write(m_stationElevationPairs[i].Second);
                }
            }
        }

        public override void Read(IStorageReadStream stream, Int32 version)
        {
            // Fields are read in the same order Write stores them; the version is passed to the
            // base and not checked here.
            base.Read(stream, version);
            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            //v0
            m_leftBankStation = binaryStream.ReadDouble();
            m_rightBankStation = binaryStream.ReadDouble();
            // A false flag restores a null array, so BuildPoints returns null and Draw and
            // GetDXFElements draw nothing.
            Boolean hasStationElevationPairs = binaryStream.ReadBoolean();
            if (!hasStationElevationPairs)
            {
                m_stationElevationPairs = null;
            }
            else
            {
                // Zero pairs yields an empty array, not null.
                Int32 numberOfPairs = binaryStream.ReadInt();
                m_stationElevationPairs = new GenericPair<Double, Double>[numberOfPairs];
                for (Int32 i = 0; i < numberOfPairs; i++)
                {
                    m_stationElevationPairs[i] = new GenericPair<Double, Double>(
                        binaryStream.ReadDouble(),
                        binaryStream.ReadDouble());
                }
            }
        }

        /// <summary>
        /// Get the DXF elements representing this object.
        /// </summary>
        /// <param name="origin">The origin that should be subtracted from all vertices.</param>
        public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            // A null array or a single pair gives no DXF output and the method returns null, not
            // an empty array.
            GeometryPoint[] orderedVertices = BuildPoints();

            if (orderedVertices != null && orderedVertices.Length >= 2)
            {
                //translate world to origin
                GeometryPoint[] translatedPoints = MoveGeometryPoints(orderedVertices, -origin);

                //calculate the vertical to horizontal ratio
                Double verticalToHorizontalRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

                //convert units to those given
                GeometryPoint[] unitedPoints = UnitizeGeometryPoints(translatedPoints, horizontalLengthUnit, verticalLengthUnit);
                // The first vertex goes to the constructor and the loop starts at index 0 again,
                // so the first point appears in the polyline twice.
                DXFPolyLine drawable = new DXFPolyLine(unitedPoints[0].X, unitedPoints[0].Y * verticalToHorizontalRatio);
                for (Int32 i = 0; i < unitedPoints.Length; ++i)
                {
                    drawable.AddVertex(unitedPoints[i].X, unitedPoints[i].Y * verticalToHorizontalRatio);
                }

                //set other settings
                drawable.Closed = false; //closure is handled by the size elements
                drawable.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
                drawable.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);

                return new IDXFElement[] { drawable };
            }

            return null;
        }


        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawColor = GetDrawColor();
            Double lineWidth = GetLineWidth();

            //size the line width for the drawing scales
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);

            //store the current smoothing mode and set the new one
            System.Drawing.Drawing2D.SmoothingMode previousSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            // The previous smoothing mode is restored in the finally block, so a failed draw does
            // not change the mode for later objects.
            canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

            try
            {
                GeometryPoint[] points = BuildPoints();
                // At least two points are needed to draw a line; with fewer, nothing is drawn.
                if (points != null && points.Length >= 2)
                {
                    canvasDriver.DrawDriver.DrawPolyline(
                        points,
                        drawColor,
                        lineWidth,
                        false);
                }
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(previousSmoothingMode);
            }
        }

        /// <summary>
        /// Updates the geometry of the irregular cross section.
        /// </summary>
        /// <remarks>The changes made here should not trigger a re-render of anything upstream.</remarks>
        public void UpdateGeometry(Double leftBankStation, Double rightBankStation, GenericPair<Double, Double>[] stationElevationPairs)
        {
            // The array is stored by reference, so later changes the caller makes to it show up
            // here without the bounding box being invalidated.
            m_leftBankStation = leftBankStation;
            m_rightBankStation = rightBankStation;
            m_stationElevationPairs = stationElevationPairs;
            InvalidateBoundingBox();
            ReportGeometryChange();
        }

        /// <summary>
        /// Updates the units used to display the dimensions.
        /// </summary>
        /// <param name="stationNumericFormatter">The numeric formatter use to display the station.</param>
        /// <param name="stationUnit">The unit that the station is displayed in.</param>
        /// <param name="elevationNumericFormatter">The numeric formatter use to display the elevation.</param>
        /// <param name="elevationUnit">The unit that the elevation is displayed in.</param>
        public void UpdateDimensionUnits(NumericFormatter stationNumericFormatter, Unit stationUnit, NumericFormatter elevationNumericFormatter, Unit elevationUnit)
        {
            m_stationNumericFormatter = stationNumericFormatter;
            m_stationUnit = stationUnit;
            m_elevationNumericFormatter = elevationNumericFormatter;
            m_elevationUnit = elevationUnit;
            // The bounding box is invalidated although this class draws no dimension text.
            InvalidateBoundingBox();
        }

        public override Boolean ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            return false;
        }

        public override void MoveBy(GeometryPoint offset)
        {
            return; //no move ability
        }

        public override void MoveBy(GeometryPoint offset, Int32 handleIndex)
        {
            MoveBy(offset);
        }

        #endregion

        #region Framework Methods

        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            //Handle currently being called when in a state that should return an empty bounding box. Making sure this can't break.
            if (StationElevationPairs == null || StationElevationPairs.Length == 0)
            {
                return GeometryRectangle.Empty;
            }

            Double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);

            Double minStation = StationElevationPairs[0].First;
            Double maxStation = StationElevationPairs[0].First;
            Double minElevation = StationElevationPairs[0].Second;
            Double maxElevation = StationElevationPairs[0].Second;
            for (Int32 i = 1; i < StationElevationPairs.Length; i++)
            {
                minStation = Math.Min(minStation, StationElevationPairs[i].First);
                maxStation = Math.Max(maxStation, StationElevationPairs[i].First);
                minElevation = Math.Min(minElevation, StationElevationPairs[i].Second);
                maxElevation = Math.Max(maxElevation, StationElevationPairs[i].Second);
            }

            // The box is padded by the line width on every side so the stroke is not clipped. Top
            // is the largest elevation because Y increases upward in world units.
            return GeometryRectangle.FromLTRB(
                minStation - lineWidth,
                maxElevation + lineWidth,
                maxStation + lineWidth,
                minElevation - lineWidth);
        }

        protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, Double oldLineWidth, Double newLineWidth)
        {
            base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
            InvalidateBoundingBox();
        }

        protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
        {
            base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
            InvalidateBoundingBox();
        }

        /// <summary>
        /// A null result means there are no selection handles.
        /// </summary>
        protected override ICanvasObjectHandle[] GetHandles()
        {
            return null;
        }

        #endregion

        #region Private Methods

        private GeometryPoint[] BuildPoints()
        {
            if (StationElevationPairs == null)
            {
                return null;
            }

            GeometryPoint[] points = new GeometryPoint[StationElevationPairs.Length];
            for (Int32 i = 0; i < StationElevationPairs.Length; ++i)
            {
                points[i] = new GeometryPoint(StationElevationPairs[i].First, StationElevationPairs[i].Second);
            }

            return points;
        }

        private String ConvertNumberToString(Double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
        {
            if (numericFormatter != null)
            {
                return TextManager.Current["hcf_UnitizedNumberWithUnitLabel",
                    numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn),
                    numericFormatter.DisplayUnit.ShortLabel];
            }
            else
            {
                // With no formatter the bare number is shown in the current culture with no unit
                // label.
                return number.ToString(CultureInfo.CurrentCulture);
            }
        }

        #endregion
    }
}
