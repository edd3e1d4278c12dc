/*
 * Supplies velocity results for SWMM elements, for one time step or as a series. Links report
 * their own velocity from the link results. A node has no velocity of its own here, so it takes
 * the velocity of one connected link, and both paths choose that link the same way. The
 * fieldTypeName argument is never examined, so every field asked of this broker returns velocity.
 * A closed reader, an unmapped element or a node with no connected link gives NaN or the base
 * class's NaN series.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class SWMMBasicVelocityResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
	{
		#region Constructors

		public SWMMBasicVelocityResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
			: base(resultDataConnection, "BasicVelocityResults")
		{}
		
		#endregion
		
		#region Public methods

		/// <summary>
		/// Link mapping is tested before node mapping, so an ID mapped both ways returns the link's
		/// own velocity.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);

			if (outputReader.IsOpen())
			{
				if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
				{
					return GetLinkVelocityAtTime(outputReader, elementID, scenarioID, timeStep);
				}

				if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
				{
					return GetNodeVelocityAtTime(outputReader, elementID, scenarioID, timeStep);
				}
			}

			return double.NaN;
		}

        private double GetNodeVelocityAtTime(SWMMResultReader reader, int elementID, int scenarioID, int timeStep)
        {
            // A value of -1 is GetAssociatedLink's marker for a node with no links, and it maps to
            // NaN rather than a velocity.
            var linkID = GetAssociatedLink(elementID);
            if (linkID != -1)
            {
                return GetLinkVelocityAtTime(reader, linkID, scenarioID, timeStep);
            }
            return double.NaN;
        }

        /// <summary>
        /// Outgoing links win over incoming ones, and the first entry of the chosen collection is
        /// taken, so the result depends on the collection's order. For example, no outgoing links
        /// and incoming links [7, 9] give 7.
        /// </summary>
        private int GetAssociatedLink(int cxID)
        {
            var domainSearch = (IDomainDataSetSearch) ResultDataConnection.DomainDataSet;
            Support.Support.HmIDCollection linkIdCollection = domainSearch.GetOutcomingLinkIDsFromNode(cxID);
            if (linkIdCollection.Count > 0)
            {
                return linkIdCollection[0];
            }
            linkIdCollection = domainSearch.GetIncomingLinkIDsToNode(cxID);
            if (linkIdCollection.Count > 0)
            {
                return linkIdCollection[0];
            }
            return -1;
        }

        private double GetLinkVelocityAtTime(SWMMResultReader reader, int elementID, int scenarioID, int timeStep)
        {
            float flow, depthOn, velocity, headloss, volume, capacity;
            float[] quality;

            var index = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            // Every link variable for the step is read and only velocity is kept. Out arguments
            // fill by position, so passing capacity before volume follows GetValues' parameter
            // order.
            reader.DynamicResults.LinkResult.GetValues(index, timeStep, out flow, out depthOn, out  velocity, out  headloss, out capacity, out volume, out quality);

            return velocity;
        }

        /// <summary>
        /// Dispatches the same way as GetValue: link mapping first, then node mapping, with the NaN
        /// series as the fallback.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);

			if (outputReader.IsOpen())
			{
				if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
				{
					return GetLinkVelocitiesOverTime(outputReader, elementID, scenarioID);
				}

				if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
				{
					return GetNodeVelocitiesOverTime(outputReader, elementID, scenarioID);
				}
			}

            return NaNDoubleArray(scenarioID);
        }

        private double[] GetLinkVelocitiesOverTime(SWMMResultReader reader, int elementID, int scenarioID)
        {
            var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            var result = reader.DynamicResults.LinkResult.GetVelocityOverTime(linkIndex);
            return FloatArrayToDoubleArray(result);
        }

        /// <summary>
        /// Uses the same link choice as GetNodeVelocityAtTime, so a node's single-step value and
        /// its series come from the same link.
        /// </summary>
        private double[] GetNodeVelocitiesOverTime(SWMMResultReader reader, int elementID, int scenarioID)
        {
            var linkID = GetAssociatedLink(elementID);
            if (linkID != -1)
            {
                return GetLinkVelocitiesOverTime(reader, linkID, scenarioID);
            }
            return NaNDoubleArray(scenarioID);
        }
        #endregion
	}
}
