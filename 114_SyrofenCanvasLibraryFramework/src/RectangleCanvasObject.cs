using System;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;

namespace Syrofen.CanvasLibrary.Framework
{
	/// <summary>
	/// Class that represents a rectangular ICanvasObject
	/// </summary>
	public class RectangleCanvasObject : CanvasObjectBase, IRectangleCanvasObject
	{
		#region Fields

		/// <summary>
		/// Starts empty so a newly constructed object has a defined rectangle before the first
		/// UpdateGeometry or Read; the handles are positioned from it only once one of those runs.
		/// </summary>
		private GeometryRectangle m_rectangle = GeometryRectangle.Empty;

		private ICanvasObjectHandle[] m_handles;
		/// <summary>
		/// Any index outside 0..3, including this one, falls to the default branch of MoveBy and
		/// translates the whole rectangle instead of one corner.
		/// </summary>
		private const int NO_INDEX = -1;
		/// <summary>
		/// These indices are both the slots in m_handles and the handleIndex values passed back to
		/// MoveBy, so each handle's index must match its corner in UpdateHandleGeometry and in the
		/// MoveBy switch.
		/// </summary>
		private const int UPPER_LEFT_INDEX = 0;
		private const int UPPER_RIGHT_INDEX = 1;
		private const int LOWER_LEFT_INDEX = 2;
		private const int LOWER_RIGHT_INDEX = 3;

		#endregion

		/// <summary>
		/// Constructor for the RectangleCanvasObject object.
		/// </summary>
		public RectangleCanvasObject(Int32 id, ICanvasLayer canvasLayer) : base(CanvasObjectType.RectangleCanvasObject, id, canvasLayer)
		{
			// Handles must exist before Read or UpdateGeometry call UpdateHandleGeometry, which
			// indexes the array without a null check.
			CreateHandles();
		}

		#region Properties

		/// <summary>
		/// Public accessor for the Name of the RectangleCanvasObject.
		/// </summary>
		public override string Name
		{
			get { return "RectangleCanvasObject"; }
		}

		/// <summary>
		/// Public accessor for the Rectangle in the RectangleCanvasObject.
		/// </summary>
		public GeometryRectangle Rectangle
		{
			get { return m_rectangle; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Public accessor method for writing the RectangleCanvasObject to the storage.
		/// Used by the Backstage Environment Storage System. Tells the stream which
		/// properties of the RectangleCanvasObject are to be written to the stream.
		/// </summary>
		/// <param name="stream">Stream which is being written to.</param>
		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);
			IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

			binaryStream.Write(m_rectangle);
		}

		/// <summary>
		/// Public accessor method for reading the RectangleCanvasObject from storage. Used 
		/// by the Backstage Environment Storage System. Tells the stream which
		/// properties of the RectangleCanvasObject are to be read from the stream.
		/// </summary>
		/// <param name="stream">Stream which is being read.</param>
		/// <param name="version">Version of the object.</param>
		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);
			IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

			m_rectangle = binaryStream.ReadGeometryRectangle();

