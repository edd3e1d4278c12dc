using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing
{
   #region ClosedPipeDecorationDrawingObject

   /// <summary>
   /// Implements a closed pipe decoration drawing object.
   /// </summary>
   public class ClosedPipeDecorationDrawingObject : PointDecorationDrawingObject, IClosedPipeDecorationDrawingObject
   {
      /// <summary>
      /// Holds where or not the parent pipe is active.
      /// </summary>
      private bool m_parentIsActive = true;

      /// <summary>
      /// Initializes a new instance of the <see cref="ClosedPipeDecorationDrawingObject"/> class.
      /// </summary>
      /// <param name="id">The ID.</param>
      /// <param name="layerDefinition">The layer definition.</param>
      public ClosedPipeDecorationDrawingObject(int id, LayerDefinition layerDefinition)
         : base(DrawingSymbol.ClosedPipeDecoration, id, layerDefinition)
      {
      }

      internal ClosedPipeDecorationDrawingObject(LayerDefinition layerDefinition)
         : base(DrawingSymbol.ClosedPipeDecoration, layerDefinition)
      {
         // This constructor takes no ID. The flag starts true on either path.
         m_parentIsActive = true;
      }

      public override bool Equals(object obj)
      {
         if (!(obj is ClosedPipeDecorationDrawingObject))
         {
            return false;
         }
         
         // Equal only to another closed-pipe decoration, and then by the typed operator below.
         return this == (ClosedPipeDecorationDrawingObject)obj;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      /// <summary>
      /// Creates a new drawing object that is a copy of the current instance.
      /// </summary>
      /// <returns>A new drawing object that is a copy of this instance  </returns>
      public override object Clone()
      {
         ClosedPipeDecorationDrawingObject clone = new ClosedPipeDecorationDrawingObject(ID, m_layerDefinition);
         // The constructor does not carry the flag over, so it is set after construction.
         clone.m_parentIsActive = m_parentIsActive;
         return clone;
      }

      /// <summary>
      /// Copies the data from drawing object.
      /// </summary>
      /// <param name="drawingObject">The drawing object.</param>
      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);
         ClosedPipeDecorationDrawingObject dobj = drawingObject as ClosedPipeDecorationDrawingObject;
         if (dobj != null)
         {
            // The flag is copied only from another closed-pipe decoration. Any other source leaves
            // it unchanged.
            m_parentIsActive = dobj.m_parentIsActive;
         }
      }

      /// <summary>
      /// Centers and rotates the drawing object on a polyline
      /// </summary>
      /// <param name="points">The points.</param>
      public override void CenterAndRotateOnPolyline(GeometryPoint[] points)
      {
         base.CenterAndRotateOnPolyline(points);
      }

      /// <summary>
      /// Gets the drawing symbol that defines the object.
      /// </summary>
      /// <value>The symbol.</value>
      public override DrawingSymbol Symbol
      {
         get { return DrawingSymbol.ClosedPipeDecoration; }
      }

      /// <summary>
      /// Gets/sets the active state of the object.
      /// </summary>
      public override bool IsActive
      {
         get { return m_parentIsActive; }
         set
         {
            m_parentIsActive = value;
            // The flag is also pushed to the base so both hold the same state. The getter reads
            // only the local copy.
            base.IsActive = m_parentIsActive;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this object is visible or not.
      /// </summary>
      public override bool IsVisible
      {
         // Hidden whenever the parent pipe is inactive, even when the layer is visible.
         get { return m_parentIsActive && m_layerDefinition.IsVisible; }
      }

      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.ClosedPipeDecorationDrawingObject; }
      }

      /// <summary>
      /// Implements the operator ==.
      /// </summary>
      /// <param name="lhs">The LHS.</param>
      /// <param name="rhs">The RHS.</param>
      /// <returns>The result of the operator.</returns>
      public static bool operator ==(ClosedPipeDecorationDrawingObject lhs, ClosedPipeDecorationDrawingObject rhs)
      {
         // The object casts compare references, so the null checks never re-enter this operator.
         if ((object)lhs == null || (object)rhs == null)
         {
            // special case comparison to null or null == null
            if ((object)lhs == null && (object)rhs == null)
            {
               return true;
            }
            return false;
         }
         
         // Casting to PointDrawingObject picks the base operator instead of recursing into this
         // one. The parent-active flag takes no part in equality.
         return (PointDrawingObject)lhs == (PointDrawingObject)rhs;
      }

      /// <summary>
      /// Implements the operator !=.
      /// </summary>
      /// <param name="lhs">The LHS.</param>
      /// <param name="rhs">The RHS.</param>
      /// <returns>The result of the operator.</returns>
      public static bool operator !=(ClosedPipeDecorationDrawingObject lhs, ClosedPipeDecorationDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);
         IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

         // The base state is read first, then this flag, so the read order must match Write
         // exactly.
         m_parentIsActive = stream.ReadBoolean();
      }

      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);
         IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

         // Write order must mirror Read: base data first, then the flag as one boolean.
         stream.Write(m_parentIsActive);
      }

      /// <summary>
      /// Gets the offset from center.
      /// </summary>
      /// <param name="points">The points.</param>
      /// <returns></returns>
      protected override double GetOffsetFromCenter(GeometryPoint[] points)
      {
         // No offset, so the marker sits at the computed centre of the polyline. The check valve's
         // offset is measured from this symbol's width.
         return 0;
      }
   }
   
   #endregion
}
