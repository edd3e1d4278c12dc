/*
 * Supplies start and stop spread (top width) results for gutter links, either at one time step or
 * as a series over all steps. Both public entry points return NaN when the scenario has no
 * results, and otherwise branch on the link's gutter type. Sectional gutters are handed to a
 * bounding spread broker built over the gutter-details output reader; every other gutter type
 * takes the prismatic path. On the prismatic path, the start width comes from the bounding depth
 * broker's start depth, passed through the section calculator for the gutter's shape. The stop
 * width is the catch basin gutter spread read at the link's stop node.
 */
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.NumericalMethods.Interpolation;
using System;
using System.Linq;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDBoundingTopWidthResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
        /// <summary>
        /// Field accessor for the stop node ID. It stays null until the first GetStopNodeID call
        /// and is then reused for the broker's lifetime.
        /// </summary>
        Syrofen.Support.Support.IField _StopNodeField;

		/// <summary>
		/// Passes the connection and the bounding top width entity name on to the base broker.
		/// </summary>
		public FLDBoundingTopWidthResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, BoundingTopWidthResults.ENTITY_NAME)
        {
        }

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			if (!FLDResultDataConnection.HasResults(scenarioID))
			{
				return Double.NaN;
			}

            int elementTypeID = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            // Only SectionalGutter takes the section path, so any other gutter type value,
            // including ones added later, is handled as a prismatic gutter.
            GutterLinkGutterType gutterType = GetGutterType(scenarioID, elementID);
            switch (gutterType)
            {
                case GutterLinkGutterType.SectionalGutter:
                    return GetSectionalBoundingValues(elementID, scenarioID, timeStep, fieldTypeName);

                default:
                    return GetPrismaticGutterValue(elementID, scenarioID, timeStep, fieldTypeName);
            }
		}

        /// <summary>
        /// Returns NaN when the element is not a valid link in the dynamic-wave output, or when the
        /// field name is neither the start nor the stop top width.
        /// </summary>
        private object GetPrismaticGutterValue(int elementID, int scenarioID, int timeStep, string fieldTypeName)
        {
            DWOutputReader o = FLDResultDataConnection.OutputReader(scenarioID);
            
            if (o.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "BoundingTopWidthResults_StartTopWidth":
                        {
                            //Get depth in
                            IResultRecordDataBroker boundingDepthResultsDataBroker = FLDResultDataConnection.ResultRecordDataBroker(BoundingDepthResults.ENTITY_NAME);
                            // The cast assumes the depth broker returns a boxed double for this
                            // field at a single time step.
                            double depthIn = (double)boundingDepthResultsDataBroker.GetValue(elementID, scenarioID, BoundingDepthResults.DepthInFieldName, timeStep);
                            // The start depth is converted rather than read, so a NaN depth gives
                            // NaN, a depth of 0 or less gives 0, and a positive depth is run
                            // through the section calculator.
                            return GetSpreadInAtTime(elementID, scenarioID, depthIn);
                        }

                    case "BoundingTopWidthResults_StopTopWidth":
                        {
                            // The stop width is not computed from a depth; it depends on the stop
                            // node having catch basin gutter spread results at the same time step.
                            int stopNodeID = GetStopNodeID(elementID);
                            //Just query the value from the node at timestep -- much faster.
                            IResultRecordDataBroker spreadBroker = FLDResultDataConnection.ResultRecordDataBroker(CatchBasinGutterResults.ENTITY_NAME);
                            return spreadBroker.GetValue(stopNodeID, scenarioID, "CatchBasinGutterResults_Spread", timeStep);
                        }

                    default:
                        return Double.NaN;
                }
            }

            return Double.NaN;
        }

        private object GetSectionalBoundingValues(int elementID, int scenarioID, int timeStep, string fieldTypeName)
        {
            GutterDetailsOutputReader outputReader = GetGutterResultOutputReader(scenarioID);

            // A bounding spread broker is built from the gutter-details reader on every call, so
            // nothing is cached between time steps.
            var boundingBroker = BoundingGutterSectionResultsDataBroker.GetBoundingSpreadDataBroker(outputReader);

            // Returns NaN when no valid sectional gutter results exist for this element, so the
            // field name is never looked at in that case.
            if (boundingBroker.HasValidGutterResults(elementID))
            {
                return boundingBroker.GetValue(fieldTypeName, elementID, timeStep);
            }
            else
            {
                return Double.NaN;
            }
        }

		/// <summary>
		/// Series counterpart of GetValue; when the scenario has no results it returns the
		/// scenario's NaN array instead of a single NaN.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
            if (!FLDResultDataConnection.HasResults(scenarioID))
            {
                return NaNDoubleArray(scenarioID);
            }

            int elementTypeID = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            GutterLinkGutterType gutterType = GetGutterType(scenarioID, elementID);
            switch (gutterType)
            {
                case GutterLinkGutterType.SectionalGutter:
                    return GetSectionalValuesOverTime(elementID, scenarioID, fieldTypeName);

                default:
                    return GetPrismaticGutterValuesOverTime(elementID, scenarioID, fieldTypeName);
            }
		}

        private Array GetPrismaticGutterValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "BoundingTopWidthResults_StartTopWidth":
                        {
                            //Get depth in
                            IResultRecordDataBroker boundingDepthResultsDataBroker = FLDResultDataConnection.ResultRecordDataBroker(BoundingDepthResults.ENTITY_NAME);
                            // Each depth is converted on its own, so NaN entries stay NaN and
                            // non-positive entries become 0, and the output has the same length as
                            // the depth series.
                            double[] depthIns = (double[])boundingDepthResultsDataBroker.GetValuesOverTime(elementID, scenarioID, BoundingDepthResults.DepthInFieldName);
                            //Convert depth in to spread in
                            return depthIns.Select(depth => GetSpreadInAtTime(elementID, scenarioID, depth)).ToArray();
                        }

                    case "BoundingTopWidthResults_StopTopWidth":
                        {
                            int stopNodeID = GetStopNodeID(elementID);
                            IResultRecordDataBroker spreadBroker = FLDResultDataConnection.ResultRecordDataBroker(CatchBasinGutterResults.ENTITY_NAME);
                            // The stop node's spread series is returned as is, with no conversion
                            // or length check.
                            return spreadBroker.GetValuesOverTime(stopNodeID, scenarioID, "CatchBasinGutterResults_Spread");
                        }

                    default:
                        return NaNDoubleArray(scenarioID);
                }
            }

            // An element that is not a valid link yields the scenario-length NaN series.
            return NaNDoubleArray(scenarioID);
        }

        private Array GetSectionalValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            GutterDetailsOutputReader outputReader = GetGutterResultOutputReader(scenarioID);

            var boundingBroker = BoundingGutterSectionResultsDataBroker.GetBoundingSpreadDataBroker(outputReader);

            if (boundingBroker.HasValidGutterResults(elementID))
            {
                // The delegate builds the scenario's NaN series only when the bounding broker asks
                // for a fallback.
                return boundingBroker.GetValuesOverTime(fieldTypeName, elementID, () => NaNDoubleArray(scenarioID));
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }
        }

        /// <summary>
        /// Converts one gutter depth into a spread by loading this gutter's section data and
        /// calling the calculator registered for its shape.
        /// </summary>
        private double GetSpreadInAtTime(int elementID, int scenarioID, double gutterInDepth)
        {
            if (Double.IsNaN(gutterInDepth))
            {
                return Double.NaN;
            }

            // A zero or negative depth returns 0 before any section data is loaded, which keeps
            // dry time steps cheap on the series path.
            if (gutterInDepth <= 0)
            {
                return 0;
            }

            // Section data is loaded on every call, so the series path loads it once for each time
            // step that has a positive depth.
            IGutterSectionData gutterSection = FLDResultDataConnection.GutterSectionFactory(scenarioID).GutterSectionDataLoader.GetElement(elementID);

            double spreadIn = FLDResultDataConnection.GutterSectionCalculatorFactory.GetSectionCalculatorForGutterShape(gutterSection.GutterShape).ComputeSpreadFromDepth(gutterSection, gutterInDepth);

            return spreadIn;
        }

        /// <summary>
        /// Caches field.
        /// </summary>
        private int GetStopNodeID(int gutterID)
        { 
            if (_StopNodeField == null)
            {
                // The field is looked up by name only on the first call; later calls reuse the
                // stored accessor.
                _StopNodeField = FLDResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 10);
            }

            // The cast assumes the field holds an integer node ID for this gutter.
            return (int)_StopNodeField.GetValue(gutterID);
        }
	}
}
