/*
 * Builds a utility node from supplied coordinates rather than from a recordset. Initialize sets
 * the domain type and name, takes the planar position from x and y, and derives the top elevation
 * and both inverts. They come from z, the chamber depth scaled from yDimension, and a code saying
 * which point of the structure z refers to. SetDomainElementType stores the type in m_type, while
 * DomainElementType returns the fixed UtilityElementTypeId.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
   /// <summary>
   /// Summary description for UtilityNode.
   /// </summary>
   public class InRoadsUtilityNode : InRoadsNode
   {
      public InRoadsUtilityNode() 
      {
         // this is the default value
         this.m_InsideFeature = "Default";
         this.m_OutsideFeature = "Default";
      }

      /// <summary>
      /// Always returns true. The scaled chamber depth is kept only in a local variable; the
      /// ChamberDepth property is not set here.
      /// </summary>
      public virtual bool Initialize( String Name, int domainElementType, GeometryPoint3D points3d, int elevationPoint, double yDimension , bool isMetric)
      {
         SetDomainElementType( domainElementType);

         this.Name = Name;

         // X, Y and Point all come from the same planar coordinates; z is used only in the
         // elevation cases below.
         this.X = points3d.X;
         this.Y = points3d.Y;

         GeometryPoint pt = new GeometryPoint();
         pt.x = this.X;
         pt.y = this.Y;
         this.Point = pt;
         double chamberDepth;
         // yDimension is divided by 1000 when isMetric is true, and by 12 otherwise; for example,
         // 1200 with isMetric gives 1.2.
         if (isMetric)
            chamberDepth = yDimension/1000.0;
         else
            chamberDepth = yDimension/12.0; // yDimension comes in inches so divide by 12 to get feet.


         // With z = 100 and depth 1.2: case 0 gives elevation 100 and inverts 98.8, case 1 gives
         // 100.6 and 99.4, and case 2 gives 101.2 and 100. Any code other than 1 or 2 is treated
         // like 0.
         switch (elevationPoint)
         {
            case 0: // user elevation is at the uppermost point
            default:
               this.Elevation = points3d.Z;
               this.InvertIn = this.Elevation - chamberDepth;
               this.InvertOut = this.InvertIn;
               break;

            case 1: // user elevation is at the center of the node
               double delta = chamberDepth * 0.5;
               this.Elevation = points3d.Z + delta;
               this.InvertIn = points3d.Z - delta;
               this.InvertOut = this.InvertIn;
               break;

            case 2: // user elevation input of the lowest point of the structure and add it to its height to obtain the elevation
               this.InvertIn = points3d.Z;
               this.InvertOut = this.InvertIn;
               this.Elevation = this.InvertIn + chamberDepth;
               break;
         }
         return true;
      }

      public override int DomainElementType ()
      {
         return UtilityElementTypeId;
      }

      /// <summary>
      /// Only m_type changes; DomainElementType keeps returning UtilityElementTypeId.
      /// </summary>
      public override void SetDomainElementType( int val)
      {
         m_type = val;
      }

      public override string GetElementType()
      {
         return "UtilityNode";
      }

      public override double GetElementLength()
      {
         return Length;
      }

      public override bool IsTransition ()
      {
         return false;
      }

      #region Properties
      public double RimElevation
      {
         get
         {
            return m_RimElevation;
         }
         set
         {
            m_RimElevation = value;
         }
      }

      public double ChamberDepth
      {
         get
         {
            return m_ChamberDepth;
         }
         set
         {
            m_ChamberDepth = value;
         }
      }

      public string Material
      {
         get
         {
            return m_Material;
         }
         set
         {
            m_Material = value;
         }
      }

      public string Shape
      {
         get
         {
            return m_Shape;
         }
         set
         {
            m_Shape = value;
         }
      }

      public string InsideFeature
      {
         get
         {
            return m_InsideFeature;
         }
         set
         {
            m_InsideFeature = value;
         }
      }

      public string OutsideFeature
      {
         get
         {
            return m_OutsideFeature;
         }
         set
         {
            m_OutsideFeature = value;
         }
      }

      public double InjSanitaryFlow
      {
         get
         {
            return m_InjSanitaryFlow;
         }
         set
         {
            m_InjSanitaryFlow = value;
         }
      }
      public double SumpInvert
      {
         get
         {
            return m_sumpInvert;
         }

         set
         {
            m_sumpInvert = value;
         }
      }
      #endregion
      #region Fields
      double m_RimElevation;
      double m_ChamberDepth;
      string m_Material;
      string m_Shape;
      string m_InsideFeature;
      string m_OutsideFeature;
      double m_InjSanitaryFlow;
      double m_sumpInvert;
      public static String SHAPE_CIRCLE = "Circular";
      public static String SHAPE_BOX = "Box";
      /// <summary>
      /// Unlike headwalls and manholes, this set has a triangular shape name instead of a cone.
      /// </summary>
      public static String SHAPE_TRIANGLE = "Triangular";
      const int UtilityElementTypeId = 3006;
      #endregion
   }
}
