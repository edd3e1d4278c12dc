using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing
{
   #region CheckValveDrawingObject

   /// <summary>
   /// Implments a Check Valve drawing object.
   /// </summary>
   public class CheckValveDrawingObject : PointDecorationDrawingObject, ICheckValveDrawingObject
   {
      /// <summary>
      /// Holds whether or not the parent pipe is active.
      /// </summary>
      private bool m_parentIsActive = true;

      /// <summary>
      /// Initializes a new instance of the <see cref="CheckValveDrawingObject"/> class.
      /// </summary>
      /// <param name="id">preset id</param>
      /// <param name="layerDefinition">The layer definition.</param>
      public CheckValveDrawingObject(int id, LayerDefinition layerDefinition)
         : base(DrawingSymbol.CheckValve, id, layerDefinition)
      {
      }

      internal CheckValveDrawingObject(LayerDefinition layerDefinition)
         : base(DrawingSymbol.CheckValve, layerDefinition)
      {
         // This constructor takes no ID. The flag starts true on either path.
         m_parentIsActive = true;
      }

      public override bool Equals(object obj)
      {
         if (!(obj is CheckValveDrawingObject))
         {
            return false;
         }

         // Equal only to another check valve, and then by the typed operator below.
         return this == (CheckValveDrawingObject)obj;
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
         CheckValveDrawingObject clone = new CheckValveDrawingObject(ID, m_layerDefinition);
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
         CheckValveDrawingObject dobj = drawingObject as CheckValveDrawingObject;
         if (dobj != null)
         {
            // The flag is copied only from another check valve. Any other source leaves it
            // unchanged.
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
         get { return DrawingSymbol.CheckValve; }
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
         get { return DrawingObjectType.CheckValveDrawingObject; }
      }

      /// <summary>
      /// Implements the operator ==.
      /// </summary>
      /// <param name="lhs">The LHS.</param>
      /// <param name="rhs">The RHS.</param>
      /// <returns>The result of the operator.</returns>
      public static bool operator ==(CheckValveDrawingObject lhs, CheckValveDrawingObject rhs)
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
      public static bool operator !=(CheckValveDrawingObject lhs, CheckValveDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);
         IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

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
         // Half of this symbol's width plus two closed-pipe widths, in world units. For example, a
         // width of 4 and a closed-pipe width of 1 give 2 + 2 = 4.
         return .5 * DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.CheckValve).X + 2 * DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.ClosedPipeDecoration).X;
      }
   }
  
  #endregion
}
