/*
 * Writes one junction chamber node as a row of the SWMM JUNCTIONS section and then hands off to
 * the base node adapter for the rest of its output. The constructor sets up three things: the
 * wet-weather load adapter used by ApplyLoads, water quality and headloss. ApplyNodeSpecificData
 * registers the invert and top elevation fields, and BuildSwmmInputSections later reads those same
 * field names from NodeDataChunk. BuildSwmmInputSections resets the node cache, fills the row's
 * name, invert, maximum depth and surcharge depth, adds a water-quality row and calls the base
 * method last.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class JunctionChamberSwmmInputAdapter : NodeSwmmInputAdapter2
    {
        ConsolidatedWetWeatherLoadAdapter _WetWeatherAdapter;

        public JunctionChamberSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
            InitializeLoadAdapter();
            InitializeWaterQuality(DomainElementType.BaseNodeElementManager);
            InitializeHeadloss();
        }

        void InitializeLoadAdapter()
        {
            // Without a builder there is no node-to-catchment map, calculator or builder to pass,
            // so the adapter is created with nulls for those three arguments.
            if (Builder != null)
            {
                _WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, DomainElementType.BaseNodeElementManager, Builder.NodeIDCatchmentMap, Calculator, Builder, true, DynamicDomainDataSet);
            }
            else
            {
                _WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, DomainElementType.BaseNodeElementManager, null, null, null, true, DynamicDomainDataSet);
            }
        }

        protected override void ApplyLoads()
        {
            // Loads are looked up by the domain element id but written under the SWMM label, so
            // both identities must refer to this node.
            _WetWeatherAdapter.ApplyLoads(IDomainElement.Id, GetSwmmElementLabel());
        }

        protected override int ElementType
        {
            get { return (int)DomainElementType.BaseNodeElementManager; }
        }

        public override void BuildSwmmInputSections()
        {
            // Resets the node state before CurrentNodeCache is filled below.
            ResetState();

            Builder.Manholes.Add(CurrentID);
            SwmmJunctionInputSection junctionSection =
                (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");

            SwmmInputRow row = junctionSection.NewInputRow();
            row.SetValue("Name", GetSwmmElementLabel());
            SetCoordinatesForNode();

            // The invert is written to the row converted from feet, and the same value is kept as
            // the cached bottom elevation; the top elevation is cached as a raw double with no
            // unit conversion.
            CurrentNodeCache.BottomElevation = MapUnitizedValueToSection(NodeDataChunk, row, "Physical_InvertElevation",
                                                  "Invert", Unit.Feet);
            CurrentNodeCache.TopElevation = (double)NodeDataChunk.GetValue("Physical_TopElevation", CurrentID);

            
            // A negative depth only raises a user notification; the value is still written to the
            // row on the next line.
            if (CurrentNodeCache.MaxDepth < 0)
            {
                SwmmValidatorLibrary.Instance[Syrofen.Support.User.MessageKeys.NegativeMaxDepth]
                                                   .ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
            }
            MapUnitizedValueToSection(CurrentNodeCache.MaxDepth, row,
                                      "MaxDepth", Unit.Feet);
            // Surcharge depth is always a fixed 100 feet, converted to the file's unit system like
            // the other lengths.
            MapUnitizedValueToSection(100d, row, 
                                      "SurchargeDepth", Unit.Feet);

            MapBentleyNodeData(GetNewWaterQualityRow());


            base.BuildSwmmInputSections();
        }

        protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
        {
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();

            dataManager.AddEntry("Physical_InvertElevation", DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_TopElevation", DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            SwmmDataHelper.Instance.ApplyToDataChunk(dataManager, dataChunk);
        }
    }
}
