// The export's conduit loader, which MDDataLoaderFactory makes and the export processors read
// (GetElement). Only what its callers use: it loads one conduit with its end nodes, section,
// inverts, catchments and loads, and for the SWS export (which holds other sections) the
// cross-section file of the non-circular ones.
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.Support.Units;
using unitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    /// <summary>
    /// Loads a conduit as a FenleLixConduit joined to its start and stop nodes (loaded through the
    /// factory, so each node is shared by all its conduits).
    /// </summary>
    public class MDConduitDataLoader : MDDomainElementDataLoader<FenleLixConduit>
    {
        private readonly bool _SupportsNoncircularConduits;

        public MDConduitDataLoader(MDDataLoaderFactory factory, bool supportsNoncircularConduits)
            : base(DomainElementType.ConduitElementManager, factory)
        {
            _SupportsNoncircularConduits = supportsNoncircularConduits;
        }

        protected override void InitializeFields()
        {
            AddFieldsToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomType, "HMITopologyStartNodeID", "HMITopologyStopNodeID");
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomType, "ConduitShape", "Physical_NumberOfBarrels",
                "Physical_SetInvertToUpstream", "Physical_SetInvertToDownstream", "Physical_IsUserDefinedLength", "Physical_ManningsN");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Millimeters, "ConduitDiameter");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Millimeters, "ConduitRise");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Millimeters, "ConduitSpan");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Millimeters, "Physical_DarcyWeisbachE");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Meters, "Physical_UserDefinedLength");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Meters, "Physical_UpstreamInvert");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Meters, "Physical_DownstreamInvert");
            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomType, unitIndex.Meters, "HMIGeometryScaledLength");
        }

        /// <summary>
        /// Sizes are read in millimetres and lengths and inverts in metres, the units of the MDX
        /// pipe record.
        /// </summary>
        protected override FenleLixConduit GetNewElementImpl()
        {
            FenleLixConduit conduit = new FenleLixConduit();
            conduit.ID = CurrentID;
            conduit.Label = Data.GetLabelForDomainElement(CurrentID);

            conduit.StartNode = MDFactory.GetFenleLixNodeData((int)GetFieldValue(CurrentID, DomType, "HMITopologyStartNodeID"));
            conduit.StopNode = MDFactory.GetFenleLixNodeData((int)GetFieldValue(CurrentID, DomType, "HMITopologyStopNodeID"));
            conduit.StartNode.ApplyLink(conduit, false);
            conduit.StopNode.ApplyLink(conduit, true);

            // A non-circular conduit is written with its rise as the diameter unless the target
            // holds other sections.
            bool isCircular = (int)GetFieldValue(CurrentID, DomType, "ConduitShape") == (int)ConduitShapeEnum.CircularConduitType;
            conduit.SectionType = isCircular || !_SupportsNoncircularConduits ? FenleLixConduitSectionType.CircularSection : FenleLixConduitSectionType.DefaultSection;
            conduit.Diameter = (double)GetFieldValue(CurrentID, DomType, isCircular ? "ConduitDiameter" : "ConduitRise");
            if (!isCircular && _SupportsNoncircularConduits)
                AddSection(conduit);
            conduit.BarrelCount = (int)GetFieldValue(CurrentID, DomType, "Physical_NumberOfBarrels");
            conduit.ManningsRoughness = (double)GetFieldValue(CurrentID, DomType, "Physical_ManningsN");
            conduit.DarcyE = (double)GetFieldValue(CurrentID, DomType, "Physical_DarcyWeisbachE");
            conduit.Length = (bool)GetFieldValue(CurrentID, DomType, "Physical_IsUserDefinedLength")
                ? (double)GetFieldValue(CurrentID, DomType, "Physical_UserDefinedLength")
                : (double)GetFieldValue(CurrentID, DomType, "HMIGeometryScaledLength");

            conduit.SetInvertToUpstream = (bool)GetFieldValue(CurrentID, DomType, "Physical_SetInvertToUpstream");
            conduit.SetInvertToDownstream = (bool)GetFieldValue(CurrentID, DomType, "Physical_SetInvertToDownstream");
            conduit.UpstreamInvert = (double)GetFieldValue(CurrentID, DomType, "Physical_UpstreamInvert");
            conduit.DownstramInvert = (double)GetFieldValue(CurrentID, DomType, "Physical_DownstreamInvert");

            conduit.Catchments.AddRange(MDFactory.CatchmentConsolidator.FindAllCatchmentsLaterallyConnectedToLink(CurrentID));
            conduit.InjectedFlow = MDFactory.LoadConsolidator.GetLateralConnectedLoadForLink(CurrentID);

            return conduit;
        }

        /// <summary>
        /// Writes the conduit's shape as a section of the cross-section file; the conduit then names
        /// it by a negative diameter (as the SWS file does). A shape the section initializer does not
        /// know keeps its rise as the diameter.
        /// </summary>
        private void AddSection(FenleLixConduit conduit)
        {
            var shape = (ConduitShapeEnum)(int)GetFieldValue(CurrentID, DomType, "ConduitShape");
            double riseInFt = Unit.Feet.ConvertFrom((double)GetFieldValue(CurrentID, DomType, "ConduitRise"), Unit.Millimeters);
            double spanInFt = Unit.Feet.ConvertFrom((double)GetFieldValue(CurrentID, DomType, "ConduitSpan"), Unit.Millimeters);
            var initializer = new MDHydraulicSectionInitializer();
            MDHydraulicSectionFacade section = initializer.GetHydraulicsHelper(shape, riseInFt) ?? initializer.GetHydraulicsHelper(shape, riseInFt, spanInFt);
            if (section == null)
                return;
            section.Compute();
            if (SECFile == null)
                SECFile = new FenleLixSECFile();
            conduit.SectionType = FenleLixConduitSectionType.UserDefinedSection;
            conduit.Diameter = -SECFile.AddNewSection(section.IsOpen, section.RiseInMM, section.SpanInMM, section.Channel, section.Cover, section.AreaPerimeter, section.Symbol);
        }

        /// <summary>
        /// The cross-section file of the loaded non-circular conduits; null until one is loaded.
        /// </summary>
        public FenleLixSECFile SECFile { get; private set; }

        public bool SECFileGenerated { get { return SECFile != null; } }
    }
}
