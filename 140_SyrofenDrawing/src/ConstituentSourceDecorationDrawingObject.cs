/*
 * Places a point decoration above a point drawing object, offset from the host's location by a
 * distance taken from both symbols' world sizes and the host's scale. It keeps its own active
 * flag, which drives IsActive and, together with layer visibility, IsVisible. The flag is written
 * as one boolean after the base data and read back at the same position. Equality is delegated to
 * point drawing object equality, so the flag takes no part in it.
 */
using System.Drawing.Imaging;
using Syrofen.Framework;
using Syrofen.GraphicsLibrary;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;


namespace Syrofen.Drawing
{
   public class ConstituentSourceDecorationDrawingObject : PointDecorationDrawingObject, IConstituentSourceDecorationDrawingObject
   {
      /// <summary>
      /// Defaults to true. It is set through IsActive, copied by CopyDataFromDrawingObject and
      /// Clone, and persisted by Read and Write.
      /// </summary>
      private bool m_parentIsActive = true;

      public ConstituentSourceDecorationDrawingObject(int id, LayerDefinition layerDefinition)
         : base(DrawingSymbol.ConstituentSourceDecoration, id, layerDefinition)
      {
      }

      internal ConstituentSourceDecorationDrawingObject(LayerDefinition layerDefinition)
         : base(DrawingSymbol.ConstituentSourceDecoration, layerDefinition)
      {
         m_parentIsActive = true;
      }

      public void PositionAbovePointDrawingObject(IPointDrawingObject pointDrawingObject)
      {
         if (pointDrawingObject == null)
         {
            return;
         }

         // The host's total scale factor is applied to both symbol sizes, so the offset grows with
         // the host's scale.
         GeometryPoint offsetAbove = CalulateOffsetAboveDrawingObject(pointDrawingObject.Symbol, pointDrawingObject.GetTotalScaleFactor());

         GeometryPoint tankLocationOffset = pointDrawingObject.Location;
         tankLocationOffset.X += offsetAbove.X;
         tankLocationOffset.Y += offsetAbove.Y;

         Location = tankLocationOffset;
      }

      /// <summary>
      /// The Y offset is half the scaled host symbol height plus half the scaled decoration height,
      /// so the two symbols meet edge to edge. X is a fixed fraction of the scaled decoration
      /// width. Example: host height 10, decoration height 4 and scale (1, 1) give a Y offset of 5
      /// + 2 = 7.
      /// </summary>
      public static GeometryPoint CalulateOffsetAboveDrawingObject(DrawingSymbol symbol, GeometryPoint scale)
      {
         GeometryPoint offsetAbove = GeometryPoint.Empty;
         var symbolSize = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
         symbolSize.X *= scale.X;
         symbolSize.Y *= scale.Y;
         offsetAbove.Y += symbolSize.Y * 0.5;

         symbolSize = DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.ConstituentSourceDecoration);
         symbolSize.X *= scale.X;
         symbolSize.Y *= scale.Y;
         offsetAbove.Y += symbolSize.Y * 0.5;
         offsetAbove.X += symbolSize.X * 0.20833333333333334;

         return offsetAbove;
      }

      public override bool Equals(object obj)
      {
         if (!(obj is ConstituentSourceDecorationDrawingObject))
         {
            return false;
         }

         return this == (ConstituentSourceDecorationDrawingObject)obj;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override object Clone()
      {
         // Only the active flag is carried over onto the new instance with the same ID and layer.
         var pdo = new ConstituentSourceDecorationDrawingObject(ID, m_layerDefinition);
         pdo.m_parentIsActive = m_parentIsActive;

         return pdo;
      }

      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);
         var sourceDO = drawingObject as ConstituentSourceDecorationDrawingObject;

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
         get { return DrawingSymbol.ConstituentSourceDecoration; }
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
         get { return DrawingObjectType.ConstituentSourceDecorationDrawingObject; }
      }

      public static bool operator ==(ConstituentSourceDecorationDrawingObject lhs, ConstituentSourceDecorationDrawingObject rhs)
      {
         if ((object)lhs == null || (object)rhs == null)
         {
            if ((object)lhs == null && (object)rhs == null)
            {
               return true;
            }

            return false;
         }

         // Casting one side to PointDrawingObject selects the base class == operator.
         return lhs == (PointDrawingObject) rhs;
      }

      public static bool operator !=(ConstituentSourceDecorationDrawingObject lhs, ConstituentSourceDecorationDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);

         var storageStream = astream as IStorageBinaryReadStream;
         // Read after the base data, matching the order Write uses.
         m_parentIsActive = storageStream.ReadBoolean();
      }

      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         var storageStream = astream as IStorageBinaryWriteStream;
         storageStream.Write(m_parentIsActive);
      }
   }
}
