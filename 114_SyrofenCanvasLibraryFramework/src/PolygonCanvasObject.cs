using System;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
	#region PolygonCanvasObject class
	/// <summary>
	/// Canvas polygon whose stored point list is kept closed: the last point repeats the first.
	/// Handles, export and vertex moves all depend on that duplicate.
	/// </summary>
	public class PolygonCanvasObject : CanvasObjectBase, IPolygonCanvasObject
	{
		#region Constants

		/// <summary>
		/// Handle index that means "move the whole shape" rather than a single vertex.
		/// </summary>
		private const int NO_INDEX = -1;

		#endregion

		#region Fields

		private GeometryPoint m_centerPoint = GeometryPoint.Empty;
		/// <summary>
		/// Closed ring: Points[Length - 1] equals Points[0], so a triangle holds four points.
		/// </summary>
		private GeometryPoint[] m_points;
		/// <summary>
		/// Starts empty and is rebuilt on every Read and UpdateGeometry, with one handle per
		/// distinct vertex.
		/// </summary>
		private ICanvasObjectHandle[] m_handles;

		#endregion

		#region Constructors

		public PolygonCanvasObject(int id, ICanvasLayer canvasLayer)
			: base(CanvasObjectType.PolygonCanvasObject, id, canvasLayer)
		{
			CreateHandles();
		}

		#endregion

		#region Properties

		public override string Name
		{
			get { return "PolygonCanvasObject"; }
		}

		public GeometryPoint[] Points
		{
			get { return m_points; }
		}

		public GeometryPoint CenterPoint
		{
			get { return m_centerPoint; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Layout is base data, a has-points flag, then, only when the flag is true, the count and
		/// each point, and finally the center point. Read must consume the fields in exactly this
		/// order.
		/// </summary>
		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);

			IStorageBinaryWriteStream writeStream = (IStorageBinaryWriteStream)stream;

			writeStream.Write(m_points != null);
			if (m_points != null)
			{
				writeStream.Write(m_points.Length);
				for (int i = 0; i < m_points.Length; i++)
				{
					writeStream.Write(m_points[i]);
				}
			}
			writeStream.Write(m_centerPoint);
		}

		/// <summary>
		/// A true flag means a count and points follow. The center point is read back as stored
		/// rather than recalculated.
		/// </summary>
		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

			IStorageBinaryReadStream readStream = (IStorageBinaryReadStream)stream;

			bool isNull = readStream.ReadBoolean();
			if (isNull)
			{
				int count = readStream.ReadInt();
				m_points = new GeometryPoint[count];
				for (int i = 0; i < count; i++)
				{
					m_points[i] = readStream.ReadGeometryPoint();
				}
			}
			else
			{
				m_points = null;
			}

			m_centerPoint = readStream.ReadGeometryPoint();

			// Handles are rebuilt from the loaded points, so the points must be read before this
			// call.
			if (m_points != null)
			{
				UpdateHandleGeometry();
			}
			else
			{
				CreateHandles();
			}
		}

		/// <summary>
		/// Exports a single closed polyline, or nothing when there are fewer than two points.
		/// Points are shifted by -origin and converted to the target units. Y is then scaled by the
		/// horizontal/vertical drawing scale ratio: with scales of 100 and 10 the ratio is 10, so a
		/// Y of 2 becomes 20.
		/// </summary>
		public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver,
																									GeometryPoint origin,
																									Unit horizontalLengthUnit,
																									Unit verticalLengthUnit)
		{
			if (Points.Length >= 2)
			{
				// Calculate the adjustment to the height caused by the height to scale ratio.
				double heightToScaleRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

				// Point transformations:
				GeometryPoint[] originalPoints = Points;
				GeometryPoint[] movedPoints = MoveGeometryPoints(originalPoints, -origin);
				GeometryPoint[] unitizedPoints = UnitizeGeometryPoints(movedPoints, horizontalLengthUnit, verticalLengthUnit);

				// Apply the height ratio:
				DXFPolyLine polyline = new DXFPolyLine(unitizedPoints[0].X, unitizedPoints[0].Y * heightToScaleRatio);
				// Closure comes from the Closed flag, so the duplicate closing point is not
				// written as a vertex.
				polyline.Closed = true;
				polyline.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
				// The first point is passed to the constructor and also added here as a vertex.
				// For four stored points (a triangle) this loop adds indices 0, 1 and 2.
				for (int i = 0; i < unitizedPoints.Length - 1; i++) // Don't use the last point because it's the same as the first point.
				{
					polyline.AddVertex(unitizedPoints[i].X, unitizedPoints[i].Y * heightToScaleRatio);
				}

				return new IDXFElement[] { polyline };
			}
			else
			{
				return new IDXFElement[0];
			}
		}

		public override void Draw(ICanvasDriver canvasDriver,
															GeometryPoint selectionOffset)
		{
			// When selected, the shape is drawn at the selection offset in the selection color,
			// and its handles are drawn at the same offset.
			DrawingColor drawingColor = (IsSelected) ? GetSelectionColor() : GetDrawColor();

			// Get the points, moving them according to the selection offset:
			GeometryPoint[] movedPoints;
			if (IsSelected)
			{
				// A separate array is built so the selection offset affects only drawing and never
				// the stored points.
				movedPoints = new GeometryPoint[Points.Length];
				for (int i = 0; i < Points.Length; i++)
				{
					movedPoints[i] = Points[i];
					movedPoints[i].MoveBy(selectionOffset.X, selectionOffset.Y);
				}
			}
			else
			{
				movedPoints = Points;
			}

			// Set the smoothing mode.  Make sure to store the original smoothing mode and set it back when we're done.
			SmoothingMode originalSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
			canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

			// The finally block restores the driver's smoothing mode even if drawing throws, so
			// later objects are not drawn with this object's mode.
			try
			{
				// Draw the polygon:
				canvasDriver.DrawDriver.DrawPolygon(movedPoints, drawingColor);

				// Draw the selection handles
				if (IsSelected)
				{
					DrawHandles(canvasDriver, selectionOffset);
				}
			}
			finally
			{
				// Make sure to reset the SmoothingMode.
				canvasDriver.DrawDriver.SetSmoothingMode(originalSmoothingMode);
			}
		}

		/// <summary>
		/// The array is kept as given, not copied. Callers must pass a closed ring: last point
		/// equal to the first, with at least two points, because handle creation uses Length - 1.
		/// The bounding box is invalidated before the center and handles are derived, and listeners
		/// are notified last.
		/// </summary>
		public void UpdateGeometry(GeometryPoint[] points)
		{
			m_points = points;

			InvalidateBoundingBox();
			m_centerPoint = CalculateCenterPoint();
			UpdateHandleGeometry();

			ReportGeometryChange();
		}

		/// <summary>
		/// When selected, a handle hit takes priority and is returned. Otherwise the test is
		/// against the polygon grown by the selection offset distance, after a cheap bounding box
		/// check.
		/// </summary>
		public override bool ContainsPoint(GeometryPoint point,
																			 ICanvasDriver canvasDriver,
																			 out ICanvasObjectHandle canvasObjectHandle)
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
				// Can't possibly contain the point if this bounding box doesn't contain the point.
				if (GetBoundingBox(canvasDriver).Contains(point.X, point.Y))
				{
					// Add the first point to the end of the array to close the polygon.
					GeometryPoint[] unbufferedPoints = new GeometryPoint[Points.Length + 1];
					Array.Copy(Points,
										 0,
										 unbufferedPoints,
										 0,
										 Points.Length);
					unbufferedPoints[unbufferedPoints.Length - 1] = unbufferedPoints[0];

					// Offset all of the points by the buffer size.
					GeometryPoint selectionOffset = GetSelectionOffset(canvasDriver);
					// The distance is negated so GetPointAtDistanceIntoLine pushes each vertex
					// away from the center instead of toward it. For an offset of (3, 4) the
					// buffer is 5.
					double bufferSize = -Math.Sqrt(selectionOffset.X * selectionOffset.X +
                                         selectionOffset.Y * selectionOffset.Y);

					// Add the first point to the end of the array to close the polygon.
					GeometryPoint[] bufferedPoints = new GeometryPoint[Points.Length + 1];
					Array.Copy(Points,
										 0,
										 bufferedPoints,
										 0,
										 Points.Length);
					bufferedPoints[bufferedPoints.Length - 1] = bufferedPoints[0];

					// Only the distinct vertices are moved. The closing copy is reset from index 0
					// just afterwards.
					for (int i = 0; i < unbufferedPoints.Length - 1; i++) // Go to -1 because they are connected.
					{
						unbufferedPoints[i] = MathLibrary.GetPointAtDistanceIntoLine(unbufferedPoints[i],
																																				 CenterPoint,
																																				 bufferSize);
					}
					unbufferedPoints[unbufferedPoints.Length - 1] = unbufferedPoints[0];

					// A buffered vertex is reverted to the original vertex where the outward move
					// did not yield an enlarged outline at that vertex. This keeps the hit area
					// from ever being smaller than the drawn polygon there.
					for (int i = 0; i < bufferedPoints.Length - 1; i++) // Go to -1 because they are connected.
					{
						if (!MathLibrary.IsPointInPolygon(bufferedPoints[i], unbufferedPoints))
						{
							unbufferedPoints[i] = bufferedPoints[i];
						}
						else if (MathLibrary.IsPointInPolygon(unbufferedPoints[i], bufferedPoints))
						{
							unbufferedPoints[i] = bufferedPoints[i];
						}
					}
					unbufferedPoints[unbufferedPoints.Length - 1] = unbufferedPoints[0];

					if (MathLibrary.IsPointInPolygon(point, unbufferedPoints))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Moves every point, because NO_INDEX falls outside the vertex-handle range.
		/// </summary>
		public override void MoveBy(GeometryPoint offset)
		{
			MoveBy(offset, NO_INDEX);
		}

		/// <summary>
		/// Points are moved in place in the stored array. A valid handle index moves one vertex,
		/// and any other index moves the whole polygon.
		/// </summary>
		public override void MoveBy(GeometryPoint offset, int handleIndex)
		{
			GeometryPoint[] movedPoints = Points;

			// The upper bound excludes the closing duplicate, which has no handle of its own.
			if (handleIndex >= 0 && handleIndex < movedPoints.Length - 1)
			{
				movedPoints[handleIndex].MoveBy(offset.X, offset.Y);

				// For a polygon, moving the first point means moving both the first and last points because they are the same point.
				if (handleIndex == 0)
				{
					movedPoints[movedPoints.Length - 1].MoveBy(offset.X, offset.Y);
				}
			}
			else
			{
				for (int i = 0; i < movedPoints.Length; i++)
				{
					movedPoints[i].MoveBy(offset.X, offset.Y);
				}
			}

			// Recomputes the bounding box, center and handles, and raises the change report.
			UpdateGeometry(movedPoints);
		}

		#endregion

		#region Protected methods

		protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
		{
			if (Points == null || Points.Length == 0)
			{
				return GeometryRectangle.Empty;
			}

			double minX = Points[0].X;
			double maxX = Points[0].X;
			double minY = Points[0].Y;
			double maxY = Points[0].Y;

			for (int i = 1; i < Points.Length; i++)
			{
				minX = Math.Min(minX, Points[i].X);
				maxX = Math.Max(maxX, Points[i].X);
				minY = Math.Min(minY, Points[i].Y);
				maxY = Math.Max(maxY, Points[i].Y);
			}

			// Arguments are left, top, right, bottom. Top is maxY, so Y increases upward. Points
			// (0,0) and (4,3) give left 0, top 3, right 4, bottom 0.
			return GeometryRectangle.FromLTRB(minX, maxY, maxX, minY);
		}

		/// <summary>
		/// Appends the first point again before computing the center. Because the stored ring
		/// already ends with it, the first point appears twice at the end.
		/// </summary>
		protected GeometryPoint CalculateCenterPoint()
		{
			// Add the first point to the end of the array to close the polygon.
			GeometryPoint[] closedPoints = new GeometryPoint[Points.Length + 1];
			Array.Copy(Points,
								 0,
								 closedPoints,
								 0,
								 Points.Length);
			closedPoints[closedPoints.Length - 1] = closedPoints[0];

			return MathLibrary.CalculatePolygonCenterPoint(closedPoints);
		}

		protected override ICanvasObjectHandle[] GetHandles()
		{
			return m_handles;
		}

		#endregion

		#region Private methods

		private void CreateHandles()
		{
			m_handles = new ICanvasObjectHandle[] { };
		}

		/// <summary>
		/// Needs non-null Points with at least one element. Creates Length - 1 handles, and handle
		/// i refers to vertex i, which matches the index expected by MoveBy.
		/// </summary>
		private void UpdateHandleGeometry()
		{
			//the first and last point are the same, we should not create a handle at the last point
			m_handles = new ICanvasObjectHandle[Points.Length - 1];
			for (int i = 0; i < Points.Length - 1; i++)
			{
				m_handles[i] = new CanvasObjectHandle(CanvasLayer,
																							this,
																							i,
																							Canvas.SelectionHandleSizeInPixelsDelegate);
				m_handles[i].UpdateGeometry(Points[i]);
			}
		}

		#endregion
	}
	#endregion
}
