/*
 * Decorates a controlled element by centring a point symbol on a point drawing object and, for
 * directed nodes, taking that node's angle. It keeps its own active flag, which drives IsActive
 * and, with the layer's visibility, IsVisible. The flag is stored as one boolean after the base
 * data. Equality ignores the flag by delegating to point drawing object equality.
 */
using System.Drawing.Imaging;
using Syrofen.Framework;
using Syrofen.GraphicsLibrary;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;


namespace Syrofen.Drawing
{
   public class ControlledElementDecorationDrawingObject : PointDecorationDrawingObject, IControlledElementDecorationDrawingObject
   {
      /// <summary>
      /// Defaults to true. It is copied by CopyDataFromDrawingObject and persisted by Read and
      /// Write.
      /// </summary>
      private bool m_parentIsActive = true;

      public ControlledElementDecorationDrawingObject(int id, LayerDefinition layerDefinition)
         : base(DrawingSymbol.ControlledElementDecoration, id, layerDefinition)
      {
      }

      internal ControlledElementDecorationDrawingObject(LayerDefinition layerDefinition)
         : base(DrawingSymbol.ControlledElementDecoration, layerDefinition)
      {
         m_parentIsActive = true;
      }

      /// <summary>
      /// Location is always copied. The angle changes only for IDirectedNodeDrawingObject hosts, so
      /// any other host leaves the current Angle as it is.
      /// </summary>
      public void CenterAndRotateOnPointDrawingObject(IPointDrawingObject pointDrawingObject)
      {
         if (pointDrawingObject == null)
         {
            return;
         }

         Location = pointDrawingObject.Location;

         if (pointDrawingObject is IDirectedNodeDrawingObject)
         {
            Angle = ((IDirectedNodeDrawingObject)pointDrawingObject).Angle;
         }
      }

      public override bool Equals(object obj)
      {
         
         if (!(obj is ControlledElementDecorationDrawingObject))
         {
            return false;
         }

         return this == (ControlledElementDecorationDrawingObject)obj;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override object Clone()
      {
         // CopyDataFromDrawingObject already copies the base data and the active flag, so the
         // following assignment sets the same flag value again.
         var pdo = new ControlledElementDecorationDrawingObject(ID, m_layerDefinition);
         pdo.CopyDataFromDrawingObject(this);
         pdo.m_parentIsActive = m_parentIsActive;

         return pdo;
      }

      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);
         var sourceDO = drawingObject as ControlledElementDecorationDrawingObject;

         if (sourceDO != null)
         {
            m_parentIsActive = sourceDO.m_parentIsActive;
         }
      }

      public override void CenterAndRotateOnPolyline(GeometryPoint[] points)
      {
         base.CenterAndRotateOnPolyline(points);
      }

      public override DrawingSymbol Symbol
      {
         get { return DrawingSymbol.ControlledElementDecoration; }
      }

      public override bool IsActive
      {
         // The getter returns the local flag, while the setter also forwards the value to the base
         // class.
         get { return m_parentIsActive; }
         set
         {
            m_parentIsActive = value;
            base.IsActive = m_parentIsActive;
         }
      }

      public override bool IsVisible
      {
         get { return m_parentIsActive && m_layerDefinition.IsVisible; }
      }

      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.ControlledElementDecorationDrawingObject; }
      }

      public static bool operator ==(ControlledElementDecorationDrawingObject lhs, ControlledElementDecorationDrawingObject rhs)
      {
         if ((object)lhs == null || (object)rhs == null)
         {
            if ((object)lhs == null && (object)rhs == null)
            {
               return true;
            }

            return false;
         }

         // Casting to PointDrawingObject chooses the base == operator, so the active flag is not
         // compared.
         return lhs == (PointDrawingObject) rhs;
      }

      public static bool operator !=(ControlledElementDecorationDrawingObject lhs, ControlledElementDecorationDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);

         var storageStream = astream as IStorageBinaryReadStream;
         // This must stay after base.Read, mirroring the order in Write.
         m_parentIsActive = storageStream.ReadBoolean();
      }

      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         var storageStream = astream as IStorageBinaryWriteStream;
         storageStream.Write(m_parentIsActive);
      }

      /// <summary>
      /// Returns zero for any point array, in place of the offset the base class would otherwise
      /// supply.
      /// </summary>
      protected override double GetOffsetFromCenter(GeometryPoint[] points)
      {
         return 0.0D;
      }
   }
}
