/*
 * Loads the section data for one gutter link element. GetNewElementImpl picks the source from the
 * link's gutter type: a catalog entry, the gutter of the catch basin at the start or stop node, or
 * values stored on the link and read through the shared SectionBuilder. Catalog and user-defined
 * sections also get a maximum gutter depth. Each non-null result gets a longitudinal slope: start
 * rim elevation minus stop elevation, divided by the link length. InitializeElementFields
 * registers the link, node and length fields these reads use.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Domain.StormSewer.Library.Gutters.GutterData;

namespace Syrofen.Domain.StormSewer.Library.Gutters {
   public class GutterSectionDataLoader : GutterSectionDataLoaderBase {

      public GutterSectionDataLoader(GutterSectionDataLoaderFactory fct) 
             : base(DomainElementType.GutterLinkElementManager, LoaderReadMethod.Single, fct) {}

      protected override IGutterSectionData GetNewElementImpl() {
         GutterSection gutterSectionData = null;
         // The derived cases return null when the bounding node is not a catch basin, and the
         // catalog lookup returns null when no catalog gutter is set. A null result skips the
         // slope step below.
         switch (Val<GutterLinkGutterType>("GutterLinkGutterType")) {
            case GutterLinkGutterType.CatalogGutter:
               gutterSectionData = GetCatalogSectionData();
               ApplyGutterDepth( gutterSectionData );
               break;
            case GutterLinkGutterType.DerivedFromStartInlet:
               gutterSectionData = GetCatchBasinSectionData("HMITopologyStartNodeID"); 
               break;
            case GutterLinkGutterType.DerivedFromStopInlet:
               gutterSectionData = GetCatchBasinSectionData("HMITopologyStopNodeID"); 
               break;
            case GutterLinkGutterType.UserDefined:
               gutterSectionData = SectionBuilder.GetSectionData(CurrentID);
               // Roughness is set here only for user-defined sections; the other cases keep
               // whatever the section they receive already holds.
               gutterSectionData.Roughness = Val<double>("Physical_GutterManningsN");
               ApplyGutterDepth( gutterSectionData );
               break;
            default:
               throw new ArgumentOutOfRangeException();
         }
         if (gutterSectionData != null)
            gutterSectionData.LongitudinalSlope = GetSlope();
         return gutterSectionData;
      }

      private double GetSlope() {
         int startNodeID = Val<int>("HMITopologyStartNodeID");
         // The start node is always read as a catch basin, whatever its actual type. For example,
         // a start rim of 101.5, a stop elevation of 100.0 and a length of 50 give 1.5 / 50 =
         // 0.03. This is double division, so a zero length yields infinity or NaN rather than an
         // exception.
         double deltaZ = RimElevation(startNodeID, DomainElementType.CatchBasinElementManager) - GetStopElevation();
         return deltaZ/Length();
      }

      private double RimElevation(int nodeID, DomainElementType nodeType) {
         // When SetRimToGroundElevation is true, the ground elevation stands in for the rim. The
         // stored values must be a bool and doubles, or the casts throw.
         bool isRimToGround = (bool)GetFieldValue(nodeID, nodeType, "Physical_SetRimToGroundElevation");
         return isRimToGround ? (double)GetFieldValue(nodeID, nodeType, "Physical_GroundElevation") :
                                (double)GetFieldValue(nodeID, nodeType, "Physical_RimElevation");
      }


      private double GetStopElevation() {
         int stopNodeID = Val<int>("HMITopologyStopNodeID");
         DomainElementType stopNodeType = Data.GetDomainElementTypeForID(stopNodeID);
         // Catch basins and outfalls use their rim (or ground) elevation, and junctions use their
         // invert. Any other stop node type throws ArgumentOutOfRangeException.
         switch (stopNodeType) {
            case DomainElementType.CatchBasinElementManager:
            case DomainElementType.OutfallElementManager:
               return RimElevation(stopNodeID, stopNodeType);
            case DomainElementType.IdahoJunctionElementManager:
               return (double)GetFieldValue(stopNodeID, stopNodeType, "Physical_InvertElevation");
            default:
               throw new ArgumentOutOfRangeException();
         }
      }


      private double Length() {
         // A user-defined length takes priority; otherwise the scaled geometry length is used,
         // which is registered with the meters unit index.
         if (Val<bool>("Physical_IsUserDefinedLength"))
            return Val<double>("Physical_UserDefinedLength");
         return Val<double>("HMIGeometryScaledLength");
      }

      private GutterSection GetCatchBasinSectionData(string boundingNodeField) {
         int boundingNodeID = Val<int>(boundingNodeField);
         // Any other node type gives the link no derived section.
         if (Data.GetDomainElementTypeForID( boundingNodeID ) != DomainElementType.CatchBasinElementManager) {
            return null;
         }
         // The as cast yields null if the catch basin loader returns something that is not a
         // GutterSection.
         return GutterSectionFactory.CatchBasinGutterDataLoader.GetElement(boundingNodeID) as GutterSection;
      }


      /// <summary>
      /// Registers each field the methods above read, per element type and alternative. The shape
      /// fields shared by all gutter loaders are added beforehand by the base class.
      /// </summary>
      protected override void InitializeElementFields() {
         AddFieldsToDataMap
            (AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.GutterLinkElementManager, new [] { "HMITopologyStartNodeID", "HMITopologyStopNodeID"});
         AddFieldToDataMap
            (AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.GutterLinkElementManager,
                                       UnitConversionManager.UnitIndex.Meters, "HMIGeometryScaledLength");
         AddFieldsToDataMap
            (AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                                      new[] {
                                               "Physical_SetRimToGroundElevation",
                                               "Physical_GroundElevation",
                                               "Physical_RimElevation",
                                      });
         AddFieldsToDataMap
            (AlternativeType.PhysicalAlternative, DomainElementType.OutfallElementManager,
                                      new[] {
                                               "Physical_SetRimToGroundElevation",
                                               "Physical_GroundElevation",
                                               "Physical_RimElevation",
                                      });
         AddFieldsToDataMap
            (AlternativeType.PhysicalAlternative, DomainElementType.IdahoJunctionElementManager,
                                      new[] {
                                               "Physical_InvertElevation", 
                                      });
         AddFieldsToDataMap
            (AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                                      new[] {
                                               "GutterLinkGutterType",
                                               "Physical_IsUserDefinedLength",
                                               "Physical_UserDefinedLength",
                                               "Physical_GutterManningsN"
                                      });
      }
   }
}
