/*
 * Reports velocity for either links or nodes. A valid link ID returns the middle-section
 * "Velocity" result for "MiddleVelocityResults_VelocityMiddle". An ID that is not a link but is a
 * valid node returns the node "Velocity" result for "BasicVelocityResults_Velocity". Each branch
 * accepts only its own field name and throws IndexOutOfRangeException for any other. A closed
 * reader, or an ID valid as neither kind, yields NaN or the NaN array.
 */
#region Using Directives

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;

#endregion

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDMiddleVelocityResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public FLDMiddleVelocityResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "MiddleVelocityResults" )
		{}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() )
			{
				// The link check comes first, so an ID that is valid both as a link and as a node
				// is always answered as a link. Asking for the node field name with such an ID
				// throws.
				if( reader.IsLinkValid(elementID) )
				{
					switch( fieldTypeName )
					{
						case "MiddleVelocityResults_VelocityMiddle":
							return reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, 
								SectionResultFields.Velocity,
								SectionPositions.MiddleSection);
						default:
							throw new System.IndexOutOfRangeException();
					}
				}
				else if( reader.IsNodeValid(elementID) )
				{
					switch( fieldTypeName )
					{
						case "BasicVelocityResults_Velocity":
							return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, 
								SectionResultFields.Velocity);
						default:
							throw new System.IndexOutOfRangeException();
					}
				}
				else
				{
					// An open reader with an ID valid as neither a link nor a node gives NaN, the
					// same result as a closed reader.
					return double.NaN;
				}
			}
			else
			{
				return double.NaN;
			}
		}

		public override System.Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() )
			{
				if( reader.IsLinkValid(elementID) )
				{
					switch( fieldTypeName )
					{
						case "MiddleVelocityResults_VelocityMiddle":
							return reader.LinkResults.GetDoubleLinkResultOverTime(elementID, 
								SectionResultFields.Velocity,
								SectionPositions.MiddleSection);
						default:
							throw new System.IndexOutOfRangeException();
					}
				}
				else if( reader.IsNodeValid(elementID) )
				{
					switch( fieldTypeName )
					{
						case "BasicVelocityResults_Velocity":
							// Node series come straight from the reader's node results, returned
							// as is.
							return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, 
								SectionResultFields.Velocity);
						default:
							throw new System.IndexOutOfRangeException();
					}
				}
				else
				{
					return this.NaNDoubleArray(scenarioID);
				}
			}
			return this.NaNDoubleArray(scenarioID);
		}
	}
}
