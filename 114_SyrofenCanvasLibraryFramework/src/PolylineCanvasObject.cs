/*
 * Adds an open or closed flag to the shared polyline behaviour and uses it in storage, DXF export,
 * drawing and hit testing. Write and Read put the flag after the base class data, so both must
 * keep that order. Draw and GetDXFElements pass IsClosed on to the driver or the DXF polyline.
 * GetPointsForHitDetection adds the closing segment when the polyline is closed.
 */
using System;
using Syrofen.Support.Support;
using System.Drawing.Drawing2D;
using Syrofen.Support.Storage;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Units;


namespace Syrofen.CanvasLibrary.Framework
{
	#region PolylineCanvasObject Class

	public class PolylineCanvasObject : PolylineCanvasObjectBase, IPolylineCanvasObject
	{
		#region Fields

		/// <summary>
		/// False by default; only Read and UpdateIsClosed change it.
		/// </summary>
		private bool m_isClosed;

		#endregion

		#region Constructors

		public PolylineCanvasObject(int id, ICanvasLayer canvasLayer)
			: base(CanvasObjectType.PolylineCanvasObject, id, canvasLayer)
		{
		}

		/// <summary>
		/// Lets derived classes pass their own object type to the base.
		/// </summary>
		protected PolylineCanvasObject(CanvasObjectType canvasObjectType, int id, ICanvasLayer canvasLayer)
			: base(canvasObjectType, id, canvasLayer)
		{
		}

		#endregion

		#region Properties

		public override string Name
		{
			get { return "PolylineCanvasObject"; }
		}

		public bool IsClosed
		{
			get { return m_isClosed; }
		}

		#endregion

		#region Public Methods

		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);

			IStorageBinaryWriteStream writeStream = (IStorageBinaryWriteStream)stream;

			// Written after the base data, so Read finds it at the same position.
			writeStream.Write(m_isClosed);
		}

		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

			IStorageBinaryReadStream readStream = (IStorageBinaryReadStream)stream;

			m_isClosed = readStream.ReadBoolean();
		}

		public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin,
			Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
			// With fewer than two points there is no segment to export, so an empty element array
			// is returned.
			if (Points.Length >= 2)
			{
				// Calculate the adjustment to the height caused by the height to scale ratio.
				double heightToScaleRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

				// Point transformations:
				GeometryPoint[] originalPoints = Points;
				// Shifts the points so that origin becomes (0,0), then converts them to the given
				// horizontal and vertical units.
				GeometryPoint[] movedPoints = MoveGeometryPoints(originalPoints, -origin);
				GeometryPoint[] unitizedPoints = UnitizeGeometryPoints(movedPoints, horizontalLengthUnit, verticalLengthUnit);

				// Apply the height ratio:
				DXFPolyLine polyline = new DXFPolyLine(unitizedPoints[0].X, unitizedPoints[0].Y * heightToScaleRatio);
				polyline.Closed = IsClosed;
				polyline.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
				// Line width is converted to DXF world units and then unitized with the horizontal
				// unit only.
				polyline.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
				// Each Y is scaled by horizontal over vertical drawing scale. For example, scales
				// 100 and 10 give a ratio of 10, so a Y of 2 becomes 20.
				for (int i = 0; i < unitizedPoints.Length; i++)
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

		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
			DrawingColor drawingColor = (IsSelected) ? GetSelectionColor() : GetDrawColor();

			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);

			// Get the points, moving them according to the selection offset:
			GeometryPoint[] movedPoints;
			// Only a selected polyline is drawn shifted by selectionOffset, into a new array;
			// otherwise Points is passed as is.
			if (IsSelected)
			{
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

			try
			{
				canvasDriver.DrawDriver.DrawPolyline(movedPoints, drawingColor, lineWidth, IsClosed);
				// Handles are drawn after the line, so they appear over it.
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
		/// Sets only the flag; it does not invalidate the bounding box, rebuild handles or report a
		/// geometry change.
		/// </summary>
		public void UpdateIsClosed(bool isClosed)
		{
			m_isClosed = isClosed;
		}

		#endregion

		#region Protected Methods

		protected override GeometryPoint[] GetPointsForHitDetection()
		{
			GeometryPoint[] points;

			// For a triangle A, B, C this gives A, B, C, A, so the C to A segment can be hit. With
			// fewer than three points, Points is used unchanged.
			if (IsClosed  &&  Points.Length >= 3)
			{
				// Add the first point to the end of the array so that it also gets the closing segment.
				points = new GeometryPoint[Points.Length + 1];
				Array.Copy(Points, 0, points, 0, Points.Length);
				points[points.Length - 1] = points[0];
			}
			else
			{
				points = Points;
			}

			return points;
		}

		#endregion
	}

	#endregion
}
