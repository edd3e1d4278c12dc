/*
 * Builds the SWMM conduit and cross-section rows for a single channel link through a
 * GravityLinkSegmenter rather than directly. Each override reads a value for the current element
 * id from the domain data chunks and forwards it to the segmenter. The base class still computes
 * section and roughness geometry first. A lazily created map records tap nodes per conduit id, so
 * callers can ask whether a channel is segmented.
 */
using System.Linq;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ChannelSegmentedSwmmInputAdapter : ChannelLinkInputAdapter
    {

        /// <summary>
        /// Set in the constructor, and receives every value that the overrides below forward.
        /// </summary>
        GravityLinkSegmenter _Segmenter;

        //key is the conduit id, value is the tap node attached to the conduit id through conduit from node chan to node tap 
        ListDictionary<int, TapNode> _ConduitToTaps;

        public ChannelSegmentedSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, 
            IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder, GravityLinkSegmenter segmenter)
            : base(domainDataSet, file, hhRunner, builder)
        {
            _Segmenter = segmenter;
        }     

        protected override void MapConnectivity()
        {
            // Index 1 of NodeList is passed as the from node and index 0 as the to node, so the
            // segmenter gets the two ends in reverse index order.
            string fromNodeID = NodeList[1].ToString();
            string toNodeID = NodeList[0].ToString();

            _Segmenter.MapConnectivity(fromNodeID, toNodeID);
        }

        protected override void MapMaxFlow(SwmmInputRow row)
        {
            // The row argument is not written to here; the maximum flow goes to the segmenter
            // instead.
            double maxFlow = (double)PhysicalLinkData.GetValue("Physical_MaximumFlow", IDomainElement.Id);
            _Segmenter.MapMaxFlow(maxFlow);
        }

        protected override void MapInitialFlow(SwmmInputRow row)
        {
            double initialFlow = (double)LinkFlowData.GetValue("InitialSettings_InitialFlow", IDomainElement.Id);
            //not submitted yet.
        }

        protected override void MapCurrentConduitData()
        {
            _Segmenter.MapCurrentConduitData(CurrentConduitData);
        }

        protected override void MapSectionData(double leftMannings, double rightMannings,
            double chanMannings, bool isHorizontalSegment)
        {
            // The base computes section geometry first. Section and roughness are both mapped to
            // the segmenter here, because the MapRoughnessData override below only calls the base.
            base.MapSectionData(leftMannings, rightMannings, chanMannings, isHorizontalSegment);
            _Segmenter.MapSectionData();
            _Segmenter.MapRoughnessData();
        }

        protected override void MapRoughnessData(out double manningsN, out double leftMannings, out double chanMannings,
            out double rightMannings, out bool isHorizontalSegment)
        {
            base.MapRoughnessData(out manningsN, out leftMannings, out chanMannings, out rightMannings, out isHorizontalSegment);            
        }

        protected override void SetWaterQualityData()
        {
            double temp = (double)WaterQualityData.GetValue("WaterQuality_H2STemperature", IDomainElement.Id);
            double hl = (double)WaterQualityData.GetValue("WaterQuality_H2SLossFactor", IDomainElement.Id);
            double fluxCo = (double)WaterQualityData.GetValue("WaterQuality_H2SFluxCoefficient", IDomainElement.Id);
            // Text area and storage are not read from the data set; both are sent as zero.
            double textArea = 0.0d;
            double storage = 0.0d;

            _Segmenter.SetWaterQualityData(temp, hl, fluxCo, textArea, storage);
        }

        protected override void InitializeConduitRows()
        {
            // The segmenter builds template rows from the element id and SWMM label. Assigning
            // them as the current rows makes later steps that use CurrentConduitRow and
            // CurrentCxRow act on the segmenter's templates.
            _Segmenter.InitializeRows(IDomainElement.Id, GetSwmmElementLabel());
            this.CurrentConduitRow = _Segmenter.TemplateConduitRow;
            this.CurrentCxRow = _Segmenter.TemplateCxRow;
        }

        public bool IsChannelSegmented(int channelID)
        {
            // Reads the field rather than the property, so a query made before any tap is added
            // returns false without creating the map.
            return this._ConduitToTaps != null && this._ConduitToTaps.ContainsKey(channelID);
        }

        public void AddTapToConduit(int conduitID, TapNode tapNode)
        {
            ConduitToTaps.Add(conduitID, tapNode);
        }

        ListDictionary<int, TapNode> ConduitToTaps
        {
            get
            {
                // Created on first access, so AddTapToConduit works on an adapter that has no taps
                // yet.
                if (_ConduitToTaps == null)
                {
                    _ConduitToTaps = new ListDictionary<int, TapNode>();
                }
                return _ConduitToTaps;
            }
        }
    }
}
