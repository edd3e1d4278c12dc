/*
 * Supplies start and end velocity results for one element, either at a time step or over all
 * steps, read straight from the dynamic-wave output reader. When the reader is not open, or the
 * element is neither a valid link nor a valid node, it returns NaN or the scenario's NaN series.
 * Links use the velocity at their start or end section. Nodes use the upstream section velocity
 * for "in" and the node's own velocity for "out". An unrecognised field name throws
 * IndexOutOfRangeException instead of returning NaN.
 */
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using System;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDBoundingVelocityResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The reader is fetched per scenario, and IsOpen is checked before any validity test
			// or result read.
			DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

			if (outputReader.IsOpen())
			{
				// Links are checked before nodes, so an ID that is valid as both is served from
				// link results.
				if (outputReader.IsLinkValid(elementID))
				{
					switch (fieldTypeName)
					{
						case BoundingVelocityResults.VelocityInFieldName:
							return outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.StartSection);

						case BoundingVelocityResults.VelocityOutFieldName:
							return outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.EndSection);

						default:
							// An unknown field on a valid link throws, whereas an invalid element
							// only returns NaN.
							throw (new IndexOutOfRangeException());
					}
				}
				else if (outputReader.IsNodeValid(elementID))
				{
					switch (fieldTypeName)
					{
						case BoundingVelocityResults.VelocityInFieldName:
							// For a node, "in" is taken from the node's upstream section result
							// and "out" from its own section result.
							return outputReader.NodeResults.GetDoubleNodeUpstreamSectionResult(timeStep, elementID, SectionResultFields.Velocity);

						case BoundingVelocityResults.VelocityOutFieldName:
							return outputReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Velocity);

						default:
							throw (new IndexOutOfRangeException());
					}
				}
				else
				{
					return Double.NaN;
				}
			}
			else
			{
				return Double.NaN;
			}
			
		}

		/// <summary>
		/// Series counterpart of GetValue; the closed-reader and invalid-element cases return the
		/// scenario's NaN array.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen())
            {
                if (outputReader.IsLinkValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        case BoundingVelocityResults.VelocityInFieldName:
                            return outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.StartSection);

                        case BoundingVelocityResults.VelocityOutFieldName:
                            return outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.EndSection);

                        default:
                            throw (new IndexOutOfRangeException());
                    }
                }
                else if (outputReader.IsNodeValid(elementID))
                {
                    // Only the node branch also accepts the sectional tracking start and stop
                    // velocity names, mapping them to the upstream and node results; on a link,
                    // those names reach the default case and throw.
                    switch (fieldTypeName)
                    {
                        case BoundingVelocityResults.VelocityInFieldName:
                        case StormSewerElementTrackingResults.SectionalLinkResults_StartSection_Velocity:
                            return outputReader.NodeResults.GetDoubleNodeUpstreamSectionResultOverTime(elementID, SectionResultFields.Velocity);

                        case BoundingVelocityResults.VelocityOutFieldName:
                        case StormSewerElementTrackingResults.SectionalLinkResults_StopSection_Velocity:
                            return outputReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Velocity);

                        default:
                            throw (new IndexOutOfRangeException());
                    }
                }
                else
                {
                    return NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }

		}

        /// <summary>
        /// Passes the connection and the bounding velocity entity name on to the base broker.
        /// </summary>
        public FLDBoundingVelocityResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, BoundingVelocityResults.ENTITY_NAME)
        {
        }
	}
}
