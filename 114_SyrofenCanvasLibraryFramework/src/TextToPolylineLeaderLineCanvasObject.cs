/*
 * Keeps a leader polyline tied to two other canvas objects. Its first point follows a text object,
 * and so does its second when UseTwoAnchorPointsAtTextEnd is set. Its last point follows a
 * polyline, or a circle if no polyline is found under the same identifier. UpdateOffsets records
 * the offsets from those points to the targets. When the canvas raises CanvasObjectGeometryChanged
 * for a target, the change in offset is applied to the matching vertex so the recorded offset
 * holds again. Visibility mirrors the text's layer through its visibility and
 * annotation-visibility events, and an optional arrowhead at the last point is cached and both
 * drawn and exported to DXF.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Framework.Support.Export.DXFWriter.Tables;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
	#region Class

	public class TextToPolylineLeaderLineCanvasObject : PolylineCanvasObjectBase, ITextToPolylineLeaderLineCanvasObject
	{
		#region Constants

		/// <summary>
		/// These set the unrotated arrowhead: its two back corners sit this far from the anchor
		/// along X and on either side along Y, before CalculateArrowHeadPoints rotates them and
		/// applies the drawing-scale correction.
		/// </summary>
		private const double ARROW_HEAD_DISTANCE_FROM_ANCHOR_X = 3.0;
		private const double ARROW_HEAD_DISTANCE_FROM_ANCHOR_Y = 1.3125;

		#endregion

		#region Attributes

		/// <summary>
		/// This is set only by UpdateShowArrow or Read, and it decides whether the arrowhead
		/// polygon is drawn and exported.
		/// </summary>
		bool m_showArrow;

		/// <summary>
		/// This caches the arrowhead polygon; null means GetArrowHeadPoints must recalculate it on
		/// its next call.
		/// </summary>
		GeometryPoint[] m_arrowHeadPoints;

		/// <summary>
		/// These hold the offsets last recorded by UpdateOffsets: from the first point to the text
		/// location, and from the last point to the target's reference point. The geometry-changed
		/// handler compares freshly measured offsets against them.
		/// </summary>
		GeometryPoint m_offsetToTextCanvasObject = GeometryPoint.Empty;
		GeometryPoint m_offsetToPolylineCanvasObject = GeometryPoint.Empty;
		GeometryPoint m_offsetToCircleCanvasObject = GeometryPoint.Empty;

		/// <summary>
		/// Both identifiers are null until they are assigned or read, and the public properties
		/// substitute (0,0) in that case.
		/// </summary>
		CanvasObjectIdentifier? m_textCanvasObjectIndentifier;
		CanvasObjectIdentifier? m_polylineCanvasObjectIdentifier;
		/// <summary>
		/// When true, the first two points both follow the text, so the segment between them keeps
		/// its shape as the text moves.
		/// </summary>
		bool m_useTwoAnchorPointsAtTextEnd;
		/// <summary>
		/// This comes from the text's layer (visible and annotation-visible), not from this
		/// object's own layer, and it starts true.
		/// </summary>
		bool m_isVisible = true;

		#endregion

		#region Construction

		public TextToPolylineLeaderLineCanvasObject(int id, ICanvasLayer canvasLayer)
			: base(CanvasObjectType.TextToPolylineLeaderLineCanvasObject, id, canvasLayer)
		{
			// The subscription to canvas geometry changes lasts until Dispose removes it.
			InitializeCanvasEventHandlers();
		}

		#endregion

		#region Properties

		public override string Name
		{
			get { return "TextToPolylineLeaderLineCanvasObject"; }
		}

		public bool ShowArrow 
		{
			get { return m_showArrow; }
		}

		public CanvasObjectIdentifier TextCanvasObjectIdentifier
		{
			get 
			{
				// With no identifier set, the pair (0,0) is returned, so canvas lookups and the
				// comparisons in the geometry-changed handler use that pair.
				if (m_textCanvasObjectIndentifier.HasValue)
				{
					return m_textCanvasObjectIndentifier.Value;
				}
				else
				{
					return new CanvasObjectIdentifier(0, 0);
				}
			}
		}

		public CanvasObjectIdentifier PolylineCanvasObjectIdentifier 
		{
			get
			{
				if (m_polylineCanvasObjectIdentifier.HasValue)
				{
					return m_polylineCanvasObjectIdentifier.Value;
				}
				else
				{
					return new CanvasObjectIdentifier(0, 0);
				}
			}
		}

		public GeometryPoint OffsetToTextCanvasObject
		{
			get { return m_offsetToTextCanvasObject; }
			private set { m_offsetToTextCanvasObject = value; }
		}

		public GeometryPoint OffsetToPolylineCanvasObject
		{
			get { return m_offsetToPolylineCanvasObject; }
			private set { m_offsetToPolylineCanvasObject = value; }
		}

		public GeometryPoint OffsetToCircleCanvasObject
		{
			get { return m_offsetToCircleCanvasObject; }
			private set { m_offsetToCircleCanvasObject = value; }
		}

		public bool UseTwoAnchorPointsAtTextEnd
		{
			get { return m_useTwoAnchorPointsAtTextEnd; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Disposes the canvas object. Futher access to the object should not be attempted after this call is made
		/// as the canvas object is no longer managed by the canvas.
		/// </summary>
		public override void Dispose()
		{
			// Canvas and text-layer handlers are both detached, so the canvas and the layer no
			// longer reach this object through their events.
			base.Dispose();

			DisposeCanvasEventHandlers();
			DisposeTextLayerEventHandlers();
		}

		/// <summary>
		/// Serializes the <see cref="IStorageAtom"/> to the given stream with the latest file format.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);

			// The field order here is the stored format, and Read consumes the same fields in the
			// same order. Each nullable identifier is preceded by a presence flag.
			IStorageBinaryWriteStream bStream = (IStorageBinaryWriteStream)stream;
			bStream.Write(m_showArrow);
			bStream.Write(m_textCanvasObjectIndentifier.HasValue);
			if (m_textCanvasObjectIndentifier.HasValue)
			{
				m_textCanvasObjectIndentifier.Value.Write(bStream);
			}
			bStream.Write(m_polylineCanvasObjectIdentifier.HasValue);
			if (m_polylineCanvasObjectIdentifier.HasValue)
			{
				m_polylineCanvasObjectIdentifier.Value.Write(bStream);
			}
			bStream.Write(m_offsetToTextCanvasObject);
			bStream.Write(m_offsetToPolylineCanvasObject);
			bStream.Write(m_useTwoAnchorPointsAtTextEnd);
			bStream.Write(m_isVisible);
		}

		/// <summary>
		/// Populates the <see cref="IStorageAtom"/> with the data stored in the <see cref="Stream"/>
		/// using the given version for determining the format of the data.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="version">The version.</param>
		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

			IStorageBinaryReadStream bStream = (IStorageBinaryReadStream)stream;
			m_showArrow = bStream.ReadBoolean();
			bool hasTextCanvasObjectIdentifier = bStream.ReadBoolean();
			if (hasTextCanvasObjectIdentifier)
			{
				CanvasObjectIdentifier canvasObjectIdentifier = new CanvasObjectIdentifier();
				canvasObjectIdentifier.Read(bStream, version);
				m_textCanvasObjectIndentifier = canvasObjectIdentifier;
			}
			else
			{
				m_textCanvasObjectIndentifier = null;
			}
			bool hasPolylineCanvasObjectIdentifier = bStream.ReadBoolean();
			if (hasPolylineCanvasObjectIdentifier)
			{
				CanvasObjectIdentifier canvasObjectIdentifier = new CanvasObjectIdentifier();
				canvasObjectIdentifier.Read(bStream, version);
				m_polylineCanvasObjectIdentifier = canvasObjectIdentifier;
			}
			else
			{
				m_polylineCanvasObjectIdentifier = null;
			}
			m_offsetToTextCanvasObject = bStream.ReadGeometryPoint();
			m_offsetToPolylineCanvasObject = bStream.ReadGeometryPoint();
			m_useTwoAnchorPointsAtTextEnd = bStream.ReadBoolean();
			m_isVisible = bStream.ReadBoolean();

			// The cached arrowhead may belong to the previous geometry, so it is dropped after
			// loading.
			InvalidateArrowHeadPoints();
		}

		/// <summary>
		/// Gets the entities representing this canvas object.
		/// </summary>
		/// <param name="canvasDriver">The canvas driver.</param>
		/// <param name="origin">The X and Y coordinates that will be considered the 0 point in the software.</param>
		/// <param name="horizontalLengthUnit">The project's horizontal units.</param>
		/// <param name="verticalLengthUnit">The project's vertical units.</param>
		/// <returns>The entities representing this canvas object.</returns>
		public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
			IDXFElement[] retVal;
			// Fewer than two points cannot form a line or give the arrowhead its reference point,
			// so nothing is exported in that case.
			if (IsVisible && Points.Length >= 2)
			{
				List<IDXFElement> elements = new List<IDXFElement>();
				GeometryPoint[] points = MoveGeometryPoints(Points, -origin);
				// Y values are multiplied by the horizontal-to-vertical scale ratio. For example,
				// scales 2 and 1 give a ratio of 2, which turns Y = 3 into 6.
				double ratio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
				GeometryPoint[] finalPoints = UnitizeGeometryPoints(points, horizontalLengthUnit, verticalLengthUnit);
				DXFPolyLine polyLine = new DXFPolyLine(finalPoints[0].X,
					finalPoints[0].Y * ratio);
				polyLine.Closed = false;
				// The draw color is exported here even when the object is selected.
				polyLine.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
				polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
				for (int i = 0; i < finalPoints.Length; i++)
				{
					polyLine.AddVertex(finalPoints[i].X,
						finalPoints[i].Y * ratio);
				}
				elements.Add(polyLine);
				if (this.ShowArrow)
				{
					// The cache may hold points computed in Draw from drag-offset vertices, so it
					// is cleared to rebuild the arrow from the stored Points.
					InvalidateArrowHeadPoints();
					GeometryPoint[] selectedPoints = this.GetArrowHeadPoints(canvasDriver, Points);
					GeometryPoint[] selectedPoints2 = MoveGeometryPoints(selectedPoints, -origin);
					GeometryPoint[] finalPoints2 = UnitizeGeometryPoints(selectedPoints2, horizontalLengthUnit, verticalLengthUnit);
					if (finalPoints2 != null && finalPoints2.Length >= 2)
					{
						polyLine = new DXFPolyLine(finalPoints2[0].X, finalPoints2[0].Y * ratio);
						polyLine.Closed = true;
						polyLine.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
						polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
						// The last arrowhead point repeats the anchor; it is left out because
						// Closed already joins the final vertex back to the first.
						for (int i = 0; i < finalPoints2.Length - 1; i++)
						{
							polyLine.AddVertex(finalPoints2[i].X, finalPoints2[i].Y * ratio);
						}
						elements.Add(polyLine);
					}
				}
				retVal = elements.ToArray();
			}
			else
			{
				retVal = new IDXFElement[] { };
			}
			return retVal;
		}

		/// <summary>
		/// Draws a representation of this canvas object.
		/// </summary>
		/// <param name="canvasDriver">The <see cref="ICanvasDriver"/>.</param>
		/// <param name="selectionOffset">A <see cref="GeometryPoint"/> that represents
		/// the selection drag offset if this canvas object is currently selected.</param>
		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
			if (IsVisible)
			{
				DrawingColor drawColor = IsSelected ? GetSelectionColor() : GetDrawColor();
				double lineWidth = GetLineWidth();
				lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
				bool isTextSelected = IsTextCanvasObjectSelected();
				bool isPolylineSelected = IsPolylineCanvasObjectSelected();
				GeometryPoint[] selectedPoints;
				// For the drag preview, the leader's own selection takes precedence and moves
				// every vertex by the selection offset. Otherwise a selected text moves only the
				// text-end vertex (or two), and a selected target moves only the last vertex.
				if (IsSelected)
				{
					selectedPoints = new GeometryPoint[Points.Length];
					for (int i = 0; i < Points.Length; i++)
					{
						selectedPoints[i] = Points[i];
						selectedPoints[i].MoveBy(selectionOffset.X, selectionOffset.Y);
					}
				}
				else if (isTextSelected)
				{
					selectedPoints = new GeometryPoint[Points.Length];
					Array.Copy(Points, selectedPoints, Points.Length);
					if (selectedPoints.Length >= 2)
					{
						selectedPoints[0].MoveBy(selectionOffset.X, selectionOffset.Y);
						if (UseTwoAnchorPointsAtTextEnd)
						{
							selectedPoints[1].MoveBy(selectionOffset.X, selectionOffset.Y);
						}
					}
				}
				else if (isPolylineSelected)
				{
					selectedPoints = new GeometryPoint[Points.Length];
					Array.Copy(Points, selectedPoints, Points.Length);
					if (selectedPoints.Length >= 2)
					{
						selectedPoints[selectedPoints.Length - 1].MoveBy(selectionOffset.X, selectionOffset.Y);
					}
				}
				else
				{
					selectedPoints = Points;
				}
				// The driver's smoothing mode is swapped for this object's and restored in the
				// finally block, so an exception while drawing does not leave the driver in this
				// object's mode.
				SmoothingMode initialSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
				canvasDriver.DrawDriver.SetSmoothingMode(this.GetSmoothingMode());
				try
				{
					canvasDriver.DrawDriver.DrawPolyline(selectedPoints, drawColor, lineWidth, false);
					if (ShowArrow)
					{
						// The arrowhead is rebuilt on every draw because the selection offset can
						// change the vertices it depends on between frames.
						InvalidateArrowHeadPoints();
						GeometryPoint[] arrowHeadPoints = GetArrowHeadPoints(canvasDriver, selectedPoints);
						canvasDriver.DrawDriver.DrawPolygon(arrowHeadPoints, drawColor);
					}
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

		public override void UpdateGeometry(GeometryPoint[] points)
		{
			base.UpdateGeometry(points);

			// After new geometry, the offsets are measured again against the targets' current
			// positions, so later target moves are applied relative to this shape.
			UpdateOffsets();
			InvalidateArrowHeadPoints();
		}

		public void UpdateShowArrow(bool showArrow)
		{
			m_showArrow = showArrow;
		}

		public void UpdateCanvasObjectIdentifiers(CanvasObjectIdentifier textCanvasObjectIdentifier, CanvasObjectIdentifier polylineCanvasObjectIdentifier)
		{
			// This must run before the identifier fields are overwritten. It finds the old text
			// layer through the current identifier in order to unsubscribe, and otherwise the old
			// layer's handlers would stay attached.
			this.DisposeTextLayerEventHandlers();

			m_textCanvasObjectIndentifier = textCanvasObjectIdentifier;
			m_polylineCanvasObjectIdentifier = polylineCanvasObjectIdentifier;
			ICanvasLayer textLayer = this.Canvas.GetLayer(textCanvasObjectIdentifier.LayerID);
			// Visibility is taken from the new text layer at once, rather than waiting for that
			// layer's next change event.
			this.IsVisible = GetIsTextVisible(textLayer);
			this.InitializeTextLayerEventHandlers();

			this.UpdateOffsets();
			this.InvalidateBoundingBox();
			this.InvalidateArrowHeadPoints();
		}

		public void UpdateUseTwoAnchorPointsAtTextEnd(bool useTwoAnchorPointsAtTextEnd)
		{
			m_useTwoAnchorPointsAtTextEnd = useTwoAnchorPointsAtTextEnd;
		}

		public override GeometryRectangle? GetVisibleBoundingBox(ICanvasDriver canvasDriver)
		{
			// Both this object's own layer and the visibility derived from the text layer must be
			// on.
			if (this.CanvasLayer.IsVisible && IsVisible)
			{
				return this.GetBoundingBox(canvasDriver);
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Protected Methods

		protected bool IsVisible
		{
			get { return m_isVisible; }
			set { m_isVisible = value; }
		}

		protected override GeometryPoint[] GetPointsForHitDetection()
		{
			return this.Points;
		}

		protected void InvalidateArrowHeadPoints()
		{
			m_arrowHeadPoints = null;
		}

		protected GeometryPoint[] GetArrowHeadPoints(ICanvasDriver canvasDriver, GeometryPoint[] points)
		{
			// The points argument is used only when the cache is empty, so a caller passing
			// different vertices must clear the cache first.
			if (m_arrowHeadPoints == null)
			{
				m_arrowHeadPoints = CalculateArrowHeadPoints(canvasDriver, points);
			}
			return m_arrowHeadPoints;
		}

		/// <summary>
		/// Returns the points required to draw the arrowhead portion.
		/// </summary>
		protected virtual GeometryPoint[] CalculateArrowHeadPoints(ICanvasDriver canvasDriver, GeometryPoint[] points)
		{
			// At least two points are needed: the anchor is the last vertex and the direction
			// comes from the one before it. With anchor (10,5), the unrotated polygon is (10,5),
			// (13,6.3125), (13,3.6875), (10,5).
			GeometryPoint anchorPoint = points[points.Length - 1];
			GeometryPoint referencePoint = points[points.Length - 2];
			GeometryPoint[] arrowHeadPoints = new GeometryPoint[] 
			{
				anchorPoint,
				new GeometryPoint(anchorPoint.X + ARROW_HEAD_DISTANCE_FROM_ANCHOR_X, anchorPoint.Y + ARROW_HEAD_DISTANCE_FROM_ANCHOR_Y),
				new GeometryPoint(anchorPoint.X + ARROW_HEAD_DISTANCE_FROM_ANCHOR_X, anchorPoint.Y - ARROW_HEAD_DISTANCE_FROM_ANCHOR_Y),
				anchorPoint
			};
			// The angle is measured with Y stretched by the drawing-scale ratio, and the rotated
			// polygon is then squashed by the inverse ratio around the anchor. Once Y is stretched
			// again for display or export, the arrow keeps its proportions and points along the
			// last segment.
			GeometryPoint anchorPointNonUniformScaled = new GeometryPoint(anchorPoint.X, anchorPoint.Y * (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale));
			GeometryPoint referencePointNonUniformScaled = new GeometryPoint(referencePoint.X, referencePoint.Y * (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale));
			double angle = MathLibrary.CalculateAngleOfLine(anchorPointNonUniformScaled, referencePointNonUniformScaled);
			arrowHeadPoints = MathLibrary.RotatePolygon(arrowHeadPoints, angle, anchorPoint);
			arrowHeadPoints = MathLibrary.ScalePolygon(arrowHeadPoints, 1.0, 1.0 / (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale), anchorPoint);
			return arrowHeadPoints;
		}

		protected void UpdateOffsets()
		{
			// The text offset is the text location minus the first point; for example, first point
			// (2,3) and text at (5,7) give (3,4). A polyline target takes precedence over a circle
			// under the same identifier. The circle's reference point is the X midpoint of its
			// first two points at its first point's Y.
			ITextCanvasObject textCanvasObject = this.Canvas.GetCanvasObjectAs<ITextCanvasObject>(this.TextCanvasObjectIdentifier);
			IPolylineCanvasObject polylineCanvasObject = this.Canvas.GetCanvasObjectAs<IPolylineCanvasObject>(this.PolylineCanvasObjectIdentifier);
			ICircleCanvasObject circleCanvasObject = this.Canvas.GetCanvasObjectAs<ICircleCanvasObject>(this.PolylineCanvasObjectIdentifier);
			if (textCanvasObject != null)
			{
				GeometryPoint anchorPoint = this.Points[0];
				GeometryPoint textPoint = textCanvasObject.GetAbsoluteLocation();
				this.OffsetToTextCanvasObject = new GeometryPoint(textPoint.X - anchorPoint.X, textPoint.Y - anchorPoint.Y);
			}
			else
			{
				this.OffsetToTextCanvasObject = GeometryPoint.Empty;
			}
			if (polylineCanvasObject != null)
			{
				GeometryPoint anchorPoint = this.Points[this.Points.Length - 1];
				GeometryPoint polylinePoint = MathLibrary.CalculatePolylineCenterPoint(polylineCanvasObject.Points);
				this.OffsetToPolylineCanvasObject = new GeometryPoint(polylinePoint.X - anchorPoint.X, polylinePoint.Y - anchorPoint.Y);
			}
			else if (circleCanvasObject != null)
			{
				GeometryPoint anchorPoint = this.Points[this.Points.Length - 1];
				GeometryPoint polylinePoint = new GeometryPoint((circleCanvasObject.Points[0].X + circleCanvasObject.Points[1].X) / 2.0, circleCanvasObject.Points[0].Y);
				this.OffsetToPolylineCanvasObject = new GeometryPoint(polylinePoint.X - anchorPoint.X, polylinePoint.Y - anchorPoint.Y);
			}
			else
			{
				this.OffsetToPolylineCanvasObject = GeometryPoint.Empty;
			}
		}

		protected bool IsTextCanvasObjectSelected()
		{
			// Draw uses this result to move only the text-end vertices while the text is being
			// dragged.
			ICanvasObject canvasObject = this.Canvas.GetCanvasObject(this.TextCanvasObjectIdentifier);
			bool retVal = canvasObject != null && canvasObject.IsSelected;
			return retVal;
		}

		protected bool IsPolylineCanvasObjectSelected()
		{
			ICanvasObject canvasObject = this.Canvas.GetCanvasObject(this.PolylineCanvasObjectIdentifier);
			bool retVal = canvasObject != null && canvasObject.IsSelected;
			return retVal;
		}

		protected bool GetIsTextVisible(ICanvasLayer textLayer)
		{
			return textLayer.IsVisible && textLayer.IsAnnotationVisible;
		}

		#endregion

		#region Private Methods

		private void InitializeCanvasEventHandlers()
		{
			this.Canvas.CanvasObjectGeometryChanged += new CanvasObjectChangedEventHandler(Canvas_CanvasObjectGeometryChanged);
		}

		private void DisposeCanvasEventHandlers()
		{
			// Removing a new delegate instance detaches the earlier one, because delegates compare
			// equal by target and method.
			this.Canvas.CanvasObjectGeometryChanged -= new CanvasObjectChangedEventHandler(Canvas_CanvasObjectGeometryChanged);
		}

		private void InitializeTextLayerEventHandlers()
		{
			// Without a text identifier there is no layer to watch, and visibility keeps its
			// current value.
			if (m_textCanvasObjectIndentifier.HasValue)
			{
				ICanvasLayer textLayer = this.Canvas.GetLayer(m_textCanvasObjectIndentifier.Value.LayerID);
				// A change to either layer flag re-evaluates visibility from both flags.
				textLayer.IsVisibleChanged += new GenericOneParameterEventHandler<ICanvasLayer>(TextLayer_IsVisibleChanged);
				textLayer.IsAnnotationVisibleChanged += new GenericOneParameterEventHandler<ICanvasLayer>(TextLayer_IsAnnotationVisibleChanged);
			}
		}

		private void DisposeTextLayerEventHandlers()
		{
			if (m_textCanvasObjectIndentifier.HasValue)
			{
				ICanvasLayer textLayer = this.Canvas.GetLayer(m_textCanvasObjectIndentifier.Value.LayerID);
				textLayer.IsVisibleChanged -= new GenericOneParameterEventHandler<ICanvasLayer>(TextLayer_IsVisibleChanged);
				textLayer.IsAnnotationVisibleChanged -= new GenericOneParameterEventHandler<ICanvasLayer>(TextLayer_IsAnnotationVisibleChanged);
			}
		}

		private void TextLayer_IsVisibleChanged(ICanvasLayer canvasLayer)
		{
			this.IsVisible = GetIsTextVisible(canvasLayer);
		}

		private void TextLayer_IsAnnotationVisibleChanged(ICanvasLayer canvasLayer)
		{
			this.IsVisible = GetIsTextVisible(canvasLayer);
		}

		private void Canvas_CanvasObjectGeometryChanged(ICanvas canvas, CanvasObjectIdentifier canvasObjectIdentifier)
		{
			// This event fires for every object on the canvas. Fewer than two points are skipped
			// because the handler needs separate first and last vertices.
			if (this.Points != null && this.Points.Length >= 2)
			{
				// As an example, take first point (2,3) with recorded offset (3,4). When the text
				// moves to (6,9), the fresh offset is (4,6) and the difference is (1,2), so vertex
				// 0 moves to (3,5).
				if (canvasObjectIdentifier.LayerID == this.TextCanvasObjectIdentifier.LayerID)
				{
					if (canvasObjectIdentifier.CanvasObjectID == this.TextCanvasObjectIdentifier.CanvasObjectID)
					{
						ITextCanvasObject textCanvasObject = this.Canvas.GetCanvasObjectAs<ITextCanvasObject>(canvasObjectIdentifier);
						if (textCanvasObject != null)
						{
							GeometryPoint anchorPoint = this.Points[0];
							GeometryPoint textPoint = textCanvasObject.GetAbsoluteLocation();
							GeometryPoint offset = new GeometryPoint(textPoint.X - anchorPoint.X, textPoint.Y - anchorPoint.Y);
							GeometryPoint diffOffset = offset - this.OffsetToTextCanvasObject;

							this.MoveBy(diffOffset, 0);

							if (this.UseTwoAnchorPointsAtTextEnd)
							{
								this.MoveBy(diffOffset, 1);
							}
						}
						// Returning here skips the target checks, so an identifier that matches
						// both text and target moves only the text end.
						return;
					}
				}
				if (canvasObjectIdentifier.LayerID == this.PolylineCanvasObjectIdentifier.LayerID)
				{
					if (canvasObjectIdentifier.CanvasObjectID == this.PolylineCanvasObjectIdentifier.CanvasObjectID)
					{
						IPolylineCanvasObject polylineCanvasObject = this.Canvas.GetCanvasObjectAs<IPolylineCanvasObject>(canvasObjectIdentifier);
						if (polylineCanvasObject != null)
						{
							// The last vertex moves by the change in offset to the polyline's
							// center point, which is the same measure UpdateOffsets records.
							GeometryPoint anchorPoint = this.Points[this.Points.Length - 1];
							GeometryPoint polylinePoint = MathLibrary.CalculatePolylineCenterPoint(polylineCanvasObject.Points);
							GeometryPoint offset = new GeometryPoint(polylinePoint.X - anchorPoint.X, polylinePoint.Y - anchorPoint.Y);
							GeometryPoint diffOffset = offset - this.OffsetToPolylineCanvasObject;

							this.MoveBy(diffOffset, this.Points.Length - 1);
						}
						// The same identifier is also tried as a circle. UpdateOffsets writes the
						// circle offset into OffsetToPolylineCanvasObject, so circle moves use it too.
						ICircleCanvasObject circleCanvasObject = this.Canvas.GetCanvasObjectAs<ICircleCanvasObject>(this.PolylineCanvasObjectIdentifier);
						if (circleCanvasObject != null)
						{
							GeometryPoint anchorPoint = this.Points[this.Points.Length - 1];
							GeometryPoint polylinePoint = new GeometryPoint((circleCanvasObject.Points[0].X + circleCanvasObject.Points[1].X) / 2.0, circleCanvasObject.Points[0].Y);
							GeometryPoint offset = new GeometryPoint(polylinePoint.X - anchorPoint.X, polylinePoint.Y - anchorPoint.Y);
							GeometryPoint diffOffset = offset - this.OffsetToPolylineCanvasObject;

							this.MoveBy(diffOffset, this.Points.Length - 1);
						}
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
