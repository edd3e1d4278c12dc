using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for PolylineDecorationDrawingObject.
	/// </summary>
	public abstract class PolylineDecorationDrawingObject : PolylineDrawingObject, IPolylineDecorationDrawingObject
	{
		#region Constructors and factory methods

		/// <summary>
		/// PolylineDecorationDrawingObject constructor
		/// </summary>
		public PolylineDecorationDrawingObject(int id, LayerDefinition layerDefinition)
			: base(id, layerDefinition)
		{
		}

		/// <summary>
		/// PolylineDecorationDrawingObject constructor
		/// </summary>
		internal PolylineDecorationDrawingObject(LayerDefinition layerDefinition)
			: base(layerDefinition)
		{
		}

		#endregion //Constructors and factory methods
		#region Equals and GetHashCode operator overloads

		/// <summary>
		/// Equality checker for DrawingObject
		/// </summary>
		public override bool Equals(Object obj)
		{
			// A null argument, or any object that is not a PolylineDecorationDrawingObject or a
			// subclass of it, is never equal to this instance.
			if( !(obj is PolylineDecorationDrawingObject) )
			{
				return false;
			}

			PolylineDecorationDrawingObject drawingObject = (PolylineDecorationDrawingObject)obj;
			return this == drawingObject;
		}

		/// <summary>
		/// Get the objects hash code
		/// </summary>
		/// <returns>The objects hash code</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion //Equals and GetHashCode operator overloads

		#region Abstract and virtual method implementations

		/// <summary>
		/// Copies all data and properties from the passed in drawingObject.
		/// </summary>
		/// <param name="drawingObject"></param>
		public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
		{
			base.CopyDataFromDrawingObject( drawingObject);
		}

		/// <summary>
		/// Determines if the point specified is contained in the drawingObject.
		/// </summary>
		/// <param name="x">The x value of the point</param>
		/// <param name="y">The y value of the point</param>
		/// <param name="drawingControl"></param>
		/// <returns>true if the point is contained within the drawingObject, false if not</returns>
		public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
		{
			return false; //cannot directly select decorations						
		}

		/// <summary>
		/// Determines if the drawingObject intersects with the rectangle specified.
		/// </summary>
		/// <param name="rectangle">The rectangle</param>
		/// <param name="drawingControl"></param>
		/// <returns></returns>
		public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{
			// Together with ContainsPoint and IsContainedBy, this stops both point picking and
			// rectangle selection from ever returning a decoration.
			return false; //cannot directly select decorations						
		}

		/// <summary>
		/// Determines if the drawingObject lies entirely within the rectangle specified.
		/// </summary>
		/// <param name="rectangle">The rectangle</param>
		/// <param name="drawingControl"></param>
		/// <returns></returns>
		public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
		{			
			return false; //cannot directly select decorations			
		}

		/// <summary>
		/// Gets the handles for this drawing object
		/// </summary>
		/// <returns>An array of the drawing object handles</returns>
		public override IDrawingObjectHandle[] GetHandles()
		{
			// Decorations can not be modified directly, they are modified via editing the PolylineDrawingObject
			return null;
		}

		#endregion //Abstract and virtual method implementations
		#region IPolylineDecorationDrawingObject Members

		/// <summary>
		/// Set the color of this drawing object
		/// </summary>
		/// <param name="color">the color to set</param>
		public virtual void SetColor(DrawingColor color)
		{
			// With null or empty Points, Colors is left as it was. Otherwise every point gets the
			// same colour.
			if( Points != null && Points.Length > 0 )
			{
				// One colour entry per point, so four points give an array of four identical
				// colours.
				DrawingColorCollection colorCollection = new DrawingColorCollection( Points.Length );
				colorCollection.AddRange( color, Points.Length );
				Colors = colorCollection.ToArray();
			}
		}

		#endregion //IPolylineDecorationDrawingObject Members
		#region Operators

        /// <summary>
        /// equals operator
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==( PolylineDecorationDrawingObject lhs, PolylineDecorationDrawingObject rhs )
        {
            // Both operands are cast to object so these null checks compare references instead of
            // calling this operator again and recursing.
            if (lhs == (object)null || rhs == (object)null)
            {
                if (lhs == (object)null && rhs == (object)null)
                    return true;
                else
                    return false;
            }

            // Two decorations are equal when they share ID and ElementTypeID. Points, colours and
            // layer are not compared, so objects with different geometry can still be equal.
            bool isEqual = (lhs.ID == rhs.ID);
            isEqual = isEqual && (lhs.ElementTypeID == rhs.ElementTypeID);

            return isEqual;
        }

        /// <summary>
        /// not equals operator
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=( PolylineDecorationDrawingObject lhs, PolylineDecorationDrawingObject rhs )
        {
            return !(lhs == rhs);
        }

		#endregion //Operators
		#region Storage methods

		/// <summary>
		/// Gets the drawing object type as defined in the DrawingObjectType
		/// enumeration.
		/// </summary>
		public override DrawingObjectType StorageType
		{
			// Subclasses report this same storage type unless they override it.
			get { return  DrawingObjectType.PolylineDecorationDrawingObject; }
		}

		/// <summary>
		/// Called by DrawingSerializer to read in the object using the supplied IStorageReadStream.
		/// </summary>
		/// <param name="astream">The IStorageReadStream to use when reading the object.</param>
		/// <param name="aiVersion">The version of the object to read.</param>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			// No fields are added at this level, so the stream layout is exactly the base layout.
			// Any field added here must be read in the same order Write writes it.
			base.Read (astream, aiVersion);
		}

		/// <summary>
        /// Called by DrawingSerializer to write the object using the supplied IStorageWriteStream.
        /// </summary>
        /// <param name="astream">The IStorageWriteStream to use when writing the object.</param>
        public override void Write(IStorageWriteStream astream)
        {
            // Must stay symmetrical with Read.
            base.Write (astream);
        }
		#endregion //Storage methods
		#region accessors		

        /// <summary>
        /// Returns the table module associated with this object.
        /// </summary>
        internal override IPolylineDrawingObjectTableModule GetTableModule()
        {
            // The sub data found for Symbol must be a DrawingObjectData, or the cast throws
            // InvalidCastException. If its table module is not a polyline module, null is
            // returned.
            IDrawingObjectData drawingObjectData = this.m_layerDefinition.GetSubDrawingObjectDataFor(this.Symbol);            
            return ((DrawingObjectData)drawingObjectData).TableModule as IPolylineDrawingObjectTableModule;
        }        
		#endregion //accessors
	}
}
