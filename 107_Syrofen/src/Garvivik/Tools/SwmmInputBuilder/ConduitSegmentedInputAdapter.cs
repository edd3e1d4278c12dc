/*
 * Builds the SWMM conduit and cross-section rows for a single conduit by routing them through a
 * GravityLinkSegmenter instead of building them directly. The ConduitSwmmInputAdapter2 base class
 * drives the steps. Each override here reads the element's values by its id from the domain data
 * chunks and hands them to the segmenter, calling the base first wherever geometry or roughness is
 * computed there. Unlike ChannelSegmentedSwmmInputAdapter, this adapter also forwards head loss
 * data and posts a user notification for dummy links.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Hydraulics;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5.Helper;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ConduitSegmentedInputAdapter : ConduitSwmmInputAdapter2
    {
        GravityLinkSegmenter _Segmenter;

        public ConduitSegmentedInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, 
            IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder, GravityLinkSegmenter segmenter)
            : base(domainDataSet, file, hhRunner, builder)
        {
            _Segmenter = segmenter;
        }

        protected override void InitializeConduitRows()
        {
            // Makes the segmenter's template rows the adapter's current conduit and cross-section
            // rows, so later steps that use those rows act on the templates.
            _Segmenter.InitializeRows(IDomainElement.Id, GetSwmmElementLabel());
            this.CurrentConduitRow = _Segmenter.TemplateConduitRow;
            this.CurrentCxRow = _Segmenter.TemplateCxRow;
        }

        protected override void HandleDummyLink()
        {
            base.HandleDummyLink();
            // After the base handling, a message from the validator library is posted for this
            // element id and element type, without running its validation.
            SwmmValidatorLibrary.Instance[(MessageKeys)800012].ApplyUserNotificationWithoutValidating(new ValidatorArgs("",
            IDomainElement.Id, this.ElementType));
        }

        protected override void MapConnectivity()
        {
            // Index 1 becomes the from node and index 0 the to node, the same order the channel
            // adapter uses.
            string fromNodeID = NodeList[1].ToString();
            string toNodeID = NodeList[0].ToString();

            _Segmenter.MapConnectivity(fromNodeID, toNodeID);
        }

        protected override void MapMaxFlow(SwmmInputRow row)
        {
            // The row argument is not written to; the maximum flow is forwarded to the segmenter.
            double maxFlow = (double)PhysicalLinkData.GetValue("Physical_MaximumFlow", IDomainElement.Id);
            _Segmenter.MapMaxFlow(maxFlow);
        }

        protected override void MapInitialFlow(SwmmInputRow row)
        {
            double initialFlow = (double)LinkFlowData.GetValue("InitialSettings_InitialFlow", IDomainElement.Id);
            //not submitted yet.
        }

        protected override void MapLossData()
        {
            // The three head loss coefficients and the seep rate are read through
            // GetValueAndValidate, while the flap gate flag below uses plain GetValue, so only the
            // numeric values are validated on read.
            double entLoss = (double)ConduitDataChunk.GetValueAndValidate("Headloss_EntranceLossCoefficient", IDomainElement.Id, 3);
            double exitLoss = (double)ConduitDataChunk.GetValueAndValidate("Headloss_ExitLossCoefficient", IDomainElement.Id, 3);
            double avgLoss = (double)ConduitDataChunk.GetValueAndValidate("Headloss_AverageLossCoefficient", IDomainElement.Id, 3);
            double seep = (double)ConduitDataChunk.GetValueAndValidate("InfiltrationAndInflow_ConduitSeepRate", IDomainElement.Id, 3);
            bool hasFlapGate = (bool)ConduitDataChunk.GetValue("Physical_HasFlapGate", IDomainElement.Id);                          

            _Segmenter.MapLossData(entLoss, exitLoss, avgLoss, seep, hasFlapGate);
        }

        protected override void MapCurrentConduitData()
        {
            _Segmenter.MapCurrentConduitData(CurrentConduitData);
        }

        protected override void MapSectionData(double leftMannings, double rightMannings,
            double chanMannings, bool isHorizontalSegment)
        {
            // Only section data is mapped to the segmenter here; roughness is mapped in
            // MapRoughnessData, which is the reverse of the channel adapter.
            base.MapSectionData(leftMannings, rightMannings, chanMannings, isHorizontalSegment);            
            _Segmenter.MapSectionData();
        }

        protected override void MapRoughnessData(out double manningsN, out double leftMannings, out double chanMannings,
            out double rightMannings, out bool isHorizontalSegment)
        {
            // The base fills the out values first, and then the segmenter maps roughness.
            base.MapRoughnessData(out manningsN, out leftMannings,out chanMannings,
                out rightMannings, out isHorizontalSegment);
            _Segmenter.MapRoughnessData();
        }

        protected override void SetWaterQualityData()
        {
            double temp = (double)WaterQualityData.GetValue("WaterQuality_H2STemperature", IDomainElement.Id);
            double hl = (double)WaterQualityData.GetValue("WaterQuality_H2SLossFactor", IDomainElement.Id);
            double fluxCo = (double)WaterQualityData.GetValue("WaterQuality_H2SFluxCoefficient", IDomainElement.Id);
            // Text area and storage are not read from the data set; both are passed to the
            // segmenter as zero.
            double textArea = 0.0d;
            double storage = 0.0d;

            _Segmenter.SetWaterQualityData(temp, hl, fluxCo, textArea, storage);
        }
    }
}
