/*
 * Builds GutterData objects for gutter link elements from the domain data store, and lists the
 * active gutters whose gutter type field equals 4. GetNewElementImpl builds the element for
 * CurrentID. It reads the scalar fields (length, label, end node IDs, Manning's n) and fills
 * design spread and depth from either the downstream catch basin or the system design alternative.
 * It then reads each row of the section collection into a typed section object. When there is more
 * than one section, it derives longitudinal slopes from neighbouring inverts and stations.
 * InitializeFields registers the data-map fields with their alternatives, element types and units.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public class GutterDataLoader : DomainElementDataLoaderBase<GutterData> 
    {
        public GutterDataLoader(LoaderReadMethod method, DataLoaderFactoryBase factory)
            : base(DomainElementType.GutterLinkElementManager, method, factory, false)
        {}

        /// <summary>
        /// Returns gutters that are active in the active topology and whose GutterLinkGutterType in
        /// the physical alternative equals 4; both filters must match. Each match is fully built
        /// through GetElement, so the same section reading and slope estimation run as in any load.
        /// The filtered collection is disposed when the using block ends, which is why its elements
        /// are copied into a separate list first.
        /// </summary>
        public IList<IGutter> GetGuttersWithVariableSections()
        {
            using (IHmIDDelayedCollection delayedCollection = Data.GetFilteredElements(
                        DomainElementType.GutterLinkElementManager,
                        new FilterContext[]
                        {
                            CreateFilter("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, ComparisonOperator.EqualTo, true),
                            CreateFilter("GutterLinkGutterType", AlternativeType.PhysicalAlternative, ComparisonOperator.EqualTo, 4)
                        }))
            {
                List<IGutter> results = new List<IGutter>();
                for (int i = 0; i < delayedCollection.Count; i++)
                    results.Add(GetElement(delayedCollection[i]));
                return results;
            }
        }

        /// <summary>
        /// Resolves the named field for gutter links in the given alternative with no unit
        /// conversion, and pairs it with the operator and comparison value.
        /// </summary>
        private FilterContext CreateFilter(string fieldName, AlternativeType altType,
                                           ComparisonOperator op, object value)
        {
            FilterContext filter = new FilterContext();
            filter.Field = Data.GetAlternativeField(fieldName, altType, DomainElementType.GutterLinkElementManager,
                                                    Syrofen.Support.Units.UnitConversionManager.UnitIndex.None);
            filter.ComparisonOperator = op;
            filter.Value = value;

            return filter;
        }
        
        /// <summary>
        /// Casts the base Factory, so an InvalidCastException results if the loader was given any
        /// other factory type.
        /// </summary>
        private GutterEngineDataFactory GutterFactory
        {
            get { return (GutterEngineDataFactory)this.Factory; }
        }

        /// <summary>
        /// Order matters here. Roughness is read by the ID set in the initializer, and design
        /// constraints need StopID to find the downstream node. Slopes can only be estimated once
        /// all sections are appended. ToArray forces the lazy section query, so each
        /// ReadGutterSection call runs here.
        /// </summary>
        protected override GutterData GetNewElementImpl()
        {
            GutterData data = new GutterData
            {
                ID = CurrentID,
                Length = GetLength(),
                Label = GetLabel(),
                StartID = GetStartID(),
                StopID = GetStopID(),
            };

            data.Roughness = GetRoughness(data);
            ApplyDesignConstraints(data);
            data.AppendSections(GetVariableSectionData(CurrentID).ToArray());

            // Slope estimation reads Sections[1], so it needs at least two sections. A gutter with
            // a single section keeps the default LongitudinalSlope of 0.
            if (data.Sections.Count > 1)
                EstimateSlopes(data);

            return data;
        }

        /// <summary>
        /// Gives each section after the first the slope from its upstream neighbour: (prior invert
        /// - current invert) / (current station - prior station). For example, prior invert 100.0
        /// at station 0 and current invert 99.5 at station 50 give 0.5 / 50 = 0.01, which is
        /// positive when the invert falls as station increases. The first section has no neighbour
        /// before it, so it copies the second section's slope. Two sections at the same station
        /// divide by zero in double arithmetic and give an infinite or NaN slope instead of an
        /// exception.
        /// </summary>
        private void EstimateSlopes(GutterData gd)
        {
            GutterData.GutterSection current;
            GutterData.GutterSection prior = gd.Sections[0] as GutterData.GutterSection;
            for (int sectionIndex = 1; sectionIndex < gd.Sections.Count; sectionIndex++)
            {
                current = gd.Sections[sectionIndex] as GutterData.GutterSection;
                current.LongitudinalSlope = (prior.Invert - current.Invert) / (current.Station - prior.Station);
                prior = current;
            }
            (gd.Sections[0] as GutterData.GutterSection).LongitudinalSlope = gd.Sections[1].LongitudinalSlope;
        }

        /// <summary>
        /// Local limits apply only when the stop node is a catch basin with both inlet design and
        /// local inlet constraints switched on. The early return then keeps the system-wide values
        /// below from overwriting them. In every other case, including a stop node of another
        /// element type, the system maximum spread and depth in sag from the design alternative are
        /// used.
        /// </summary>
        private void ApplyDesignConstraints(GutterData gd)
        {
            if (Data.GetDomainElementTypeForID(gd.StopID) == DomainElementType.CatchBasinElementManager)
            {
                if ((bool)GetFieldValue(gd.StopID, DomainElementType.CatchBasinElementManager, "Design_DesignInletDesign") &&
                    (bool)GetFieldValue(gd.StopID, DomainElementType.CatchBasinElementManager, "Design_SpecifyLocalInletConstraints"))
                {
                    gd.DesignSpread = (double)GetFieldValue(gd.StopID, DomainElementType.CatchBasinElementManager,
                                                            "Design_LocalMaximumSpreadInSag");
                    gd.DesignDepth = (double)GetFieldValue(gd.StopID, DomainElementType.CatchBasinElementManager,
                                                           "Design_LocalMaximumDepthInSag");
                    return;
                }
            }

            gd.DesignSpread = (double)Data.GetSystemAlternativeValue(AlternativeType.DesignAlternative,
                                                                     "Design_SystemMaximumSpreadInSag");
            gd.DesignDepth = (double)Data.GetSystemAlternativeValue(AlternativeType.DesignAlternative,
                                                                    "Design_SystemMaximumDepthInSag");
        }

        /// <summary>
        /// Manning's n comes from the gutter's own field, looked up by its ID. This loader never
        /// sets the Roughness of the individual sections.
        /// </summary>
        private double GetRoughness(GutterData gd)
        {
            //Gutter ManningsN returned from field
            return (double)GetFieldValue("Physical_GutterManningsN", gd.ID);
        }

        private double GetCBRoughness(int cbID)
        {
            return double.NaN;
        }

        private int GetStartID()
        {
            return this.Val<int>("HMITopologyStartNodeID");
        }

        private int GetStopID()
        {
            return this.Val<int>("HMITopologyStopNodeID");
        }

        private string GetLabel()
        {
            return Data.GetLabelForDomainElement(CurrentID);
        }

        /// <summary>
        /// The user-defined length is used when its flag is set; otherwise the geometry's scaled
        /// length is used.
        /// </summary>
        private double GetLength()
        {
            if (this.Val<bool>("Physical_IsUserDefinedLength"))
            {
                return this.Val<double>("Physical_UserDefinedLength");
            }
            else
            {
                return this.Val<double>("HMIGeometryScaledLength");
            }
        }

        /// <summary>
        /// The returned sequence is lazy: sections are read only when it is enumerated, which
        /// GetNewElementImpl does at once with ToArray. A count of zero or less records a
        /// GutterHasNoSections validation message against the gutter and yields no sections. The
        /// gutter is then built with an empty Sections list rather than failing.
        /// </summary>
        private IEnumerable<IGutterSectionData> GetVariableSectionData(int gutterid)
        {
            int sectionCount = (int)GetFieldValue("GutterSectionCollectionCount", gutterid);
            if (sectionCount > 0)
            {
                ICollectionFieldListManager sections = (ICollectionFieldListManager)GetFieldValue("GutterSectionCollection", gutterid);
                return Enumerable.Range(0, sectionCount).Select((index) => ReadGutterSection(sections, gutterid, index));
            }
            else
            {
                Factory.ValidationManager.ApplyMessage(Syrofen.Support.User.MessageKeys.GutterHasNoSections, gutterid, (int)DomainElementType.GutterLinkElementManager, "GutterSectionCollectionCount");
                return new List<IGutterSectionData>(0); //no collections;
            }
        }

        /// <summary>
        /// Creates the section subtype that matches the row's GutterShape and fills its
        /// shape-specific fields. Conventional and V-shaped rows read the same road slope, gutter
        /// slope and width columns, and V-shaped also reads the curb slope. An unknown shape throws
        /// ArgumentOutOfRangeException, which stops the load of the whole gutter. LongitudinalSlope
        /// is left for EstimateSlopes.
        /// </summary>
        private IGutterSectionData ReadGutterSection(ICollectionFieldListManager sections, int gutterId, int index)
        {
            GutterData.GutterSection section = null;
            GutterShapeTypeEnum shapeType = sections.GetValueAt<GutterShapeTypeEnum>("GutterShape", index);
            switch (shapeType)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    section = new GutterData.ConventionalGutter
                              	{
                              		RoadCrossSlope = sections.GetValueAt<double>("GutterSectionCollection_RoadCrossSlope", index),
                              		GutterCrossSlope = sections.GetValueAt<double>("GutterSectionCollection_GutterCrossSlope", index),
                              		GutterWidth = sections.GetValueAt<double>("GutterSectionCollection_GutterWidth", index),
                              	};
                    break;
                case GutterShapeTypeEnum.ParabolicGutter:
                    section = new GutterData.ParabolicGutter
                              	{
                              		Height = sections.GetValueAt<double>("GutterSectionCollection_ParabolicHeight", index),
                              		Width = sections.GetValueAt<double>("GutterSectionCollection_ParabolicWidth", index)
                              	};
                    break;
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    section = new GutterData.TrapezoidalGutter
                              	{
                              		BottomWidth = sections.GetValueAt<double>("GutterSectionCollection_BottomWidth", index),
                              		RightSideSlope = sections.GetValueAt<double>("GutterSectionCollection_RightSideSlope", index),
                              		LeftSideSlope = sections.GetValueAt<double>("GutterSectionCollection_LeftSideSlope", index)
                              	};
                    break;
                case GutterShapeTypeEnum.VShapedGutter:
                    section = new GutterData.VShapedGutter
                              	{
                              		RoadCrossSlope = sections.GetValueAt<double>("GutterSectionCollection_RoadCrossSlope", index),
                              		GutterCrossSlope = sections.GetValueAt<double>("GutterSectionCollection_GutterCrossSlope", index),
                              		GutterWidth = sections.GetValueAt<double>("GutterSectionCollection_GutterWidth", index),
                                    CurbCrossSlope = sections.GetValueAt<double>("GutterSectionCollection_CurbCrossSlope", index),
                              	};
                    break;
                case GutterShapeTypeEnum.IrregularGutter:
                    // Irregular sections keep their points in a separate collection. The row's
                    // cross-section index selects it through the gutter section collection field,
                    // and its offset and elevation rows become the section's Points.
                    int crossSectionIndex = sections.GetValueAt<int>("GutterSectionCollection_CrossSectionIndex", index);
                    IGutterSectionCollectionField gscField = (IGutterSectionCollectionField)Data.DomainElementField(
                        "GutterSectionCollection",
                        "HmiDataSetGeometry",
                        "GutterLink");

                    IGutterCrossSectionDataCollectionField gcscField =
                        gscField.GetGutterCrossSectionDataFor(gutterId, crossSectionIndex);

                    IGutterCrossSectionDataCollectionFieldListManager gcscManager =
                        gcscField.GetValue(gutterId) as IGutterCrossSectionDataCollectionFieldListManager;

                    section = new GutterData.IrregularGutter
                    {
                        Points = ReadChannelPoints(gcscManager).ToList<GeometryPoint>(),
                    };
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Shared fields are set after the switch, so every shape reads them from the same
            // columns. Point takes the row's X and Y.
            section.Station = sections.GetValueAt<double>("GutterSectionCollection_Station", index);
            section.Invert = sections.GetValueAt<double>("GutterSectionCollection_Invert", index);
            section.SectionAngle = sections.GetValueAt<double>("GutterSectionCollection_Angle", index);
            section.Point = new GeometryPoint
            {
                X = sections.GetValueAt<double>("GutterSectionCollection_X", index),
                Y = sections.GetValueAt<double>("GutterSectionCollection_Y", index)
            };

            return section;
        }

        /// <summary>
        /// Maps each row's offset to X and elevation to Y, in row order; IrregularGutter treats X
        /// as station and Y as elevation when finding spread. The query is lazy, so callers
        /// materialise it, as ReadGutterSection does with ToList.
        /// </summary>
        private IEnumerable<GeometryPoint> ReadChannelPoints(
            ICollectionFieldListManager channelCollection)
        {
            return Enumerable.Range(0, channelCollection.Count).Select(
                (index) => new GeometryPoint
                           {
                               X = channelCollection.GetValueAt<double>("GutterCrossSectionData_Offset", index),
                               Y = channelCollection.GetValueAt<double>("GutterCrossSectionData_Elevation", index)
                           });
        }

        /// <summary>
        /// Registers each field under its alternative and element type, either gutter link or catch
        /// basin. Only Physical_UserDefinedLength carries a unit (meters); every other field is
        /// registered with no unit conversion.
        /// </summary>
        protected override void InitializeFields()
        {
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters,
                              "Physical_UserDefinedLength");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Physical_IsUserDefinedLength");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "GutterLinkGutterType");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Physical_GutterManningsN");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "CatalogGutterType_CatalogGutterID");

            AddFieldToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "HMITopologyStartNodeID");

            AddFieldToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "HMITopologyStopNodeID");

            AddFieldToDataMap(AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Design_DesignInletDesign");

            AddFieldToDataMap(AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Design_SpecifyLocalInletConstraints");

            AddFieldToDataMap(AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Design_LocalMaximumSpreadInSag");

            AddFieldToDataMap(AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Design_LocalMaximumDepthInSag");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "InletLocation");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "OnGradeType_LongitudinalSlope");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Physical_SetRimToGroundElevation");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Physical_RimElevation");

            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "Physical_GroundElevation");

            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "HMIGeometryScaledLength");

            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "GutterSectionCollectionCount");

            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.GutterLinkElementManager,
                              Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
                              "GutterSectionCollection");
        }
    }
}