			// Handles hold their own copy of the corner positions, so after loading they must be
			// moved to the new rectangle or they stay at their old corners.
			UpdateHandleGeometry();
		}

		/// <summary>
		/// Public accessor method for getting the DXF elements associated with this RectangleCanvasObject.
		/// This method is called by the Canvas on a per-object basis when drawing to DXF is needed.
		/// </summary>
		/// <param name="canvasDriver">ICanvasDriver that this RectangleCanvasObject will use to draw to its ICanvas.</param>
		/// <param name="origin">The GeometryPoint representing the external user-origin of the <paramref name="canvasDriver"/>.</param>
		/// <param name="horizontalLengthUnit">The horizontal unit of length to be used for drawing.</param>
		/// <param name="verticalLengthUnit">The vertical unit of length to be used for drawing.</param>
		/// <returns>An array of IDXFElements that comprise a RectangleCanvasObject.</returns>
		public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
			// Translating by the negated origin makes the exported coordinates relative to the
			// user origin; a point at the origin exports as (0, 0).
			GeometryRectangle originMovedRectangle = MoveGeometryRectangle(Rectangle, -origin);
			// With a horizontal scale of 2 and a vertical scale of 1 the ratio is 2, so every
			// exported Y value is doubled to keep the on-screen aspect in the DXF.
			double dxfVerticalToHorizontalRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
			GeometryRectangle unitizedRectangle = UnitizeGeometryRectangle(originMovedRectangle, horizontalLengthUnit, verticalLengthUnit);
			// The start point is multiplied by the ratio, like the vertices added after it.
			DXFPolyLine dxfPolyLine = new DXFPolyLine(unitizedRectangle.Left, unitizedRectangle.Bottom * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Left, unitizedRectangle.Bottom * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Right, unitizedRectangle.Bottom * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Right, unitizedRectangle.Top * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Left, unitizedRectangle.Top * dxfVerticalToHorizontalRatio);
			// Closing the polyline adds the edge from the top-left corner back to the bottom-left,
			// so only four vertices are needed.
			dxfPolyLine.Closed = true;
			dxfPolyLine.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
			dxfPolyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
			return new IDXFElement[] { dxfPolyLine };
		}

		/// <summary>
		/// Public accessor method for drawing a RectangleCanvasObject.
		/// This method is called on a per-object basis when its collection is 
		/// required to be rendered to its ICanvas display.
		/// </summary>
		/// <param name="canvasDriver">ICanvasDriver that this RectangleCanvasObject will use to draw to its ICanvas.</param>
		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
			DrawingColor drawingColor = (IsSelected) ? GetSelectionColor() : GetDrawColor();
			double drawingWidth = GetLineWidth();
			// The converted width is used for both the outline and, through the handles, the
			// selection look; the flag differs from the hit-test and bounding-box calls, which
			// pass false.
			drawingWidth = ConvertLineWidthToWorldUnits(drawingWidth, canvasDriver, true);

			// GeometryRectangle is copied here, so shifting it by the selection offset below
			// leaves m_rectangle unchanged.
			GeometryRectangle rectangle = Rectangle;

			if (IsSelected)
			{
				rectangle.X += selectionOffset.X;
				rectangle.Y += selectionOffset.Y;
			}

			// The previous smoothing mode is captured so the finally block restores it even if
			// drawing throws, keeping the shared driver unchanged for the next object.
			System.Drawing.Drawing2D.SmoothingMode originalSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
			canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());
			try
			{
				canvasDriver.DrawDriver.DrawRectangle(rectangle, drawingColor, drawingWidth);

				if (IsSelected)
				{
					DrawHandles(canvasDriver, selectionOffset);
				}
			}
			finally
			{
				canvasDriver.DrawDriver.SetSmoothingMode(originalSmoothingMode);
			}
		}

		/// <summary>
		/// Public method for changing the attributes of the RectangleCanvasObject. Enables
		/// the RectangleCanvasObject attributes to be modified after its creation.
		/// </summary>
		/// <param name="rectangle">GeometryRectangle that contains the updated 
		/// coordinates of the RectangleCanvasObject.</param>
		public void UpdateGeometry(GeometryRectangle rectangle)
		{
			// Order matters: the bounding box and handles follow the new rectangle before
			// listeners are told of the change.
			m_rectangle = rectangle;
			InvalidateBoundingBox();
			UpdateHandleGeometry();
			ReportGeometryChange();
		}

		/// <summary>
		/// Determines if a certain point is contained within the RectangleCanvasObject.
		/// Also returns the ICanvasObjectHandle<paramref name="canvasObjectHandle"/> that contains
		/// the point if applicable.
		/// </summary>
		/// <param name="point">GeometryPoint containing the X and Y coordinates
		/// of the point to check.</param>
		/// <param name="canvasDriver">The canvasDriver the check is to be performed with.</param>
		/// <param name="canvasObjectHandle">ICanvasObjectHandle output parameter which is
		/// set to the ICanvasObjectHandle contained in this object that contains 
		/// the given point. If multiple ICanvasObjectHandles contain the point, this
		/// method returns the first one encountered in order of list position.</param>
		/// <returns>A Boolean which flags whether the point is in the RectangleCanvasObject or not.</returns>
		public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
		{
			// Handles are only hit-tested while selected, since they are drawn only then; an
			// unselected object reports no handle.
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
				// The bounding box is a cheap reject before the segment test; only the outline
				// counts, so a point inside the rectangle but away from its edges returns false.
				if (GetBoundingBox(canvasDriver).Contains(point.X, point.Y))
				{
					GeometryPoint[] rectanglePolyline = GetRectanglePolylinePoints();
					double lineWidth = GetLineWidth();
					lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
					GeometryPoint selectionOffset = GetSelectionOffset(canvasDriver);
					// The tolerance is the line width plus the selection offset on each axis; with
					// width 0.5 and offset (1, 2) it is (1.5, 2.5).
					GeometryPoint assumedLineWidthFactor = new GeometryPoint(lineWidth + selectionOffset.X, lineWidth + selectionOffset.Y);
					Int32 segmentHitIndex;
					return MathLibrary.IsPointOnPolyline(point, rectanglePolyline, assumedLineWidthFactor, out segmentHitIndex);
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Moves the RectangleCanvasObject by specified X and Y offsets and adjusts the state
		/// of the object accordingly.
		/// </summary>
		/// <param name="offset">GeometryPoint that contains the specified X and Y offsets.</param>
		public override void MoveBy(GeometryPoint offset)
		{
			// NO_INDEX matches no corner case, so this always moves the whole rectangle.
			MoveBy(offset, NO_INDEX);
		}

		/// <summary>
		/// Moves the RectangleCanvasObject by specified X and Y offsets and adjusts the state
		/// of the object accordingly.
		/// </summary>
		/// <param name="offset">GeometryPoint that contains the specified X and Y offsets.</param>
		/// <param name="handleIndex">Index of the handle being moved, or -1 to move the whole rectangle.</param>
		public override void MoveBy(GeometryPoint offset, Int32 handleIndex)
		{
			GeometryRectangle rect = Rectangle;
			double left = rect.Left;
			double right = rect.Right;
			double bottom = rect.Bottom;
			double top = rect.Top;

			// Each corner moves only the two edges that meet at it; the opposite edges stay put,
			// so dragging a corner resizes rather than moves.
			switch (handleIndex)
			{
				case UPPER_LEFT_INDEX:
					left += offset.X;
					top += offset.Y;
					break;
				case UPPER_RIGHT_INDEX:
					right += offset.X;
					top += offset.Y;
					break;
				case LOWER_LEFT_INDEX:
					left += offset.X;
					bottom += offset.Y;
					break;
				case LOWER_RIGHT_INDEX:
					right += offset.X;
					bottom += offset.Y;
					break;
				default:
					left += offset.X;
					right += offset.X;
					bottom += offset.Y;
					top += offset.Y;
					break;
			}
			// Dragging a corner past its opposite edge leaves left greater than right or bottom
			// above top; FromLTRB receives the values as they are.
			UpdateGeometry(GeometryRectangle.FromLTRB(left, top, right, bottom));
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Method for calculating the bounding box required to draw this RectangleCanvasObject.
		/// Used by the Canvas for construction, zooming, and scrolling.
		/// </summary>
		/// <param name="canvasDriver">The ICanvasDriver for this RectangleCanvasObject.</param>
		/// <returns>GeometryRectangle representing the bounding area required to draw this RectangleCanvasObject.</returns>
		protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
		{
			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
			// Top is greater than Bottom in these coordinates, so growing outward adds to Top and
			// subtracts from Bottom.
			return GeometryRectangle.FromLTRB(Rectangle.Left - lineWidth, Rectangle.Top + lineWidth, Rectangle.Right + lineWidth, Rectangle.Bottom - lineWidth);
		}

		/// <summary>
		/// Event handler for the CanvasLayer's LineWidthChanged event.
		/// </summary>
		/// <param name="canvasLayer">ICanvasLayer raising the event.</param>
		/// <param name="oldLineWidth">Old line width.</param>
		/// <param name="newLineWidth">New line width.</param>
		protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth)
		{
			base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
			// The bounding box depends on the line width, so a cached box would be too small or
			// too large after the width changes.
			InvalidateBoundingBox();
		}

		/// <summary>
		/// Method for returning the specific ICanvasObjectHandle objects that should be used 
		/// with this type of ICanvasObject. This method is called to retrieve out the handles used
		/// in creating the ICanvasObject.
		/// </summary>
		protected override ICanvasObjectHandle[] GetHandles()
		{
			return Handles;
		}

		#endregion 

		#region Private Methods

		private ICanvasObjectHandle[] Handles
		{
			get { return m_handles; }
		}

		/// <summary>
		/// Returns the points in the RectangleCanvasObject polyline.
		/// </summary>
		private GeometryPoint[] GetRectanglePolylinePoints()
		{
			// The first point is repeated at the end so the polyline test also covers the closing
			// left edge; four points would leave it out.
			GeometryPoint[] polylinePoints = new GeometryPoint[5];
			polylinePoints[0] = new GeometryPoint(Rectangle.Left, Rectangle.Bottom);
			polylinePoints[1] = new GeometryPoint(Rectangle.Right, Rectangle.Bottom);
			polylinePoints[2] = new GeometryPoint(Rectangle.Right, Rectangle.Top);
			polylinePoints[3] = new GeometryPoint(Rectangle.Left, Rectangle.Top);
			polylinePoints[4] = polylinePoints[0];
			return polylinePoints;
		}

		/// <summary>
		/// Creates the handles for this ICanvasObject and initializes the state
		/// of the object.
		/// </summary>
		private void CreateHandles()
		{
			m_handles = new ICanvasObjectHandle[4];
			m_handles[UPPER_LEFT_INDEX] = new CanvasObjectHandle(CanvasLayer, this, UPPER_LEFT_INDEX, Canvas.SelectionHandleSizeInPixelsDelegate);
			m_handles[UPPER_RIGHT_INDEX] = new CanvasObjectHandle(CanvasLayer, this, UPPER_RIGHT_INDEX, Canvas.SelectionHandleSizeInPixelsDelegate);
			m_handles[LOWER_LEFT_INDEX] = new CanvasObjectHandle(CanvasLayer, this, LOWER_LEFT_INDEX, Canvas.SelectionHandleSizeInPixelsDelegate);
			m_handles[LOWER_RIGHT_INDEX] = new CanvasObjectHandle(CanvasLayer, this, LOWER_RIGHT_INDEX, Canvas.SelectionHandleSizeInPixelsDelegate);
		}

		/// <summary>
		/// Updates the positions of all the handles based on the features of the object.
		/// </summary>
		private void UpdateHandleGeometry()
		{
			Handles[UPPER_LEFT_INDEX].UpdateGeometry(new GeometryPoint(Rectangle.Left, Rectangle.Top));
			Handles[UPPER_RIGHT_INDEX].UpdateGeometry(new GeometryPoint(Rectangle.Right, Rectangle.Top));
			Handles[LOWER_LEFT_INDEX].UpdateGeometry(new GeometryPoint(Rectangle.Left, Rectangle.Bottom));
			Handles[LOWER_RIGHT_INDEX].UpdateGeometry(new GeometryPoint(Rectangle.Right, Rectangle.Bottom));
		}

		#endregion
	}
}
