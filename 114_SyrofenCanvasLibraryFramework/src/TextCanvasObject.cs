/*
 * Represents a text annotation on a canvas layer: it draws a string at its location plus a
 * separate offset, exports it as one DXF text entity per line, hit-tests it and saves and loads
 * its state. The rotated outline of the text (the oriented box points) is computed on first use
 * and cached. The bounding box and center point are derived from that outline, and edits to text,
 * justification, offset, scale, location, font or text height multiplier clear these caches. When
 * the text is aligned with a polyline, its rotation is marked invalid by offset, location,
 * alignment or polyline changes. The next rotation request recomputes it from the polyline segment
 * closest to the location. The canvas geometry-change subscription made in the constructor is
 * removed in Dispose.
 */
using System;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;

using System.Drawing;
using Syrofen.Support.Units;
using Syrofen.Framework;
using System.Drawing.Drawing2D;

using Syrofen.Support.Library;

namespace Syrofen.CanvasLibrary.Framework
{
	public class TextCanvasObject : PointCanvasObjectBase, ITextCanvasObject
	{
		#region Constants

		/// <summary>
		/// Passed unchanged as the line spacing percent when multi-line text is split into single
		/// DXF lines.
		/// </summary>
		private const double DEFAULT_DXF_LINE_SPACING_PERCENT = .5;

		#endregion

		#region Private Members

		private string m_text;
		private TextFormat m_textFormat = TextFormat.Default;
        private GeometryPoint m_offset = GeometryPoint.Empty;
        /// <summary>
        /// Cached outline of the rotated text; null means it must be recalculated from the current
        /// driver on next access.
        /// </summary>
        private GeometryPoint[] m_orientedBoxPoints;
        /// <summary>
        /// Starts true, and is only consulted by IsRotationValid when AlignTextWithPolyline is set.
        /// </summary>
        private bool m_isRotationValid = true;
        private bool m_preventVerticalExaggerationOnOffset;
        private bool m_alignTextWithPolyline;
        /// <summary>
        /// Null means no polyline is referenced, so alignment cannot recompute rotation and
        /// polyline geometry events are ignored.
        /// </summary>
        private CanvasObjectIdentifier? m_polylineCanvasObjectIdentifier;
 
		#endregion

		#region Constructor

		public TextCanvasObject(int id, ICanvasLayer canvasLayer)
			: base(CanvasObjectType.TextCanvasObject, id, canvasLayer)
		{
			// Subscribes to every canvas geometry change; Dispose must run to remove this handler.
			InitializeCanvasEventHandlers();
		}

		#endregion

		#region ITextCanvasObject Members

		public string Text
		{
			get { return m_text; }
		}

		public HorizontalJustification HorizontalJustification
		{
			get { return TextFormat.HorizontalJustification; }
		}
		public VerticalJustification VerticalJustification
		{
			get { return TextFormat.VerticalJustification; }
		}

		public bool PreventVerticalExaggerationOnOffset
        {
            get { return m_preventVerticalExaggerationOnOffset; }
        }
        public GeometryPoint Offset
        {
            get { return m_offset; }
            private set { m_offset = value; }
        }
        public bool AlignTextWithPolyline
        {
            get { return m_alignTextWithPolyline; }
        }
        public CanvasObjectIdentifier PolylineCanvasObjectIdentifier
        {
            // With no stored identifier this returns an identifier built from (0, 0) rather than
            // null.
            get { return m_polylineCanvasObjectIdentifier ?? new CanvasObjectIdentifier(0, 0); }
        }
        public bool IsRotationValid
        {
            // Rotation counts as valid whenever alignment is off, regardless of the stored flag.
            get { return !AlignTextWithPolyline || m_isRotationValid; }
            private set { m_isRotationValid = value; }
        }

		#endregion

		#region ICanvasObject Members

