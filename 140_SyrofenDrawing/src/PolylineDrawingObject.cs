/*
 * Represents a polyline whose vertices, colors, active flag, scale and index group are stored in
 * the layer's table module under this object's ID, while a bounding box and center point are
 * cached in fields. Setting Points stores the coordinates and rebuilds the cached box and center.
 * It then shifts or re-orients child drawing objects and annotation by how far the center moved.
 * The move and offset-change methods work on a new array and assign it back through Points, so
 * that refresh runs for every edit they make. Hit tests first check bounding boxes, then widen
 * each segment into a closed polygon and test it against the selection shape. The cached box is
 * written to binary storage and read back, and the center is recomputed on read.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public class PolylineDrawingObject : CompositeDrawingObjectBase, IPolylineDrawingObject
	{
		#region Constants
		private const double EPSILON = 0.001;
		/// <summary>
		/// Selection tolerance around the line in device pixels; GetSelectionOffset adds the scale
		/// to it before converting it to world units.
		/// </summary>
		private const double POLYLINE_BUFFER_IN_PIXELS = 5;
		#endregion

		#region Fields

		/// <summary>
		/// Cached center of the polyline, refreshed by CalculateCenterPoint whenever Points is set,
		/// on Read and in RecalculateBoundingBox; child objects are moved by the change in this
		/// value.
		/// </summary>
		protected GeometryPoint m_centerPoint = GeometryPoint.Empty;
		/// <summary>
		/// Cached world-space extent padded by half the layer symbol size; set by
		/// ConstructBoundingBox, Read and CopyDataFromDrawingObject, and persisted by Write.
		/// </summary>
		private GeometryRectangle m_boundingBox = GeometryRectangle.Empty;

		#endregion

		#region Constructors

		#region Internal

		public PolylineDrawingObject(int id, LayerDefinition layerDefinition) : base(id, layerDefinition)
		{}

		internal PolylineDrawingObject(LayerDefinition layerDefinition) : base(layerDefinition)
		{}

		#endregion // Internal

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// The getter reads from the table module on every access, so repeated reads in a method
		/// each fetch from storage.
		/// </summary>
		public virtual GeometryPoint[] Points
		{
			get { return GetTableModule().GetCoordinatesAt(ID); }
			set
			{
				// Captured before storing, because every child translation below is the difference
				// between this and the recomputed center.
				GeometryPoint oldCenterPoint = CenterPoint;

				GetTableModule().SetCoordinatesAt(ID, value);

				// The box and center must be rebuilt before CenterPoint is read on the next lines,
				// otherwise the displacement would be zero.
				ConstructBoundingBox(null, value);
				CalculateCenterPoint(value);

				GeometryPoint centerPoint = CenterPoint;
				// Each child type gets its own update: text and generic objects are translated,
				// point and control-structure decorations are re-fitted to the new vertices, and
				// connection decorations move only the end attached to this polyline. For example,
				// a center going from (10,10) to (12,15) translates text by (2,5).
				for (int i = 0; i < DrawingObjects.Count; i++)
				{
					if (DrawingObjects[i] is ITextDrawingObject)
					{
						ITextDrawingObject textDrawingObject = DrawingObjects[i] as ITextDrawingObject;
						textDrawingObject.MoveBy(centerPoint.X - oldCenterPoint.X,  centerPoint.Y - oldCenterPoint.Y);
					}
					else if (DrawingObjects[i] is IPointDecorationDrawingObject)
					{
						IPointDecorationDrawingObject pointDecorationDrawingObject = DrawingObjects[i] as IPointDecorationDrawingObject;
						pointDecorationDrawingObject.CenterAndRotateOnPolyline(value);
					}
					else if (DrawingObjects[i] is IConnectionDecorationDrawingObject)
					{
						IConnectionDecorationDrawingObject connectionDecorationDrawingObject = (IConnectionDecorationDrawingObject)DrawingObjects[i];
						// Index 0 moves the decoration's start end and index 1 its stop end; a
						// decoration attached to neither end of this polyline is left untouched.
						if(connectionDecorationDrawingObject.StartDrawingObject.ID == ID)
						{
							connectionDecorationDrawingObject.MoveBy(centerPoint.X - oldCenterPoint.X, centerPoint.Y - oldCenterPoint.Y, 0);
						}
						else if(connectionDecorationDrawingObject.StopDrawingObject.ID == ID)
						{
							connectionDecorationDrawingObject.MoveBy(centerPoint.X - oldCenterPoint.X, centerPoint.Y - oldCenterPoint.Y, 1);
						}
					}
					else if (DrawingObjects[i] is IControlStructureDecorationDrawingObject)
					{
						IControlStructureDecorationDrawingObject controlStructureDecorationDrawingObject = (IControlStructureDecorationDrawingObject)DrawingObjects[i];
						controlStructureDecorationDrawingObject.UpdateLocationAndAngle(value);
					}
					else
					{
						((IDrawingObject)DrawingObjects[i]).MoveBy(centerPoint.X - oldCenterPoint.X, centerPoint.Y - oldCenterPoint.Y);
					}
				}

				// Each annotation entry is cast to ITextDrawingObject and moved by the same center
				// displacement as the text children.
				for (int i = 0; i < this.Annotation.Count; i++)
				{   // setting a property on the polyline should also correctly move the annotation

					ITextDrawingObject textDrawingObject = this.Annotation[i] as ITextDrawingObject;
					textDrawingObject.MoveBy(centerPoint.X - oldCenterPoint.X, centerPoint.Y - oldCenterPoint.Y );
				}
			}
		}

		/// <summary>
		/// Only the first color is pushed to the decorations and annotation.
		/// </summary>
		public DrawingColor[] Colors
		{
			get { return GetTableModule().GetColorsAt(ID); }
			set
			{
				GetTableModule().SetColorsAt(ID, value);
				// A null or empty array is still stored, but nothing is propagated, since value[0]
				// would not exist.
				if (value != null && value.Length != 0)
				{
					for (int i = 0; i < DrawingObjects.Count; i++)
					{
						if (DrawingObjects[i] is IFlowArrowDrawingObject)
						{
							(DrawingObjects[i] as IFlowArrowDrawingObject).Color = value[0];
						}
						else if (DrawingObjects[i] is IControlStructureDecorationDrawingObject)
						{
							IControlStructureDecorationDrawingObject controlStructureDecorationDrawingObject = (IControlStructureDecorationDrawingObject)DrawingObjects[i];
							// Keeps the decoration's own color count and fills every slot with the
							// polyline's first color.
							DrawingColor[] newColors = new DrawingColor[controlStructureDecorationDrawingObject.Colors.Length];
							for (int j = 0; j < newColors.Length; j++)
							{
								newColors[j] = value[0];
							}
							controlStructureDecorationDrawingObject.Colors = newColors;
						}
						else if(DrawingObjects[i] is ICheckValveDrawingObject)
						{
							ICheckValveDrawingObject checkValveDrawingObject = DrawingObjects[i] as ICheckValveDrawingObject;
							checkValveDrawingObject.Color = value[0];
						}
						else if(DrawingObjects[i] is IControlledElementDecorationDrawingObject)
						{
							IControlledElementDecorationDrawingObject controlledElementDecorationDrawingObject = DrawingObjects[i] as IControlledElementDecorationDrawingObject;
							controlledElementDecorationDrawingObject.Color = value[0];
						}
						else if(DrawingObjects[i] is IClosedPipeDecorationDrawingObject)
						{
							IClosedPipeDecorationDrawingObject closedPipeDecorationDrawingObject = DrawingObjects[i] as IClosedPipeDecorationDrawingObject;
							closedPipeDecorationDrawingObject.Color = value[0];
						}
						else if(DrawingObjects[i] is IDiversionLinkDecorationDrawingObject)
						{
							IDiversionLinkDecorationDrawingObject diversionLinkDecorationDrawingObject = DrawingObjects[i] as IDiversionLinkDecorationDrawingObject;
							diversionLinkDecorationDrawingObject.Color = value[0];
						}

					}
					// Annotation text is recolored only when the drawing enables color coding for
					// text.
					if (Drawing.ApplyColorCodingToText)
					{
						for (int i = 0; i < this.Annotation.Count; i++)
						{
							((ITextDrawingObject)(Annotation[i])).Color = value[0];
						}
					}
				}
			}
		}

		/// <summary>
		/// The new state is stored first and then cascaded to sub drawing objects and annotation.
		/// </summary>
		public override bool IsActive
		{
			get { return GetTableModule().GetIsActiveAt(ID); }
			set
			{
				GetTableModule().SetIsActiveAt(ID, value);
				SetIsActiveValueForSubDrawingObjects(value);
				SetIsActiveValueForAnnotation(value);
			}
		}

		/// <summary>
		/// GetSelectionOffset reads this to widen the hit tolerance as the line is scaled.
		/// </summary>
		public override GeometryPoint Scale
		{
			get { return GetTableModule().GetScaleAt(ID); }
			set { GetTableModule().SetScaleAt(ID, value); }
		}

		/// <summary>
		/// Flags which vertex groups a handle drag moves; GetUpdatedPoints applies them and
		/// GetHandles offers no handles when it is None.
		/// </summary>
		public override IndexGroup CurrentIndexGroup
		{
			get { return GetTableModule().GetIndexGroupAt(ID); }
			set { GetTableModule().SetIndexGroupAt(ID, value); }
		}

		public override DrawingObjectType StorageType
		{
			get { return DrawingObjectType.PolylineDrawingObject; }
		}

		public override double SelectionBufferSizeInPixels
		{
			get { return POLYLINE_BUFFER_IN_PIXELS; }
		}

		#endregion // Properties

		#region protected accessors

		protected GeometryRectangle BoundingBox
		{
			get { return m_boundingBox; }
		}

		protected GeometryPoint CenterPoint
		{
			get { return m_centerPoint; }
		}

		protected IDrawing Drawing
		{
			get { return m_layerDefinition.Drawing; }
		}

		#endregion // Protected Accessors

		#region Methods

		/// <summary>
		/// A cheap test against the buffered bounding box runs first; only inside it is the exact
		/// point-on-polyline test done with the buffered tolerance. segmentNumber is -1 when the
		/// point falls outside the box.
		/// </summary>
		public bool ContainsPoint(double x, double y, IDrawingControl drawingControl, out int segmentNumber)
		{
			bool contains = GetBoundingBox(drawingControl, true).Contains(x, y);
			if (contains)
			{
				GeometryPoint ssize = GetSelectionOffset(drawingControl, true);
				return MathLibrary.IsPointOnPolyline(new GeometryPoint(x, y), this.Points, ssize, out segmentNumber);

			}
			segmentNumber = -1;
			return contains;
		}


		/// <summary>
		/// Same test, with the segment number discarded.
		/// </summary>
		public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
		{
			int integer;
			return ContainsPoint(x, y, drawingControl, out integer);
		}

		/// <summary>
		/// Translates every vertex on a new array and assigns it through Points, so the box, center
		/// and children follow the move.
		/// </summary>
		public override void MoveBy(double x, double y)
		{
			GeometryPoint[] pts = new GeometryPoint[Points.Length];
			Points.CopyTo(pts, 0);
			for (int i = 0; i < pts.Length; i++)
			{
				pts[i].MoveBy(x, y);
			}
			Points = pts;
		}

		/// <summary>
		/// Moves one vertex; an index outside the array returns silently without changing anything.
		/// </summary>
		public override void MoveBy(double x, double y, int index)
		{
			GeometryPoint[] pts = new GeometryPoint[Points.Length];
			Points.CopyTo(pts, 0);
			if (index <0 || index >= pts.Length)
				return;
			pts[index].MoveBy(x, y);
			Points = pts;
		}

		/// <summary>
		/// Centers the cached bounding box on (x, y) and shifts all vertices by the same amount.
		/// For example, a box at X 0 with width 10 has center 5; MoveTo(20, …) sets X to 15, giving
		/// a new center of 20 and a delta of 15. The reference is the box center, not the polyline
		/// CenterPoint.
		/// </summary>
		public override void MoveTo(double x, double y)
		{
			GeometryRectangle rect = BoundingBox;
			GeometryPoint oldCenter = rect.Center;
			rect.X = x - rect.Width * .5;
			rect.Y = y - rect.Height * .5;
			GeometryPoint newCenter = rect.Center;

			double deltaX = newCenter.X - oldCenter.X;
			double deltaY = newCenter.Y - oldCenter.Y;

			GeometryPoint[] pts = new GeometryPoint[Points.Length];
			Points.CopyTo(pts, 0);
			for (int i = 0; i < pts.Length; i++)
			{
				pts[i].MoveBy(deltaX, deltaY);
			}
			Points = pts;
		}

		/// <summary>
		/// Places one vertex at an absolute position; an out-of-range index changes nothing.
		/// </summary>
		public override void MoveTo(double x, double y, int index)
		{
			GeometryPoint[] pts = new GeometryPoint[Points.Length];
			Points.CopyTo(pts, 0);
			if (index <0 || index >= pts.Length)
				return;
			pts[index].X = x;
			pts[index].Y = y;
			Points = pts;
		}

		/// <summary>
		/// Quick rejection compares positive copies of both rectangles; only when they overlap is
		/// each segment tested.
		/// </summary>
		public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{
			if (Framework.Windows.Forms.Library.RectangleLibrary.Intersects(rectangle.CreatePositiveCopy(), GetBoundingBox(drawingControl).CreatePositiveCopy()))
			{
				GeometryPoint[] points = this.Points;
				GeometryPoint p = this.GetSelectionOffset(drawingControl, false);
				// Closed outline of the selection rectangle: four corners with the first repeated
				// as the fifth point.
				GeometryPoint[] polygon = new GeometryPoint[5];
				polygon[0].X = rectangle.Left;
				polygon[0].Y = rectangle.Top;
				polygon[1].X = rectangle.Right;
				polygon[1].Y = rectangle.Top;
				polygon[2].X = rectangle.Right;
				polygon[2].Y = rectangle.Bottom;
				polygon[3].X = rectangle.Left;
				polygon[3].Y = rectangle.Bottom;
				polygon[4].X = rectangle.Left;
				polygon[4].Y = rectangle.Top;
				// The loop starts at 1, so a polyline with fewer than two points has no segments
				// and yields false.
				for (int i = 1; i < points.Length; i++)
				{
					// create polygon from segment
					GeometryPoint start = points[i - 1];
					GeometryPoint stop = points[i];
					double deltaY = Math.Abs(stop.Y - start.Y);
					double deltaX = Math.Abs(stop.X - start.X);
					GeometryPoint[] segmentPoly = new GeometryPoint[5];
					// Mostly horizontal segments (|dx| > |dy|) are widened vertically by p.Y, and
					// others horizontally by p.X. For example, (0,0) to (10,2) gives the corners
					// (0,±p.Y) and (10,2∓p.Y), with the fifth point closing the polygon.
					if (deltaX > deltaY)
					{
						segmentPoly[0].X = start.X;
						segmentPoly[0].Y = start.Y + p.Y;
						segmentPoly[1].X = start.X;
						segmentPoly[1].Y = start.Y - p.Y;
						segmentPoly[2].X = stop.X;
						segmentPoly[2].Y = stop.Y - p.Y;
						segmentPoly[3].X = stop.X;
						segmentPoly[3].Y = stop.Y + p.Y;
						segmentPoly[4].X = start.X;
						segmentPoly[4].Y = start.Y + p.Y;
					}
					else
					{
						segmentPoly[0].X = start.X - p.X;
						segmentPoly[0].Y = start.Y;
						segmentPoly[1].X = start.X + p.X;
						segmentPoly[1].Y = start.Y;
						segmentPoly[2].X = stop.X + p.X;
						segmentPoly[2].Y = stop.Y;
						segmentPoly[3].X = stop.X - p.X;
						segmentPoly[3].Y = stop.Y;
						segmentPoly[4].X = start.X - p.X;
						segmentPoly[4].Y = start.Y;
					}
					if (MathLibrary.DoPolygonsIntersect(segmentPoly, polygon))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the half-symbol padding that ConstructBoundingBox adds, then requires all four
		/// corners of the remaining extent to lie in the rectangle.
		/// </summary>
		public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{
			GeometryRectangle boundingBox = GetBoundingBox(drawingControl);
			// Passing null returns the raw layer symbol size, matching the unconverted size used
			// when the cached box is built from Points.
			GeometryPoint symbolSize = GetWorldSymbolSize(null);
			boundingBox = GeometryRectangle.FromLTRB(boundingBox.Left + symbolSize.X * 0.5, boundingBox.Top - symbolSize.Y * 0.5, boundingBox.Right - symbolSize.X * 0.5, boundingBox.Bottom + symbolSize.Y * 0.5);

			bool contains = rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Top));
			contains &= rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Bottom));
			contains &= rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Top));
			contains &= rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Bottom));

			return contains;
		}

		/// <summary>
		/// No handles are returned when the index group is None or there are fewer than two points.
		/// </summary>
		public override IDrawingObjectHandle[] GetHandles()
		{
			IndexGroup indexGroup = CurrentIndexGroup;
			GeometryPoint[] points = Points;

			if (indexGroup == IndexGroup.None || points.Length < 2)
				return null;

			DrawingObjectHandle[] handles = null;
			// A two-point line gets one handle at its midpoint with index -1; for example, (0,0)
			// and (4,2) give (2,1).
			if (points.Length == 2)
			{
				handles = new DrawingObjectHandle[1];
				double x = Math.Min(points[0].X, points[1].X) + ( Math.Abs(points[0].X - points[1].X) * 0.5);
				double y = Math.Min(points[0].Y, points[1].Y) + ( Math.Abs(points[0].Y - points[1].Y) * 0.5);
				GeometryPoint location = new GeometryPoint(x, y);
				handles[0] = new DrawingObjectHandle(this, location, -1);
			}
			else
			{
				// Longer lines get one handle per interior vertex, indexed by vertex position; for
				// example, 5 points give handles 1 to 3, and the endpoints get none.
				handles = new DrawingObjectHandle[points.Length - 2];
				for (int i = 0; i < handles.Length; i++)
				{
					handles[i] = new DrawingObjectHandle(this, points[i + 1], i + 1);
				}
			}
			return handles;
		}

		/// <summary>
		/// Reports the smallest handle index and the handle count. A two-point line gives (-1, 1)
		/// and a five-point line gives (1, 3); with no handles the result is false with (-1, 0).
		/// </summary>
		public override bool GetHandleIndexInfo(out int startingIndex, out int length)
		{
			IDrawingObjectHandle[] handles = GetHandles();
			if(handles == null)
			{
				startingIndex = -1;
				length = 0;
				return false;
			}

			startingIndex = handles[0].Index;
			length = 1;
			for (int i = 1; i < handles.Length; i++)
			{
				startingIndex = handles[i].Index < startingIndex ? handles[i].Index : startingIndex;
				length++;
			}
			return true;
		}

		/// <summary>
		/// Equality goes through operator==, so two instances count as equal when their ID and
		/// ElementTypeID match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(!(obj is PolylineDrawingObject))
				return false;

			PolylineDrawingObject casted = (PolylineDrawingObject)obj;
			return casted == this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// The new instance shares the ID and layer, so its table-backed data resolves to the same
		/// storage; the cached box and center are not copied here, while CopyDataFromDrawingObject
		/// carries them over.
		/// </summary>
		public override object Clone()
		{
			PolylineDrawingObject pdo = new PolylineDrawingObject(ID, m_layerDefinition);
			return pdo;
		}

		/// <summary>
		/// The cached geometry is copied only when the source is itself a PolylineDrawingObject.
		/// </summary>
		public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
		{
			base.CopyDataFromDrawingObject (drawingObject);
			PolylineDrawingObject pdo = drawingObject as PolylineDrawingObject;
			if (pdo != null)
			{
				m_boundingBox = pdo.m_boundingBox;
				m_centerPoint = pdo.m_centerPoint;
			}
		}

		public override GeometryPoint GetCenterPoint()
		{
			return CenterPoint;
		}

		/// <summary>
		/// Returns the cached box without any selection buffer; the drawing control is not used.
		/// </summary>
		public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
		{
			return BoundingBox;
		}

		/// <summary>
		/// Fills the caller's rectangle with the cached box instead of returning a new one.
		/// </summary>
		public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
		{
			result.X = m_boundingBox.X;
			result.Y = m_boundingBox.Y;
			result.Width = m_boundingBox.Width;
			result.Height = m_boundingBox.Height;
		}

		/// <summary>
		/// Same segment-widening test as the rectangle overload, with the polygon's bounding box
		/// used for quick rejection.
		/// </summary>
		public override bool IntersectsWith(GeometryPoint[] polygon, IDrawingControl drawingControl)
		{
			if (Framework.Windows.Forms.Library.RectangleLibrary.Intersects(MathLibrary.GetPolygonBoundingBox(polygon).CreatePositiveCopy(), GetBoundingBox(drawingControl).CreatePositiveCopy()))
			{
				GeometryPoint[] points = Points;
				GeometryPoint p = GetSelectionOffset(drawingControl, false);
				for (int i = 1; i < points.Length; i++)
				{
					// create polygon from segment
					GeometryPoint start = points[i - 1];
					GeometryPoint stop = points[i];
					double deltaY = Math.Abs(stop.Y - start.Y);
					double deltaX = Math.Abs(stop.X - start.X);
					GeometryPoint[] segmentPoly = new GeometryPoint[5];
					if (deltaX > deltaY)
					{
						segmentPoly[0].X = start.X;
						segmentPoly[0].Y = start.Y + p.Y;
						segmentPoly[1].X = start.X;
						segmentPoly[1].Y = start.Y - p.Y;
						segmentPoly[2].X = stop.X;
						segmentPoly[2].Y = stop.Y - p.Y;
						segmentPoly[3].X = stop.X;
						segmentPoly[3].Y = stop.Y + p.Y;
						segmentPoly[4].X = start.X;
						segmentPoly[4].Y = start.Y + p.Y;
					}
					else
					{
						segmentPoly[0].X = start.X - p.X;
						segmentPoly[0].Y = start.Y;
						segmentPoly[1].X = start.X + p.X;
						segmentPoly[1].Y = start.Y;
						segmentPoly[2].X = stop.X + p.X;
						segmentPoly[2].Y = stop.Y;
						segmentPoly[3].X = stop.X - p.X;
						segmentPoly[3].Y = stop.Y;
						segmentPoly[4].X = start.X - p.X;
						segmentPoly[4].Y = start.Y;
					}
            		if (MathLibrary.DoPolygonsIntersect(segmentPoly, polygon))
            			return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The result is false when the boxes do not overlap or any widened segment's edges cross
		/// the polygon's edges. Otherwise it is true only if every segment's start point lies
		/// inside; with fewer than two points and overlapping boxes, the loop does nothing and the
		/// result is true.
		/// </summary>
		public override bool IsContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl)
		{
			GeometryRectangle rectangle = MathLibrary.GetPolygonBoundingBox(polygon).CreatePositiveCopy();

			bool allPointsContained = true;
			if (Framework.Windows.Forms.Library.RectangleLibrary.Intersects(rectangle, GetBoundingBox(drawingControl).CreatePositiveCopy()))
			{
				GeometryPoint[] points = Points;
				GeometryPoint p = GetSelectionOffset(drawingControl, false);
				for (int i = 1; i < points.Length; i++)
				{
					// create polygon from segment
					GeometryPoint start = points[i - 1];
					GeometryPoint stop = points[i];

					double deltaY = Math.Abs(stop.Y - start.Y);
					double deltaX = Math.Abs(stop.X - start.X);
					GeometryPoint[] segmentPoly = new GeometryPoint[5];
					if (deltaX > deltaY)
					{
						segmentPoly[0].X = start.X;
						segmentPoly[0].Y = start.Y + p.Y;
						segmentPoly[1].X = start.X;
						segmentPoly[1].Y = start.Y - p.Y;
						segmentPoly[2].X = stop.X;
						segmentPoly[2].Y = stop.Y - p.Y;
						segmentPoly[3].X = stop.X;
						segmentPoly[3].Y = stop.Y + p.Y;
						segmentPoly[4].X = start.X;
						segmentPoly[4].Y = start.Y + p.Y;
					}
					else
					{
						segmentPoly[0].X = start.X - p.X;
						segmentPoly[0].Y = start.Y;
						segmentPoly[1].X = start.X + p.X;
						segmentPoly[1].Y = start.Y;
						segmentPoly[2].X = stop.X + p.X;
						segmentPoly[2].Y = stop.Y;
						segmentPoly[3].X = stop.X - p.X;
						segmentPoly[3].Y = stop.Y;
						segmentPoly[4].X = start.X - p.X;
						segmentPoly[4].Y = start.Y;
					}

					if (MathLibrary.DoPolygonEdgesIntersect(segmentPoly, polygon))
						return false;

					if (!MathLibrary.IsPointInPolygon(start, polygon))
						allPointsContained = false;
				}
			}
			else
				return false;
			return allPointsContained;
		}

		/// <summary>
		/// Re-fits oriented decorations to the points a handle drag would produce, without storing
		/// them. The preview points are computed at most once, on the first decoration that needs
		/// them. Text and other children are not touched.
		/// </summary>
		public void UpdateAllOrientedDecorations(GeometryPoint handleOffset)
		{
			GeometryPoint[] newPoints = null;
			for (int i = 0; i < DrawingObjects.Count; i++)
			{
				object drawingObject = DrawingObjects[i];

				if (drawingObject is IFlowArrowDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}

					((IFlowArrowDrawingObject)drawingObject).CenterAndRotateOnPolyline(newPoints);
				}
				else if (drawingObject is IControlStructureDecorationDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}

					((IControlStructureDecorationDrawingObject)drawingObject).UpdateLocationAndAngle(newPoints);
				}
				else if (drawingObject is ICheckValveDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}
					((ICheckValveDrawingObject)drawingObject).CenterAndRotateOnPolyline(newPoints);
				}
				else if (drawingObject is IControlledElementDecorationDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}
					((IControlledElementDecorationDrawingObject)drawingObject).CenterAndRotateOnPolyline(newPoints);
				}
				else if (drawingObject is IClosedPipeDecorationDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}
					((IClosedPipeDecorationDrawingObject)drawingObject).CenterAndRotateOnPolyline(newPoints);
				}
				else if (drawingObject is IDiversionLinkDecorationDrawingObject)
				{
					if (newPoints == null)
					{
						newPoints = GetUpdatedPoints(handleOffset);
					}
					((IDiversionLinkDecorationDrawingObject)drawingObject).CenterAndRotateOnPolyline(newPoints);
				}
			}
		}

		/// <summary>
		/// Does not move annotation; it sets each text's SelectionOffset to the distance from the
		/// cached center to the center of the dragged preview. For example, a center of (10,10) and
		/// a preview center of (13,10) give an offset of (3,0).
		/// </summary>
		public void UpdateAllOrientedAnnotations(GeometryPoint handleOffset)
		{
			if(Annotation.Count <= 0)
				return;

			GeometryPoint[] newPoints = GetUpdatedPoints(handleOffset);
			GeometryPoint oldCenter = CenterPoint;

			GeometryPoint newCenter = MathLibrary.CalculatePolylineCenterPoint(newPoints);
			double xmove = newCenter.X - oldCenter.X;
			double ymove = newCenter.Y - oldCenter.Y;
			for (int i = 0; i < Annotation.Count; i++)
			{
				ITextDrawingObject textDrawingObject = Annotation[i] as ITextDrawingObject;
				textDrawingObject.SelectionOffset = new GeometryPoint(xmove, ymove);
			}
		}

		/// <summary>
		/// Converts from world to physical coordinates with the old offset and back with the new
		/// one, then assigns through Points so the box and children refresh too.
		/// </summary>
		public override void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			GeometryPoint[] pts = Points;

			pts = m_layerDefinition.Drawing.ConvertWorldToPhysicalCoordinates(pts, oldDrawingOffset);
			pts = m_layerDefinition.Drawing.ConvertPhysicalToWorldCoordinates(pts, newDrawingOffset);
			Points = pts;
		}

		/// <summary>
		/// The first stored color, the same entry the Colors setter pushes to decorations.
		/// </summary>
		public override DrawingColor GetMainColor()
		{
			return Colors[0];
		}

		/// <summary>
		/// Two null references are equal and a single null is not; otherwise ID and ElementTypeID
		/// must both match.
		/// </summary>
		public static bool operator== (PolylineDrawingObject lhs, PolylineDrawingObject rhs)
		{
			if((object)lhs == null || (object)rhs == null)
			{
				if((object)lhs == null && (object)rhs == null)
					return true;
				return false;
			}

			bool ret = lhs.ID == rhs.ID;
			ret &= lhs.ElementTypeID == rhs.ElementTypeID;

			return ret;
		}

		public static bool operator!= (PolylineDrawingObject lhs, PolylineDrawingObject rhs)
		{
			return !(lhs == rhs);
		}

		#endregion // Methods

		#region Storage

		/// <summary>
		/// Base data is read first, then the box as X, Y, Width and Height, in the order Write
		/// uses. The center is not stored and is recomputed from Points, except for
		/// ConnectionDecorationDrawingObject. For stream versions 38 and below, the stored box is
		/// replaced by one rebuilt from the points.
		/// </summary>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			base.Read(astream, aiVersion);
			IStorageBinaryReadStream binaryStream = astream as IStorageBinaryReadStream;
			m_boundingBox = new GeometryRectangle(binaryStream.ReadDouble(), binaryStream.ReadDouble(), binaryStream.ReadDouble(), binaryStream.ReadDouble());
			if (!(this is ConnectionDecorationDrawingObject))
			{
				CalculateCenterPoint(Points);
				if (aiVersion <= 38)
					ConstructBoundingBox(null, Points);
			}
		}

		/// <summary>
		/// The field order must match Read: base data, then X, Y, Width and Height.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			base.Write(astream);
			IStorageBinaryWriteStream binaryStream = astream as IStorageBinaryWriteStream;
			binaryStream.Write(m_boundingBox.X);
			binaryStream.Write(m_boundingBox.Y);
			binaryStream.Write(m_boundingBox.Width);
			binaryStream.Write(m_boundingBox.Height);
		}

		#endregion // Storage

		#region Overrideables

		/// <summary>
		/// Every table-backed property goes through this cast of the layer's table module.
		/// </summary>
		internal virtual IPolylineDrawingObjectTableModule GetTableModule()
		{
			return m_layerDefinition.TableModule as IPolylineDrawingObjectTableModule;
		}

		/// <summary>
		/// Refreshes the cached center and box from the stored points without moving any children,
		/// unlike the Points setter.
		/// </summary>
		internal virtual void RecalculateBoundingBox()
		{
			GeometryPoint[] points = Points;
			CalculateCenterPoint(points);
			ConstructBoundingBox(null, points);
		}

		/// <summary>
		/// With the buffer, the tolerance is 5 pixels plus (scale − 1) per axis, converted to world
		/// distance; for example, scale (2,2) gives 6 pixels. Without the buffer it returns
		/// GeometryPoint.Empty.
		/// </summary>
		protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
		{
			if (includeBuffer)
			{
				GeometryPoint scale = Scale;
				return drawingControl.DeviceToWorldDistance(
					new GeometryPoint(POLYLINE_BUFFER_IN_PIXELS + (scale.X - 1), POLYLINE_BUFFER_IN_PIXELS + (scale.Y - 1)));
			}
			return GeometryPoint.Empty;
		}

		/// <summary>
		/// With a control, the layer symbol size is converted from device to world units; with null
		/// it is returned unconverted.
		/// </summary>
		protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
		{
			if(drawingControl != null)
				return drawingControl.DeviceToWorldDistance(
					new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight));
			return new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);
		}

		/// <summary>
		/// Closed five-point outline of the box, running from bottom-left through top-left,
		/// top-right and bottom-right back to the start.
		/// </summary>
		protected override GeometryPoint[] GetPolygonSelectionRegion(IDrawingControl drawingControl, bool includeBuffer)
		{
			GeometryRectangle rect = GetBoundingBox(drawingControl, includeBuffer);
			GeometryPoint[] polygon = new GeometryPoint[5];
			polygon[0].X = polygon[4].X = rect.Left;
			polygon[0].Y = polygon[4].Y = rect.Bottom;
			polygon[1].X = rect.Left;
			polygon[1].Y = rect.Top;
			polygon[2].X = rect.Right;
			polygon[2].Y = rect.Top;
			polygon[3].X = rect.Right;
			polygon[3].Y = rect.Bottom;
			return polygon;
		}

		/// <summary>
		/// Grows the cached box by the offset on all sides: Y is raised and Height reduced,
		/// matching rectangles whose top holds the larger Y.
		/// </summary>
		protected virtual GeometryRectangle GetBoundingBox(IDrawingControl drawingControl, bool includeBuffer)
		{
			GeometryPoint p = GetSelectionOffset(drawingControl, includeBuffer);
			GeometryRectangle rect = BoundingBox;
			rect.X -= p.X;
			rect.Y += p.Y;
			rect.Width += p.X * 2;
			rect.Height -= p.Y * 2;
			return rect;
		}

		/// <summary>
		/// The extent of the points is padded by half the symbol size on each side; for example, X
		/// values from 0 to 10 with symbol width 4 give left −2 and right 12. The top takes the
		/// largest Y and the bottom the smallest.
		/// </summary>
		protected virtual void ConstructBoundingBox(IDrawingControl drawingControl, GeometryPoint[] points)
		{
			GeometryPoint symbolSize = GetWorldSymbolSize(drawingControl);

			double[] x = new double[points.Length];
			double[] y = new double[points.Length];

			for (int i = 0; i < points.Length; i++)
			{
				x[i] = points[i].X;
				y[i] = points[i].Y;
			}

			m_boundingBox = GeometryRectangle.FromLTRB(MathLibrary.Min(x) - symbolSize.X * .5,
				MathLibrary.Max(y) + symbolSize.Y * .5,
				MathLibrary.Max(x) + symbolSize.X * .5,
				MathLibrary.Min(y) - symbolSize.Y * .5);
		}

		protected virtual void CalculateCenterPoint( GeometryPoint[] points )
		{
			m_centerPoint = MathLibrary.CalculatePolylineCenterPoint(points);
		}

		/// <summary>
		/// Returns a copy of the points with the handle offset applied to each group flagged in
		/// CurrentIndexGroup, or null for fewer than two points. Flags combine; for example,
		/// Start|Stop with offset (1,0) on three points moves vertices 0 and 2 only.
		/// </summary>
		protected virtual GeometryPoint[] GetUpdatedPoints(GeometryPoint handleOffset)
		{
			IndexGroup indexGroup = CurrentIndexGroup;
			GeometryPoint[] points = (GeometryPoint[])(Points).Clone();

			if (points == null || points.Length < 2)
				return null;

			if ((indexGroup & IndexGroup.Start) != IndexGroup.None)
				points[0].MoveBy(handleOffset.X, handleOffset.Y);

			if ((indexGroup & IndexGroup.Intermediates) != IndexGroup.None)
			{
				for (int i = 1; i < points.Length - 1; i++)
					points[i].MoveBy(handleOffset.X, handleOffset.Y);
			}

			if ((indexGroup & IndexGroup.Stop) != IndexGroup.None)
				points[points.Length - 1].MoveBy(handleOffset.X, handleOffset.Y);

			return points;
		}

		#endregion // Overrideables
	}
}
