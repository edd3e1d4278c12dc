/*
 * Shared base for objects drawn as a run of points. It stores the point array, keeps one selection
 * handle per point, saves and loads the points, sizes a bounding box padded by line width and
 * tests hits against the line. UpdateGeometry handles new points: it clears the cached bounding
 * box, rebuilds the handles and reports the change. MoveBy ends with UpdateGeometry, while Read
 * only rebuilds the handles. Derived classes choose which points take part in hit testing through
 * GetPointsForHitDetection.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
	#region PolylineCanvasObjectBase Class

	public abstract class PolylineCanvasObjectBase : CanvasObjectBase, IPolylineCanvasObjectBase
	{
		#region Fields

		/// <summary>
		/// Means no handle when passed to MoveBy, and no segment when returned from ContainsPoint.
		/// </summary>
		protected const int NO_INDEX = -1;

		private GeometryPoint[] m_points;
		private ICanvasObjectHandle[] m_handles;

		#endregion

		#region Constructors

		public PolylineCanvasObjectBase(CanvasObjectType canvasObjectType,
																		int id,
																		ICanvasLayer canvasLayer)
			: base(canvasObjectType, id, canvasLayer)
		{
			// Starts with an empty handle array, so GetHandles returns an array even before any
			// points are set.
			CreateHandles();
		}

		#endregion

		#region Properties

		public GeometryPoint[] Points
		{
			get { return m_points; }
		}

		#endregion

		#region Public Methods

		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);

			IStorageBinaryWriteStream writeStream = (IStorageBinaryWriteStream)stream;

			// A leading flag tells Read whether a count and points follow; a null array writes
			// only the flag.
			writeStream.Write(m_points != null);
			if (m_points != null)
			{
				writeStream.Write(m_points.Length);
				for (int i = 0; i < m_points.Length; i++)
				{
					writeStream.Write(m_points[i]);
				}
			}
		}

		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

			IStorageBinaryReadStream readStream = (IStorageBinaryReadStream)stream;

			// True here means points were written, followed by their count.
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

			// Rebuilds the handles but does not invalidate the bounding box or report a change.
			UpdateHandleGeometry();
		}

		/// <summary>
		/// Keeps the passed array itself, not a copy; handles and bounding box are rebuilt from
		/// Points afterwards.
		/// </summary>
		public virtual void UpdateGeometry(GeometryPoint[] points)
		{
			m_points = points;

			InvalidateBoundingBox();
			UpdateHandleGeometry();

			ReportGeometryChange();
		}

		public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
		{
			int segmentNumber;

			return ContainsPoint(point, canvasDriver, out canvasObjectHandle, out segmentNumber);
		}

		/// <summary>
		/// Handles are tested first, and only while selected; a handle hit returns true with
		/// segmentNumber NO_INDEX. Otherwise the bounding box rules out distant points before the
		/// segment test, which sets segmentNumber.
		/// </summary>
		public virtual bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle, out int segmentNumber)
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
				segmentNumber = NO_INDEX;
				return true;
			}
			else
			{
				// Can't possibly contain the point if this bounding box doesn't contain the point.
				if (GetBoundingBox(canvasDriver).Contains(point.X, point.Y))
				{
					GeometryPoint[] unbufferedPoints = GetPointsForHitDetection();

					// See if the line width has been increased due to a selection.
					double lineWidth = GetLineWidth();
					lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
					GeometryPoint selectionOffset = GetSelectionOffset(canvasDriver);
					// The tolerance on each axis is line width plus selection offset. For example,
					// width 0.5 and offset (0.2, 0.3) give a buffer of (0.7, 0.8).
					GeometryPoint lineBuffer = new GeometryPoint(lineWidth + selectionOffset.X, lineWidth + selectionOffset.Y);

					// Hit detection with the points:
					return MathLibrary.IsPointOnPolyline(point, unbufferedPoints, lineBuffer, out segmentNumber);
				}

				segmentNumber = NO_INDEX;
				return false;
			}
		}

		public override void MoveBy(GeometryPoint offset)
		{
			MoveBy(offset, NO_INDEX);
		}

		/// <summary>
		/// A valid index moves only that point, so handle 2 moves Points[2]; any other index,
		/// NO_INDEX included, moves every point. The stored array is changed in place, then
		/// UpdateGeometry refreshes handles and bounding box.
		/// </summary>
		public override void MoveBy(GeometryPoint offset, int handleIndex)
		{
			GeometryPoint[] movedPoints = Points;

			if (handleIndex >= 0 && handleIndex < movedPoints.Length)
			{
				movedPoints[handleIndex].MoveBy(offset.X, offset.Y);
			}
			else
			{
				for (int i = 0; i < movedPoints.Length; i++)
				{
					movedPoints[i].MoveBy(offset.X, offset.Y);
				}
			}

			UpdateGeometry(movedPoints);
		}

		#endregion

		#region Protected Methods

		protected abstract GeometryPoint[] GetPointsForHitDetection();

		protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
		{
			if (Points == null || Points.Length == 0)
			{
				return GeometryRectangle.Empty;
			}
			else
			{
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

				double lineWidth = GetLineWidth();
				lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);

				// Top takes maxY and bottom minY. For example, points (0,0) and (10,5) with width
				// 1 give left -1, top 6, right 11, bottom -1.
				return GeometryRectangle.FromLTRB(minX - lineWidth, maxY + lineWidth, maxX + lineWidth, minY - lineWidth);
			}
		}

		protected override ICanvasObjectHandle[] GetHandles()
		{
			return m_handles;
		}

		/// <summary>
		/// The bounding box is padded by line width, so a width change must drop the cached box.
		/// </summary>
		protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth)
		{
			base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
			// Recalculate the bounding box to incorporate this change.
			InvalidateBoundingBox();
		}

		#endregion

		#region Private Methods

		private void CreateHandles()
		{
			m_handles = new ICanvasObjectHandle[] { };
		}

		private void UpdateHandleGeometry()
		{
			// One handle per point, each given its index; a null Points gives no handles.
			m_handles = new ICanvasObjectHandle[Points == null ? 0 : Points.Length];
			for (int i = 0; i < m_handles.Length; i++)
			{
				m_handles[i] = new CanvasObjectHandle(CanvasLayer, this, i, Canvas.SelectionHandleSizeInPixelsDelegate);
				m_handles[i].UpdateGeometry(Points[i]);
			}
		}

		#endregion
	}
	#endregion
}
