/*
 * Reports the Froude number at a conduit's middle section. Once the reader is open and the ID is a
 * valid link, both the single-step and the over-time reads are computed by FLDResultLibrary for
 * SectionPositions.MiddleSection. A closed reader or invalid link gives NaN or the NaN array, and
 * an unknown field name on a valid link throws IndexOutOfRangeException.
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
	public class FLDMiddleFroudeNumberResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public FLDMiddleFroudeNumberResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "MiddleFroudeNumberResults" )
		{}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleFroudeNumberResults_FroudeNumberMiddle":
						// The library receives the reader, scenario and time step directly, so the
						// calculation reads whatever results it needs itself.
						return FLDResultLibrary.GetFroudeNumber(reader, elementID, scenarioID, timeStep, SectionPositions.MiddleSection);
					default:
						throw new System.IndexOutOfRangeException();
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
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleFroudeNumberResults_FroudeNumberMiddle":
						return FLDResultLibrary.GetFroudeNumberOverTime(reader, elementID, scenarioID, SectionPositions.MiddleSection);
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			return this.NaNDoubleArray(scenarioID);
		}
	}
}
