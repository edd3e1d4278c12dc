/*
 * Plain data holders for a conduit catalog. ConduitCatalogData maps integer class IDs to
 * ConduitCatalogClass objects, and each class maps string size identifiers to a size record. Size
 * records share an identifier, rise and span, and the subclasses add geometry for one shape, such
 * as pipe-arch radii, side slopes or a depth-width curve. Both maps use Dictionary.Add and plain
 * indexers, so a duplicate key throws on add and a missing key throws on lookup. ContainsSize and
 * ContainsClass let callers check first.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
   public class ConduitCatalogClass {
      private Dictionary<string, ConduitCatalogSize> _SizeMap;
      public int ID { get; set; }
      public CatalogConduitShapeEnum ConduitShape { get; set; }
      public double IrregularChannelRise { get; set; }
      public ConduitCatalogSize this[string identifier] { get { return SizeMap[identifier]; } }
      public bool ContainsSize(string identifier) { return SizeMap.ContainsKey(identifier); }
      /// <summary>
      /// The key is the Identifier at the time of adding; changing it afterwards does not re-key
      /// the entry.
      /// </summary>
      public void AddSize(ConduitCatalogSize size) { SizeMap.Add(size.Identifier, size); }
      public GeometryPoint[] IrregularStationElevationCurve { get; set; }

      /// <summary>
      /// Created on first use, so a class with no sizes still answers ContainsSize with false
      /// instead of failing on a null map.
      /// </summary>
      private Dictionary<string, ConduitCatalogSize> SizeMap {
         get {
            if (_SizeMap == null) {
               _SizeMap = new Dictionary<string, ConduitCatalogSize>();
            }
            return _SizeMap;
         }
      }
   }

   public class ConduitCatalogSize {
      public string Identifier { get; set; }
      public double Rise { get; set; }
      public double Span { get; set; }
   }

   public class PipeArchConduitCatalogSize : ConduitCatalogSize {
      public double FullAreaInSqFeet { get; set; }
      public double BottomDistanceInFeet { get; set; }
      public double BottomRadiusInFeet { get; set; }
      public double CornerRadiusInFeet { get; set; }
      public double TopRadiusInFeet { get; set; }
   }

   public class IrregularClosedSectionSize : ConduitCatalogSize {
      // Irregular Closed Section
      public GeometryPoint[] DepthWidthCurve { get; set; }
   }

   public class TrapezoidalCatalogSize : ConduitCatalogSize {
      public double LeftSideSlope { get; set; }
      public double RightSideSlope { get; set; }
   }

   public class RectangularRoundSize : ConduitCatalogSize {
      public double BottomRadius { get; set; }
   }

   public class RectangularTriangularSize : ConduitCatalogSize {
      public double TriangleHeight { get; set; }
   }

   public class PowerChannelSize : ConduitCatalogSize {
      public double Exponent {get;set;}
   }

   public class ConduitCatalogData {
      private Dictionary<int, ConduitCatalogClass> _ClassMap = new Dictionary<int, ConduitCatalogClass>();
      /// <summary>
      /// Keyed by the class ID at the time of adding; a second class with the same ID throws.
      /// </summary>
      public void AddClass(ConduitCatalogClass catClass) { _ClassMap.Add(catClass.ID, catClass); }
      public bool ContainsClass(int id) { return _ClassMap.ContainsKey(id); }
      public ConduitCatalogClass this[int id] { get { return _ClassMap[id]; } }
   }


}
