/*
 * Models a single-point drawing object whose position, color, scale, active flag and selection
 * group live in the layer's point table module, looked up by ID; the object itself caches only a
 * symbol-sized bounding box. Setting Location, Color, Scale or IsActive writes the table and then
 * pushes the change to child drawing objects and annotations. Hit-testing, handles and selection
 * polygons all derive from the cached box, which is rebuilt from the symbol size and grown by the
 * total scale factor and an optional pixel buffer.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Drawing
{
	public class PointDrawingObject : CompositeDrawingObjectBase, IPointDrawingObject
	{
		/// <summary>
		/// Unscaled symbol extent: X is the left edge, Y the top edge and Height is negative, as
		/// built by ConstructBoundingBox; the scale factor is applied only when read through
		/// BoundingBox.
		/// </summary>
		private GeometryRectangle m_boundingBox = GeometryRectangle.Empty;

		public PointDrawingObject(int id, LayerDefinition layerDefinition)
			 : base(id, layerDefinition)
		{
			m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
		}

		internal PointDrawingObject(LayerDefinition layerDefinition)
			 : base(layerDefinition)
		{
		}

		public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
		{
			GeometryRectangle rectangle = GetBoundingBox(drawingControl, true);
			// Strict comparisons, so a point lying exactly on an edge counts as outside; the box
			// includes the 4-pixel selection buffer.
			if (x > rectangle.Left && x < rectangle.Right && y > rectangle.Bottom && y < rectangle.Top)
				return true;
			else
				return false;
		}

		public override void MoveBy(double x, double y)
		{
			GeometryPoint point = Location;
			point.X += x;
			point.Y += y;
			Location = point;
		}

		public override void MoveBy(double x, double y, int index)
		{
			// only one vertex for the PointDrawingObject
			if (index != 0)
				return;
			MoveBy(x, y);
		}

		public override void MoveTo(double x, double y)
		{
			GeometryPoint point = new GeometryPoint(x, y);
			Location = point;
		}

		public override void MoveTo(double x, double y, int index)
		{
			// only one vertex for the PointDrawingObject
			if (index != 0)
				return;
			MoveTo(x, y);
		}

		public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{
			GeometryRectangle rec1 = rectangle.CreatePositiveCopy();
			// Both rectangles are normalized because the bounding box is stored with a negative
			// height.
			GeometryRectangle rec2 = GetBoundingBox(drawingControl, false).CreatePositiveCopy();
			return RectangleLibrary.Intersects(rec1, rec2);
		}

		public override bool IsStrictlyContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl)
		{
			// Only the location point is tested against the polygon; the symbol's extent is
			// ignored.
			return MathLibrary.IsPointInPolygon(Location, polygon);
		}

		public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{
			return rectangle.Contains(GetBoundingBox(drawingControl).CreatePositiveCopy());
		}

		public override IDrawingObjectHandle[] GetHandles()
		{
			// Objects in no index group expose no handles, and GetHandleIndexInfo relies on that
			// null.
			if (CurrentIndexGroup == IndexGroup.None)
				return null;

			IDrawingObjectHandle[] drawingObjectHandleArray = new DrawingObjectHandle[1];
			drawingObjectHandleArray[0] = new DrawingObjectHandle(this, Location, 0);

			return drawingObjectHandleArray;
		}
		public override bool GetHandleIndexInfo(out int startingIndex, out int length)
		{
			IDrawingObjectHandle[] handles = GetHandles();
			if (handles == null)
			{
				// With no handles, the index is -1 and the length is 0.
				startingIndex = -1;
				length = 0;
				return false;
			}

			startingIndex = 0;
			length = 1;
			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj is PointDrawingObject == false)
				return false;

			PointDrawingObject drawingObject = (PointDrawingObject)obj;
			// Identity comes from the == operator below, which compares ID and ElementTypeID
			// rather than references.
			return (drawingObject == this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override object Clone()
		{
			// Because position, color and scale are stored in the table module under the ID, the
			// clone reads the same values as this object; only the cached box is copied directly.
			PointDrawingObject clonedDrawingObject = new PointDrawingObject(ID, m_layerDefinition);
			clonedDrawingObject.m_boundingBox = m_boundingBox;
			return clonedDrawingObject;
		}

		public override GeometryPoint GetCenterPoint()
		{
			return Location;
		}

		public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
		{
			// if symbol style changed from pixel to world size or 0 to 1, then reconstruct the bounding box
			if (m_layerDefinition.SymbolStyle == SymbolStyle.GIS
				 || m_lastSymbolStyle == SymbolStyle.GIS && m_layerDefinition.SymbolStyle == SymbolStyle.CAD)
			{
				ConstructBoundingBox(drawingControl, Location);
			}
			m_lastSymbolStyle = m_layerDefinition.SymbolStyle;

			return BoundingBox;
		}

		public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
		{
			// if symbol style changed from pixel to world size or 0 to 1, then reconstruct the bounding box
			if (m_layerDefinition.SymbolStyle == SymbolStyle.GIS
				 || m_lastSymbolStyle == SymbolStyle.GIS && m_layerDefinition.SymbolStyle == SymbolStyle.CAD)
			{
				ConstructBoundingBox(drawingControl, Location);
			}
			m_lastSymbolStyle = m_layerDefinition.SymbolStyle;

			GeometryRectangle boundingBox = BoundingBox;
			// Copies field by field into the caller's rectangle instead of replacing it.
			result.X = boundingBox.X;
			result.Y = boundingBox.Y;
			result.Width = boundingBox.Width;
			result.Height = boundingBox.Height;
		}

		public override void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			GeometryPoint location = Location;
			// Round-trips through physical coordinates so that the world position follows the new
			// offset; the Location setter then moves children by the resulting difference.
			location = this.LayerDefinition.Drawing.ConvertWorldToPhysicalCoordinate(location, oldDrawingOffset);
			location = this.LayerDefinition.Drawing.ConvertPhysicalToWorldCoordinate(location, newDrawingOffset);
			Location = location;
		}

		public override DrawingColor GetMainColor()
		{
			return Color;
		}

		public static bool operator ==(PointDrawingObject lhs, PointDrawingObject rhs)
		{
			if ((object)lhs == null || (object)rhs == null)
				return ((object)lhs == null && (object)rhs == null);

			bool isEqual = lhs.ID == rhs.ID;
			isEqual &= lhs.ElementTypeID == rhs.ElementTypeID;

			return isEqual;
		}

		public static bool operator !=(PointDrawingObject lhs, PointDrawingObject rhs)
		{
			return !(lhs == rhs);
		}

		public virtual GeometryPoint Location
		{
			get { return GetTableModule().GetCoordinateAt(ID); }
			set
			{
				double diffX, diffY;
				// A point not yet in the table has no previous coordinate, so children are moved
				// by zero.
				if (GetTableModule().GetIndexFor(ID) >= 0)
				{
					GeometryPoint old = GetTableModule().GetCoordinateAt(ID);
					diffX = value.X - old.X;
					diffY = value.Y - old.Y;
				}
				else
				{
					diffX = 0;
					diffY = 0;
				}

				GetTableModule().SetCoordinateAt(ID, value);
				// Passing a null control makes GetWorldSymbolSize use the layer's SymbolWidth and
				// SymbolHeight.
				ConstructBoundingBox(null, value);

				for (int j = 0; j < DrawingObjects.Count; ++j)
				{
					if (DrawingObjects[j] is IConnectionDecorationDrawingObject)
					{
						IConnectionDecorationDrawingObject temp = (IConnectionDecorationDrawingObject)DrawingObjects[j];
						// A connection decoration moves only the end attached to this point:
						// vertex 0 for its start object, vertex 1 for its stop object.
						if (temp.StartDrawingObject.ID == ID)
							temp.MoveBy(diffX, diffY, 0);
						else if (temp.StopDrawingObject.ID == ID)
							temp.MoveBy(diffX, diffY, 1);
					}
					else
						((IDrawingObject)DrawingObjects[j]).MoveBy(diffX, diffY);
				}

				// Annotations are shifted by the same difference so that labels stay next to the
				// point.
				for (int j = 0; j < Annotation.Count; ++j)
					((IDrawingObject)Annotation[j]).MoveBy(diffX, diffY);
			}
		}

		public virtual DrawingColor Color
		{
			set
			{
				GetTableModule().SetColorAt(ID, value);

				for (int i = 0; i < DrawingObjects.Count; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)DrawingObjects[i];
					if (drawingObject is IConstituentSourceDecorationDrawingObject)
						((IConstituentSourceDecorationDrawingObject)drawingObject).Color = value;
				}

				// Annotation text takes the point's color only when the drawing enables color
				// coding for text.
				if (Drawing.ApplyColorCodingToText)
				{
					for (int i = 0; i < Annotation.Count; ++i)
						((ITextDrawingObject)Annotation[i]).Color = value;
				}
			}
			get { return GetTableModule().GetColorAt(ID); }
		}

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

		public override GeometryPoint Scale
		{
			set
			{
				GetTableModule().SetScaleAt(ID, value);

				for (int i = 0; i < DrawingObjects.Count; ++i)
				{
					IDrawingObject drawingObject = DrawingObjects[i] as IDrawingObject;
					if (drawingObject is IConstituentSourceDecorationDrawingObject)
					{
						// Decorations are repositioned after rescaling so that they stay above
						// this point.
						drawingObject.Scale = value;
						((IConstituentSourceDecorationDrawingObject)drawingObject).PositionAbovePointDrawingObject(this);
					}
				}
			}
			get { return GetTableModule().GetScaleAt(ID); }
		}

		public override IndexGroup CurrentIndexGroup
		{
			set { GetTableModule().SetIndexGroupAt(ID, value); }
			get { return GetTableModule().GetIndexGroupAt(ID); }
		}

		public override DrawingObjectType StorageType
		{
			get
			{
				return DrawingObjectType.PointDrawingObject;
			}
		}

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			base.Read(astream, aiVersion);
			IStorageBinaryReadStream binaryReadStream = astream as IStorageBinaryReadStream;
			// Files written before version 12 hold two doubles and two ints before the box; they
			// are read and discarded to reach the box fields.
			if (aiVersion < 12)
			{
				binaryReadStream.ReadDouble();
				binaryReadStream.ReadDouble();
				binaryReadStream.ReadInt();
				binaryReadStream.ReadInt();
			}

			// Read order matches Write: X, Y, Width, Height.
			m_boundingBox = new GeometryRectangle(binaryReadStream.ReadDouble(), binaryReadStream.ReadDouble(),
				binaryReadStream.ReadDouble(), binaryReadStream.ReadDouble());
		}

		public override void Write(IStorageWriteStream astream)
		{
			base.Write(astream);
			IStorageBinaryWriteStream binaryWriteStream = astream as IStorageBinaryWriteStream;

			binaryWriteStream.Write(m_boundingBox.X);
			binaryWriteStream.Write(m_boundingBox.Y);
			binaryWriteStream.Write(m_boundingBox.Width);
			binaryWriteStream.Write(m_boundingBox.Height);
		}

		internal virtual IPointDrawingObjectTableModule GetTableModule()
		{
			return m_layerDefinition.TableModule as IPointDrawingObjectTableModule;
		}

		internal virtual void RecalculateBoundingBox()
		{
			ConstructBoundingBox(null, this.Location);
		}

		protected GeometryRectangle BoundingBox
		{
			get
			{
				GeometryRectangle rectangle = m_boundingBox;

				// Grows the box about its center. Width 10 with scale X 2 gives newWidth 10, so X
				// moves left by 5 and Width becomes 20; with Height -10 and scale Y 2, newHeight
				// is -10, so Y rises by 5 and Height becomes -20.
				GeometryPoint scaleFactor = GetTotalScaleFactor();
				double newWidth = m_boundingBox.Width * scaleFactor.X - m_boundingBox.Width;
				double newHeight = m_boundingBox.Height * scaleFactor.Y - m_boundingBox.Height;
				rectangle.X -= 0.5 * newWidth;
				rectangle.Y -= 0.5 * newHeight;
				rectangle.Width += newWidth;
				rectangle.Height += newHeight;
				return rectangle;
			}
		}

		protected IDrawing Drawing
		{
			get { return m_layerDefinition.Drawing; }
		}

		protected override GeometryPoint[] GetPolygonSelectionRegion(IDrawingControl drawingControl, bool includeBuffer)
		{
			GeometryRectangle boundingBox = GetBoundingBox(drawingControl, includeBuffer);

			GeometryPoint[] polygon = new GeometryPoint[5];
			// A closed ring: the first and last points are both the bottom-left corner, followed
			// by top-left, top-right and bottom-right.
			polygon[0].X = polygon[4].X = boundingBox.Left;
			polygon[0].Y = polygon[4].Y = boundingBox.Bottom;

			polygon[1].X = boundingBox.Left;
			polygon[1].Y = boundingBox.Top;

			polygon[2].X = boundingBox.Right;
			polygon[2].Y = boundingBox.Top;

			polygon[3].X = boundingBox.Right;
			polygon[3].Y = boundingBox.Bottom;

			return polygon;
		}

		protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
		{
			if (includeBuffer)
				return drawingControl.DeviceToWorldDistance(new GeometryPoint(4.0, 4.0));
			else
				return GeometryPoint.Empty;
		}

		protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
		{
			if (drawingControl != null && m_layerDefinition.SymbolStyle == SymbolStyle.GIS)
			{
				GeometryPoint devicePoint1 = GeometryPoint.Empty;
				// Converting the origin and the pixel size separately and taking their difference
				// turns the pixel size into a world distance; Abs removes the sign that axis
				// flipping can introduce.
				GeometryPoint worldPoint1 = drawingControl.DeviceToWorld(devicePoint1);

				GeometryPoint devicePoint2 = DrawingSymbolInfo.GetPixelSymbolSize(m_layerDefinition.Symbol);
				GeometryPoint worldPoint2 = (worldPoint1 - drawingControl.DeviceToWorld(devicePoint2));
				worldPoint2.X = Math.Abs(worldPoint2.X);
				worldPoint2.Y = Math.Abs(worldPoint2.Y);

				return worldPoint2;
			}
			else
				return new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);
		}

		protected virtual GeometryRectangle GetBoundingBox(IDrawingControl drawingControl, bool includeBuffer)
		{
			// if symbol style changed from pixel to world size or 0 to 1, then reconstruct the bounding box
			if (m_layerDefinition.SymbolStyle == SymbolStyle.GIS
				 || m_lastSymbolStyle == SymbolStyle.GIS && m_layerDefinition.SymbolStyle == SymbolStyle.CAD)
			{
				ConstructBoundingBox(drawingControl, Location);
			}

			GeometryPoint selectionOffset = GetSelectionOffset(drawingControl, includeBuffer);

			GeometryRectangle boundingBox = BoundingBox;
			// Height is negative, so raising Y and lowering Height widens the box upward and
			// downward by the offset, just as X and Width widen it left and right.
			boundingBox.X -= selectionOffset.X;
			boundingBox.Y += selectionOffset.Y;
			boundingBox.Width += selectionOffset.X * 2.0;
			boundingBox.Height -= selectionOffset.Y * 2.0;

			m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
			return boundingBox;
		}

		protected virtual void ConstructBoundingBox(IDrawingControl drawingControl, GeometryPoint location)
		{
			GeometryPoint symbolSize = GetWorldSymbolSize(drawingControl);

			// Centers the symbol on the location, with Y at the top edge. Location (100, 50) and
			// size (8, 6) give X 96, Y 53, Width 8, Height -6.
			m_boundingBox = new GeometryRectangle(
				 location.X - symbolSize.X * 0.5,
				 location.Y + symbolSize.Y * 0.5,
				 symbolSize.X,
				 -symbolSize.Y);

		}

		/// <summary>
		/// Starts as GIS so that an object built by the internal constructor rebuilds its box on
		/// the first query; the public constructor sets it to the layer's current style.
		/// </summary>
		private SymbolStyle m_lastSymbolStyle = SymbolStyle.GIS;
	}
}
