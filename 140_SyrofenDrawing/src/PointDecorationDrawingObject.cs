using System;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A base class for point decoration drawings, providing for automatic parent/child
	/// memory management and location updating.
	/// </summary>
	public abstract class PointDecorationDrawingObject : PointDrawingObject, IPointDecorationDrawingObject
	{
		// Data Members
		protected GeometryPoint m_centerPoint = GeometryPoint.Empty;
		/// <summary>
		/// Set at construction, replaced by CopyDataFromDrawingObject or by reading a version 5 or
		/// later stream.
		/// </summary>
		private DrawingSymbol m_symbol;
		/// <summary>
		/// Null means the box has not been built. The OrientedBoxPoints getter builds it lazily.
		/// </summary>
		private GeometryPoint[] m_orientedBoxPoints;


		// Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PointDecorationDrawingObject"/> class.
		/// </summary>
		/// <param name="symbol">The symbol.</param>
		/// <param name="id">The id.</param>
		/// <param name="layerDefinition">The layer definition.</param>
		public PointDecorationDrawingObject( DrawingSymbol symbol, int id, LayerDefinition layerDefinition )
			: base( id, layerDefinition )
		{
			m_symbol = symbol;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="PointDecorationDrawingObject"/> class.
		/// </summary>
		/// <param name="symbol">The symbol.</param>
		/// <param name="layerDefinition">The layer definition.</param>
		internal PointDecorationDrawingObject( DrawingSymbol symbol, LayerDefinition layerDefinition )
			: base( layerDefinition )
		{
			m_symbol = symbol;
		}


		/// <summary>
		/// Center this point drawing object on a specific polyline.
		/// </summary>
		/// <param name="points">The points.</param>
		public virtual void CenterAndRotateOnPolyline( GeometryPoint[] points )
		{
			GeometryPoint centerPoint;
			double angle;

			// A null or empty polyline leaves angle and location unchanged.
			if( !GetCenterAndRotateOnPolylineData( points, out centerPoint, out angle ) )
			{
				return;
			}

			// Each setter rebuilds the oriented box, so the box is built twice here. The second
			// build sees both the new angle and the new location.
			Angle = angle;
			Location = centerPoint;
		}


		public virtual void SetColor( DrawingColor color )
		{
			Color = color;
		}


		/// <summary>
		/// Gets or sets the current rotation angle of this point decoration.
		/// </summary>
		public double Angle
		{
			get
			{
				// Rotation is stored in the symbol's table module under this object's ID, not in a
				// field of this object.
				return GetTableModule().GetRotationAt( ID );
			}
			set
			{
				GetTableModule().SetRotationAt( ID, value );
				// The box corners depend on the angle, so they are rebuilt on every change.
				ConstructOrientedBox();
			}
		}


		/// <summary>
		/// Gets or sets the current scale of this point decoration.
		/// </summary>
		public override GeometryPoint Scale
		{
			get
			{
				return GetTableModule().GetScaleAt( ID );
			}
			set
			{
				GetTableModule().SetScaleAt( ID, value );
				// Scale feeds GetTotalScaleFactor, so the box is rebuilt to match.
				ConstructOrientedBox();
			}
		}


		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals( object obj )
		{
			if( ! ( obj is PointDecorationDrawingObject ) )
			{
				return false;
			}

			return this == (PointDecorationDrawingObject)obj;
		}


		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		/// <summary>
		/// Copies the data from drawing object.
		/// </summary>
		/// <param name="drawingObject">The drawing object.</param>
		public override void CopyDataFromDrawingObject( IDrawingObject drawingObject )
		{
			base.CopyDataFromDrawingObject( drawingObject );

			PointDecorationDrawingObject source = drawingObject as PointDecorationDrawingObject;
			if( source != null )
			{
				// Copies array references: source and target then share the same box point array.
				m_orientedBoxPoints = source.m_orientedBoxPoints;
				m_centerPoint = source.m_centerPoint;
				m_symbol = source.m_symbol;
			}
		}


		/// <summary>
		/// Determines whether the drawing object contains the specified point.
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		/// <param name="drawingControl">The drawing control.</param>
		/// <returns>
		/// 	<c>true</c> if [contains point] [the specified x]; otherwise, <c>false</c>.
		/// </returns>
		public override bool ContainsPoint( double x, double y, IDrawingControl drawingControl )
		{
			// NOTE: point decorations are not selectable
			return false;
		}


		/// <summary>
		/// Determines whether [intersects with] the specified rectangle.
		/// </summary>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="drawingControl">The drawing control.</param>
		/// <returns>
		/// 	<c>true</c> if [intersects with] the specified rectangle; otherwise, <c>false</c>.
		/// </returns>
		public override bool IntersectsWith( GeometryRectangle rectangle, IDrawingControl drawingControl )
		{
			// NOTE: point decorations are not selectable
			return false;
		}


		/// <summary>
		/// Determines whether [is contained by] the specified rectangle.
		/// </summary>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="drawingControl">The drawing control.</param>
		/// <returns>
		/// 	<c>true</c> if [is contained by] the specified rectangle; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsContainedBy( GeometryRectangle rectangle, IDrawingControl drawingControl )
		{
			// NOTE: point decorations are not selectable
			return false;
		}


		/// <summary>
		/// Gets the handles.
		/// </summary>
		public override IDrawingObjectHandle[] GetHandles()
		{
			// NOTE: point decorations are not selectable
			return null;
		}


		/// <summary>
		/// Gets the center point.
		/// </summary>
		public override GeometryPoint GetCenterPoint()
		{
			// This is the value stored by the last ConstructOrientedBox. Before any build it is
			// GeometryPoint.Empty.
			return CenterPoint;
		}


		/// <summary>
		/// Gets the X and Y coordinate of the bounding rectangle for this object.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <returns>
		/// 	<see cref="GeometryRectangle"/> containing the bounding points
		/// </returns>
		public override GeometryRectangle GetBoundingBox( IDrawingControl drawingControl )
		{
			if( OrientedBoxPoints == null )
			{
				return GeometryRectangle.Empty;
			}

			// Only the four corners are used, since index 4 repeats index 0.
			double minX = MathLibrary.Min( new double[] { OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X } );
			double maxX = MathLibrary.Max( new double[] { OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X } );
			double minY = MathLibrary.Min( new double[] { OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y } );
			double maxY = MathLibrary.Max( new double[] { OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y } );

			// Y is the top edge and Height is minY - maxY, so it is zero or negative. For example,
			// corners with Y from 2 to 5 give Y = 5 and Height = -3.
			return new GeometryRectangle( minX, maxY, ( maxX - minX ), ( minY - maxY ) );
		}


		/// <summary>
		/// Gets the X and Y coordinate of the bounding rectangle for this object.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="result">The out result.</param>
		public override void GetBoundingBox( IDrawingControl drawingControl, ref GeometryRectangle result )
		{
			if( OrientedBoxPoints == null )
			{
				// Here the empty case is expressed as all zeros, not GeometryRectangle.Empty.
				result.X = 0;
				result.Y = 0;
				result.Width = 0;
				result.Height = 0;

				return;
			}

			double minX = MathLibrary.Min( new double[] { OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X } );
			double maxX = MathLibrary.Max( new double[] { OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X } );
			double minY = MathLibrary.Min( new double[] { OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y } );
			double maxY = MathLibrary.Max( new double[] { OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y } );

			result.X = minX;
			result.Y = maxY;
			result.Width = ( maxX - minX );
			result.Height = ( minY - maxY );
		}


		/// <summary>
		/// Gets or sets the current location of this drawing object.
		/// </summary>
		public override GeometryPoint Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
				// The box is anchored at Location, so every move rebuilds it.
				ConstructOrientedBox();
			}
		}


		/// <summary>
		/// Gets the symbol.
		/// </summary>
		/// <value>The symbol.</value>
		public override DrawingSymbol Symbol
		{
			get
			{
				return m_symbol;
			}
		}


		/// <summary>
		/// Gets the total scale factor.
		/// </summary>
		public override GeometryPoint GetTotalScaleFactor()
		{
			GeometryPoint actualScale = Scale;
			double symbolScale = Drawing.SymbolSizeMultiplier;
			// Total scale is Scale × SymbolSizeMultiplier × DrawingScaleInFeet × 0.025. For
			// example, scale 1, multiplier 1 and a 40-foot drawing scale give 1.0.
			double drawingScale = Drawing.DrawingScaleInFeet * 0.025; // calibrated so that default size looks good

			GeometryPoint totalScale = new GeometryPoint( actualScale.X * symbolScale * drawingScale, actualScale.Y * symbolScale * drawingScale );

			return totalScale;
		}


		/// <summary>
		/// Gets the storage type id.
		/// </summary>
		public override DrawingObjectType StorageType
		{
			get
			{
				return DrawingObjectType.PointDecorationDrawingObject;
			}
		}


		/// <summary>
		/// Indicates whether two <see cref="PointDecorationDrawingObject"/> instances are equal.
		/// </summary>
		/// <param name="lhs">A <see cref="PointDecorationDrawingObject"/> on the left side of the operator.</param>
		/// <param name="rhs">A <see cref="PointDecorationDrawingObject"/> on the right side of the operator.</param>
		/// <returns>
		/// 	<see langword="true"/> if the two <see cref="PointDecorationDrawingObject"/> instances are equal; otherwise <see langword="false"/>.
		/// </returns>
		public static bool operator ==( PointDecorationDrawingObject lhs, PointDecorationDrawingObject rhs )
		{
			if( (object)lhs == null || (object)rhs == null )
			{
				if( (object)lhs == null && (object)rhs == null )
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return lhs == (PointDrawingObject)rhs;
		}


		/// <summary>
		/// Indicates whether two <see cref="PointDecorationDrawingObject"/> instances are not equal.
		/// </summary>
		/// <param name="lhs">A <see cref="PointDecorationDrawingObject"/> on the left side of the operator.</param>
		/// <param name="rhs">A <see cref="PointDecorationDrawingObject"/> on the right side of the operator.</param>
		/// <returns>
		/// 	<see langword="true"/> if the two <see cref="PointDecorationDrawingObject"/> instances are not equal; otherwise <see langword="false"/>.
		/// </returns>
		public static bool operator !=( PointDecorationDrawingObject lhs, PointDecorationDrawingObject rhs )
		{
			return !( lhs == rhs );
		}


		#region Implementation of IStorableType

		/// <summary>
		/// Restores an instance of an object from an IStorageReadStream.
		/// </summary>
		/// <param name="astream">The stream to read from.</param>
		/// <param name="aiVersion">The version of the stream to read.</param>
		public override void Read( IStorageReadStream astream, int aiVersion )
		{
			base.Read( astream, aiVersion );

			// A stream that is not binary yields null here and fails at the first read in the
			// version 5 or later branch.
			IStorageBinaryReadStream startStream = astream as IStorageBinaryReadStream;

			// Older streams carry no symbol or box, so those fields keep their current values.
			if( aiVersion >= 5 )
			{
				m_symbol = (DrawingSymbol)startStream.ReadInt();

				int boxPointCount = startStream.ReadInt();
				// -1 is the marker Write uses for a null box.
				if( boxPointCount == -1 )
				{
					m_orientedBoxPoints = null;
				}
				else
				{
					m_orientedBoxPoints = new GeometryPoint[boxPointCount];
					for( int i = 0; i < boxPointCount; i++ )
					{
						m_orientedBoxPoints[i] = new GeometryPoint( startStream.ReadDouble(), startStream.ReadDouble() );
					}
				}
			}
		}

		/// <summary>
		/// Writes an instance of the object to an IStorageWriteStream.
		/// </summary>
		/// <param name="astream">The stream to write to.</param>
		public override void Write( IStorageWriteStream astream )
		{
			base.Write( astream );

			IStorageBinaryWriteStream outStream = astream as IStorageBinaryWriteStream;

			// Field order must match Read: symbol as int, then the point count (or -1), then an
			// X,Y pair per point.
			outStream.Write( (int)m_symbol );

			// oriented box points
			if( m_orientedBoxPoints == null )
			{
				outStream.Write( -1 );
			}
			else
			{
				outStream.Write( m_orientedBoxPoints.Length );
				for( int i = 0; i < m_orientedBoxPoints.Length; i++ )
				{
					outStream.Write( m_orientedBoxPoints[i].X );
					outStream.Write( m_orientedBoxPoints[i].Y );
				}
			}
		}

		#endregion


		internal override IPointDrawingObjectTableModule GetTableModule()
		{
			IDrawingObjectData data = m_layerDefinition.GetSubDrawingObjectDataFor( Symbol );
			// Rotation and scale live in the table module of the layer's sub data for this symbol.
			// The direct cast throws if that data is not DrawingObjectData.
			return ( (DrawingObjectData)data ).TableModule as IPointDrawingObjectTableModule;
		}


		internal override IDrawingObjectTableModule GetTableModuleBasic()
		{
			return GetTableModule();
		}


		protected override GeometryPoint GetSelectionOffset( IDrawingControl drawingControl, bool includeBuffer )
		{
			return GeometryPoint.Empty; // NOTE: point decorations are not selectable
		}


		protected virtual void CalculateCenterPoint()
		{
			m_centerPoint = MathLibrary.CalculatePolygonCenterPoint( OrientedBoxPoints );
		}


		protected virtual void ConstructOrientedBox()
		{
			// Five points are stored, with the last repeating the first to close the outline.
			OrientedBoxPoints = new GeometryPoint[5];

			GeometryPoint location = Location;
			double twidth;
			double theight;
			// Width and height are the symbol's unscaled world size. Scaling is applied after
			// rotation.
			CalculateWidthAndHeight( out twidth, out theight );

			// upper left
			OrientedBoxPoints[0] = location;

			// upper right
			OrientedBoxPoints[1] = new GeometryPoint( location.X + twidth, location.Y );

			// lower right
			OrientedBoxPoints[2] = new GeometryPoint( location.X + twidth, location.Y + theight );

			// lower left
			OrientedBoxPoints[3] = new GeometryPoint( location.X, location.Y + theight );

			// upper left as close the shape
			OrientedBoxPoints[4] = location;

			// take center
			CalculateCenterPoint();

			// rotate the oriented box
			OrientedBoxPoints = MathLibrary.RotatePolygon( OrientedBoxPoints, Angle, m_centerPoint );

			// take center
			CalculateCenterPoint();

			// scale the oriented box
			GeometryPoint scale = GetTotalScaleFactor();
			// Scaling about the center means the Location corner does not stay fixed once the
			// scale differs from 1.
			OrientedBoxPoints = MathLibrary.ScalePolygon( OrientedBoxPoints, scale.X, scale.Y, m_centerPoint );

			// take center
			CalculateCenterPoint();
		}


		protected virtual void CalculateWidthAndHeight( out double width, out double height )
		{
			GeometryPoint size = DrawingSymbolInfo.GetWorldSymbolSize( Symbol );
			width = size.X;
			height = size.Y;
		}


		protected virtual bool GetCenterAndRotateOnPolylineData( GeometryPoint[] points, out GeometryPoint location, out double angle )
		{
			// check on data
			if( points == null || points.Length < 2 )
			{
				location = GeometryPoint.Empty;
				angle = 0.0;
				return false;
			}

			// calculate the offset from the symbol center based on subclass symbol
			double offsetFromCenter = GetOffsetFromCenter( points );

			// calculate the center and find the segment on which the center point falls
			int index;
			// index identifies the segment holding the center point. points[index + 1] must exist
			// for the angle calculation.
			GeometryPoint center = MathLibrary.CalculatePolylineCenterPoint( points, offsetFromCenter, out index );

			// get the angle
			angle = MathLibrary.CalculateAngleOfLine( points[index], points[index + 1] );
			location = center;
			location = MathLibrary.RotatePoint( location, angle, center );

			return true;
		}


		protected virtual double GetOffsetFromCenter( GeometryPoint[] points )
		{
			// The base applies no offset along the polyline. Subclasses override this to shift the
			// symbol.
			return 0.0;
		}


		protected GeometryPoint[] OrientedBoxPoints
		{
			get
			{
				if( m_orientedBoxPoints == null )
				{
					// The build assigns a new array before reading this property again, so the
					// lazy build does not recurse.
					ConstructOrientedBox();
				}
				return m_orientedBoxPoints;
			}
			set
			{
				m_orientedBoxPoints = value;
			}
		}


		protected GeometryPoint CenterPoint
		{
			get
			{
				return m_centerPoint;
			}
		}
	}
}