		public override string Name
		{
			get
			{
				return "TextCanvasObject";
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			DisposeCanvasEventHandlers();
		}

		public override void Write(Syrofen.Support.Storage.IStorageWriteStream stream)
		{
			base.Write(stream);

            // The cast requires a binary stream; any other stream type throws
            // InvalidCastException.
            IStorageBinaryWriteStream binaryWriteStream = (IStorageBinaryWriteStream)stream;

			// A presence flag precedes the string so that a null text round-trips as null instead
			// of as an empty string.
			binaryWriteStream.Write(m_text != null);
			if (m_text != null)
			{
				binaryWriteStream.Write(m_text);
			}

			// Field order from here on must match Read exactly, since the stream carries no field
			// names.
			m_textFormat.Write(binaryWriteStream);
            binaryWriteStream.Write(m_preventVerticalExaggerationOnOffset);
			binaryWriteStream.Write(m_offset);
            binaryWriteStream.Write(m_alignTextWithPolyline);

            binaryWriteStream.Write(m_polylineCanvasObjectIdentifier.HasValue);
            if (m_polylineCanvasObjectIdentifier.HasValue)
            {
                m_polylineCanvasObjectIdentifier.Value.Write(binaryWriteStream);
            }

            binaryWriteStream.Write(m_isRotationValid);
		}

		public override void Read(Syrofen.Support.Storage.IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

            IStorageBinaryReadStream binaryReadStream = (IStorageBinaryReadStream)stream;

            bool hasText = binaryReadStream.ReadBoolean();
			if (hasText)
			{
				m_text = binaryReadStream.ReadString();
			}
			else
			{
				m_text = null;
			}

			// TextFormat is a struct, so a zeroed instance is created and then filled by Read.
			m_textFormat = new TextFormat();
			m_textFormat.Read(binaryReadStream, version);
			m_preventVerticalExaggerationOnOffset = binaryReadStream.ReadBoolean();
			m_offset = binaryReadStream.ReadGeometryPoint();
            m_alignTextWithPolyline = binaryReadStream.ReadBoolean();

            bool hasPolylineCanvasObjectIdentifier = binaryReadStream.ReadBoolean();
            if (hasPolylineCanvasObjectIdentifier)
            {
                CanvasObjectIdentifier polylineCanvasObjectIdentifier = new CanvasObjectIdentifier();
                polylineCanvasObjectIdentifier.Read(binaryReadStream, version);
                m_polylineCanvasObjectIdentifier = polylineCanvasObjectIdentifier;
            }
            else
            {
                m_polylineCanvasObjectIdentifier = null;
            }

            m_isRotationValid = binaryReadStream.ReadBoolean();

            // Loaded text, format and offset change the outline, so the cached box is discarded.
            InvalidateOrientedBox();
		}

        public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
            // Hidden annotations export as an empty array rather than null.
            if (CanvasLayer.IsAnnotationVisible)
            {
                GeometryPoint location = GetAbsoluteLocation();
                // The absolute location is shifted so that origin becomes zero, then converted to
                // unit-less coordinates using the two length units.
                GeometryPoint offsetLocation = MoveGeometryPoint(location, -origin);
                GeometryPoint unitlessLocation = UnitizeGeometryPoint(offsetLocation, horizontalLengthUnit, verticalLengthUnit);

                double lineSpacingPercent = DEFAULT_DXF_LINE_SPACING_PERCENT;

                // The utility splits the text into lines and gives each its own position,
                // justification, scale, color and rotation; the two delegates convert the canvas
                // justification enums into DXF integer codes.
                SingleLineTextDXFData[] singleLineDXFData = TextUtilityLibrary.BreakUpTextIntoSingleLinesForDXF(
                    canvasDriver,
                    Text, 
                    unitlessLocation, 
                    GetDrawColor(),
                    GetTotalScale(), 
                    GetRotation(canvasDriver),
                    TextFormat.HorizontalJustification, 
                    TextFormat.VerticalJustification, 
                    new GenericGetOneObjectWithOneParameterEventHandler<HorizontalJustification, int>(ConvertHorizontalJustificationToDXFJustification),
                    new GenericGetOneObjectWithOneParameterEventHandler<VerticalJustification, int>(ConvertVerticalJustificationToDXFVerticalJustification),
                    lineSpacingPercent,
                    verticalLengthUnit);

                // A null result from the splitter also yields an empty array.
                if (singleLineDXFData != null)
                {
                    IDXFElement[] textDxfElements = new IDXFElement[singleLineDXFData.Length];
                    for (int i = 0; i < singleLineDXFData.Length; i++)
                    {
                        SingleLineTextDXFData data = singleLineDXFData[i];

                        DXFText text = new DXFText(data.Text, data.X, data.Y, data.Rotation);
                        text.Justification = data.HorizontalJustification;
                        text.VerticalJustification = data.VerticalJustification;
                        text.Scale = data.Scale;
                        text.Color = data.Color;

                        textDxfElements[i] = text;
                    }
                    return textDxfElements;
                }
                return new IDXFElement[0];
            }
            return new IDXFElement[0];
		}

		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
            if (CanvasLayer.IsAnnotationVisible)
            {
                GeometryPoint location = GetAbsoluteLocation();
                // The selection offset shifts only selected objects, so unselected text is drawn
                // at its true position.
                if (IsSelected)
                {
                    location.X += selectionOffset.X;
                    location.Y += selectionOffset.Y;
                }

                Font font = GetFont();
                DrawingColor color = IsSelected ? GetSelectionColor() : GetDrawColor();
                GeometryPoint totalScale = GetTotalScale();
                double rotation = GetRotation(canvasDriver);

                // The driver's smoothing mode is saved here and restored in the finally block,
                // even if drawing throws.
                SmoothingMode initialSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
                canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

                try
                {
                    canvasDriver.DrawDriver.DrawString(Text, font, location, color, totalScale, rotation, m_textFormat);

                    if (IsSelected)
                    {
                        DrawHandles(canvasDriver, selectionOffset);
                    }
                }
                finally
                {
                    canvasDriver.DrawDriver.SetSmoothingMode(initialSmoothingMode);
                }
            }
		}

		/// <summary>
		/// Hit-tests in stages: a handle of a selected object wins first; otherwise the bounding
		/// box rejects distant points cheaply before the finer test against the rotated outline.
		/// </summary>
		public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
		{
			if (IsSelected)
			{
				canvasObjectHandle = GetHandleThatContainsPoint(point, canvasDriver);
			}
			else
			{
				canvasObjectHandle = null;
			}

			if (canvasObjectHandle != null)
			{
				return true;
			}
			else
			{
				if (GetBoundingBox(canvasDriver).Contains(point.X, point.Y))
				{
					// Working copies keep the cached outline array unchanged while corners are
					// moved.
					GeometryPoint[] testOrientedBoxPoints = new GeometryPoint[ GetOrientedBoxPoints(canvasDriver).Length ];
					Array.Copy(GetOrientedBoxPoints(canvasDriver), 0, testOrientedBoxPoints, 0, GetOrientedBoxPoints(canvasDriver).Length);

					// Move each test line end point to the base point so we have some room
					// to check for small text.
					GeometryPoint offset = GetSelectionOffset(canvasDriver);
					// Negated length of the selection offset vector; an offset of (3, 4) gives -5.
					double distance = -Math.Sqrt(offset.X * offset.X + offset.Y * offset.Y);

					GeometryPoint[] polygonPoints = new GeometryPoint[GetOrientedBoxPoints(canvasDriver).Length];
					Array.Copy(GetOrientedBoxPoints(canvasDriver), 0, polygonPoints, 0, GetOrientedBoxPoints(canvasDriver).Length);
					GeometryPoint location = GetCenterPoint(canvasDriver);

					// The last element repeats the first to close the polygon, so the loop stops
					// one short and the closing point is copied back afterwards.
					for (int i = 0; i < testOrientedBoxPoints.Length - 1; i++)
					{
						testOrientedBoxPoints[i] = MathLibrary.GetPointAtDistanceIntoLine(testOrientedBoxPoints[i], location, distance);
					}
					testOrientedBoxPoints[testOrientedBoxPoints.Length - 1] = testOrientedBoxPoints[0];

					// Validate
					for (int i = 0; i < polygonPoints.Length - 1; i++)
					{
						// if the point is not in the polygon we need to keep it as it is.
						if (!MathLibrary.IsPointInPolygon(polygonPoints[i], testOrientedBoxPoints))
						{
							testOrientedBoxPoints[i] = polygonPoints[i];
						}
						else if (MathLibrary.IsPointInPolygon(testOrientedBoxPoints[i], polygonPoints))
						{
							testOrientedBoxPoints[i] = polygonPoints[i];
						}
					}
					testOrientedBoxPoints[testOrientedBoxPoints.Length - 1] = testOrientedBoxPoints[0];

					if (MathLibrary.IsPointInPolygon(point, testOrientedBoxPoints))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Layer multiplier times this object's scale; a multiplier of 2 with scale (1, 1.5) gives
		/// (2, 3).
		/// </summary>
		public override GeometryPoint GetTotalScale()
		{
			double textHeightMultiplier =  CanvasLayer.GetTotalTextHeightMultiplier();
			return new GeometryPoint(textHeightMultiplier * Scale.X, textHeightMultiplier * Scale.Y);
		}

		public override void UpdateGeometry(GeometryPoint location)
		{
			base.UpdateGeometry(location);
			// A new location can change which polyline segment is closest, so an aligned rotation
			// must be recomputed.
			InvalidateRotation();
			InvalidateOrientedBox();
		}

		public override void UpdateScale(GeometryPoint scale)
		{
			base.UpdateScale(scale);
			InvalidateOrientedBox();
		}

		public override void UpdateRotation(double rotation)
		{
			// Passes forceUpdate false, so outside callers cannot override the rotation while text
			// follows a polyline.
			UpdateRotation(rotation, false);
		}

		public void UpdateText(string text)
		{
			m_text = text;
			InvalidateOrientedBox();
			InvalidateBoundingBox();
			InvalidateCenterPoint();
		}

		public void UpdateJustification(HorizontalJustification horizontalJustification, VerticalJustification verticalJustification)
		{
			m_textFormat.HorizontalJustification = horizontalJustification;
			m_textFormat.VerticalJustification = verticalJustification;
			InvalidateOrientedBox();
			InvalidateBoundingBox();
			InvalidateCenterPoint();
		}

        public void UpdatePreventVerticalExaggerationOnOffset(bool preventVerticalExaggerationOnOffset)
        {
            // Nothing happens when the flag is unchanged, so the offset is never rescaled twice in
            // the same direction.
            if (m_preventVerticalExaggerationOnOffset != preventVerticalExaggerationOnOffset)
            {
                m_preventVerticalExaggerationOnOffset = preventVerticalExaggerationOnOffset;

                // Adjust the offset to reflect the current vertical exaggeration.
                AdjustOffsetForVerticalExaggeration(preventVerticalExaggerationOnOffset, CanvasLayer.HorizontalScale, CanvasLayer.VerticalScale);

                InvalidateOrientedBox();
                InvalidateBoundingBox();
                InvalidateCenterPoint();
            }
        }

        public void UpdateOffset(GeometryPoint offset)
        {
            // Routes through the private overload so a supplied offset is rescaled when
            // exaggeration prevention is on.
            UpdateOffset(offset, false);
        }

        public void UpdateAlignTextWithPolyline(bool alignTextWithPolyline)
        {
            m_alignTextWithPolyline = alignTextWithPolyline;
            InvalidateRotation();
            InvalidateOrientedBox();
            InvalidateBoundingBox();
            InvalidateCenterPoint();
        }

        public void UpdatePolylineCanvasObjectIdentifier(CanvasObjectIdentifier polylineCanvasObjectIdentifier)
        {
            m_polylineCanvasObjectIdentifier = polylineCanvasObjectIdentifier;
            InvalidateRotation();
            InvalidateOrientedBox();
            InvalidateBoundingBox();
            InvalidateCenterPoint();
        }

        #endregion

		#region Public Methods

		public GeometryPoint GetAbsoluteLocation()
		{
			// Location and Offset are stored separately; only their sum is drawn, exported and
			// used for the handle.
			return new GeometryPoint(Location.X + Offset.X, Location.Y + Offset.Y);
		}

        /// <summary>
        /// Moves the text by changing its offset, not its location, and passes true so the drag
        /// delta is not rescaled vertically.
        /// </summary>
        public override void MoveBy(GeometryPoint offset)
        {
            GeometryPoint newOffset = Offset;
            newOffset.MoveBy(offset.X, offset.Y);

            UpdateOffset(newOffset, true);
        }

        public override void MoveBy(GeometryPoint offset, int handleIndex)
        {
            // The handle index is ignored; any handle drag moves the whole text.
            MoveBy(offset);
        }

        /// <summary>
        /// Recomputes only when aligned and marked invalid; otherwise it returns the stored
        /// Rotation as is.
        /// </summary>
        public double CalculateValidRotation(ICanvasDriver canvasDriver)
        {
            if (AlignTextWithPolyline && !IsRotationValid)
            {
                if (IsPolylineCanvasIdentifierValid)
                {
                    IPolylineCanvasObjectBase polylineCanvasObject = Canvas.GetCanvasObjectAs<IPolylineCanvasObjectBase>(PolylineCanvasObjectIdentifier);
                    if (polylineCanvasObject != null)
                    {
                        GeometryPoint[] points = polylineCanvasObject.Points;

                        if (points.Length >= 2)
                        {
                            int firstPolylinePoint;
                            MathLibrary.CalculatePolylineClosestSegment(points, Location, out firstPolylinePoint);

                            // Y values are multiplied by horizontal over vertical drawing scale,
                            // so the angle is measured as the segment appears on screen.
                            GeometryPoint point1 = new GeometryPoint(points[firstPolylinePoint].X, points[firstPolylinePoint].Y * (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale));
                            GeometryPoint point2 = new GeometryPoint(points[firstPolylinePoint + 1].X, points[firstPolylinePoint + 1].Y * (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale));

                            double drawingSpaceRotation = MathLibrary.CalculateAngleOfLine(point1, point2);

                            // For angles strictly between 90 and 270 the segment is measured in
                            // the opposite direction, e.g. a segment at 180 is measured from its
                            // second point to its first.
                            if (drawingSpaceRotation > 90 && drawingSpaceRotation < 270)
                            {
                                drawingSpaceRotation = MathLibrary.CalculateAngleOfLine(point2, point1);
                            }
                            // Forcing is needed because the public rotation path is blocked while
                            // alignment is on; the update also clears the cached outline.
                            UpdateRotation(drawingSpaceRotation, true);
                        }
                    }
                }
                // Set even when no polyline, no object or fewer than two points were found, so the
                // lookup is not retried until the next invalidation and the previous rotation
                // stays.
                IsRotationValid = true;
            }
            return Rotation;
        }

        public override GeometryRectangle? GetVisibleBoundingBox(ICanvasDriver canvasDriver)
        {
            // Null, not an empty rectangle, when the layer or its annotations are hidden.
            if (CanvasLayer.IsVisible && CanvasLayer.IsAnnotationVisible)
            {
                return GetBoundingBox(canvasDriver);
            }
            else
            {
                return null;
            }
        }

		#endregion

		#region Protected Methods

		protected TextFormat TextFormat
		{
			get { return m_textFormat; }
		}
		/// <summary>
		/// Lazy cache shared by hit-testing, bounding box and center point; cleared by
		/// InvalidateOrientedBox.
		/// </summary>
		protected GeometryPoint[] GetOrientedBoxPoints(ICanvasDriver canvasDriver)
		{
			if (OrientedBoxPoints == null)
			{
				OrientedBoxPoints = CalculateOrientedBoxPoints(canvasDriver);
			}
			return OrientedBoxPoints;
		}

		protected virtual GeometryPoint[] CalculateOrientedBoxPoints(ICanvasDriver canvasDriver)
		{
			GeometryPoint location = GetAbsoluteLocation();
			Font font = GetFont();
			GeometryPoint totalScale=GetTotalScale();
			// Reading rotation may itself recompute the aligned rotation before the outline is
			// built.
			double rotation = GetRotation(canvasDriver);
			return TextUtilityLibrary.CalculateOrientedBoxPoints(canvasDriver, Text, font, location, totalScale, rotation, HorizontalJustification, VerticalJustification, canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);
		}

        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
			GeometryPoint[] orientedBoxPoints = GetOrientedBoxPoints(canvasDriver);
			// Derived from the cached outline, so any caller that clears the outline must also
			// clear the bounding box to keep them consistent.
			return TextUtilityLibrary.CalculateBoundingBoxFromOrientedBoxPoints(canvasDriver, orientedBoxPoints);
        }

		protected override GeometryPoint CalculateCenterPoint(ICanvasDriver canvasDriver)
		{
			GeometryPoint[] orientedBoxPoints = GetOrientedBoxPoints(canvasDriver);
			return MathLibrary.CalculatePolygonCenterPoint(orientedBoxPoints);
		}

		protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
		{
			base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);			
			InvalidateOrientedBox();
			InvalidateBoundingBox();
			InvalidateCenterPoint();
		}

		protected override void CanvasLayer_TextHeightMultiplierChanged(ICanvasLayer canvasLayer)
		{
			base.CanvasLayer_TextHeightMultiplierChanged(canvasLayer);			
			InvalidateOrientedBox();
			InvalidateBoundingBox();
			InvalidateCenterPoint();
		}

        protected override void CanvasLayer_CanvasScalesChanged(ICanvas canvas, double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale, double newVerticalScale)
        {
            base.CanvasLayer_CanvasScalesChanged(canvas, oldHorizontalScale, oldVerticalScale, newHorizontalScale, newVerticalScale);
           
            // Rescales offset Y from the old ratio to the new one: with old vertical over
            // horizontal 5 and new 10, Y 50 becomes 10, then 100.
            if (PreventVerticalExaggerationOnOffset)
            {
                AdjustOffsetForVerticalExaggeration(oldHorizontalScale, oldVerticalScale, newHorizontalScale, newVerticalScale);
                InvalidateRotation();
                InvalidateOrientedBox();
                InvalidateBoundingBox();
                InvalidateCenterPoint();
                UpdateHandleGeometry();
                ReportGeometryChange();
            }
        }

		protected void InvalidateOrientedBox()
		{
			OrientedBoxPoints = null;
		}

		protected void InvalidateRotation()
		{
			IsRotationValid = false;
		}

		protected override void UpdateHandleGeometry()
		{
			GeometryPoint absoluteLocation = GetAbsoluteLocation();
			// Text has a single handle, placed at the absolute location rather than at Location.
			Handles[0].UpdateGeometry(absoluteLocation);
		}

		#endregion
        
        #region Private Properties

        private GeometryPoint[] OrientedBoxPoints
        {
            get { return m_orientedBoxPoints; }
            set { m_orientedBoxPoints = value; }
        }

        private bool IsPolylineCanvasIdentifierValid
        {
            get { return m_polylineCanvasObjectIdentifier != null; }
        } 

        #endregion

		#region Private Methods

		/// <summary>
		/// With the flag turned on, offset Y is multiplied by vertical over horizontal scale; with
		/// it off, divided by that ratio.
		/// </summary>
		private void AdjustOffsetForVerticalExaggeration(bool newPreventVerticalExaggerationOnOffset, double horizontalScale, double verticalScale)
        {
            GeometryPoint newOffset = Offset;

            if (newPreventVerticalExaggerationOnOffset)
            {
                newOffset.Y = newOffset.Y * (verticalScale / horizontalScale);
            }
            else
            {
                newOffset.Y = newOffset.Y / (verticalScale / horizontalScale);
            }

            Offset = newOffset;
        }

        private void AdjustOffsetForVerticalExaggeration(double horizontalScale, double verticalScale)
        {
            GeometryPoint newOffset = Offset;

            // Applied to a freshly assigned offset; a horizontal scale of zero would divide by
            // zero here.
            newOffset.Y = newOffset.Y * (verticalScale / horizontalScale);

            Offset = newOffset;
        }

        private void AdjustOffsetForVerticalExaggeration(double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale, double newVerticalScale)
        {
            GeometryPoint newOffset = Offset;

            newOffset.Y = newOffset.Y / (oldVerticalScale / oldHorizontalScale);
            newOffset.Y = newOffset.Y * (newVerticalScale / newHorizontalScale);

            Offset = newOffset;
        }

        /// <summary>
        /// The offset is stored first and then optionally rescaled in place; e.g. ratio 10 turns
        /// (3, 2) into (3, 20).
        /// </summary>
        private void UpdateOffset(GeometryPoint offset, bool ignorePreventVerticalExagerationOnOffset)
        {
            m_offset = offset;

            if (!ignorePreventVerticalExagerationOnOffset && PreventVerticalExaggerationOnOffset)
            {
                AdjustOffsetForVerticalExaggeration(CanvasLayer.HorizontalScale, CanvasLayer.VerticalScale);
            }

            InvalidateRotation();
            InvalidateOrientedBox();
            InvalidateBoundingBox();
            InvalidateCenterPoint();
            UpdateHandleGeometry();
            ReportGeometryChange();
        }

        private void UpdateRotation(double rotation, bool forceUpdate)
        {
            // While aligned with a polyline only forced updates apply, so rotation stays tied to
            // the polyline.
            if (forceUpdate || !AlignTextWithPolyline)
            {
                base.UpdateRotation(rotation);

                InvalidateOrientedBox();
            }
        }

        /// <summary>
        /// Returning from CalculateValidRotation may change Rotation and clear the cached outline
        /// as a side effect.
        /// </summary>
        private double GetRotation(ICanvasDriver canvasDriver)
        {
            if (IsRotationValid)
            {
                return Rotation;
            }
            return CalculateValidRotation(canvasDriver);
        }

		private void InitializeCanvasEventHandlers()
		{
            Canvas.CanvasObjectGeometryChanged += Canvas_CanvasObjectGeometryChanged;
		}

        private void DisposeCanvasEventHandlers()
        {
            Canvas.CanvasObjectGeometryChanged -= Canvas_CanvasObjectGeometryChanged;
        }

        /// <summary>
        /// Only an object whose layer and object IDs both match the referenced polyline invalidates
        /// rotation; changes to other objects are ignored.
        /// </summary>
        private void Canvas_CanvasObjectGeometryChanged(ICanvas canvas, CanvasObjectIdentifier canvasObjectIdentifier)
        {
            if (IsPolylineCanvasIdentifierValid)
            {
                if (canvasObjectIdentifier.LayerID == PolylineCanvasObjectIdentifier.LayerID)
                {
                    if (canvasObjectIdentifier.CanvasObjectID == PolylineCanvasObjectIdentifier.CanvasObjectID)
                    {
                        InvalidateRotation();
                    }
                }
            }
        }

		#endregion
	}
}
