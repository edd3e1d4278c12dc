/*
 * Reports the hydraulic grade at a conduit's middle section. The "Elevation" result for
 * SectionPositions.MiddleSection is passed through from the scenario's output reader without
 * change, for one time step, as a series, or for many links in one call. A closed reader or
 * invalid link gives NaN or the NaN array.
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
	public class FLDMiddleHydraulicGradeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public FLDMiddleHydraulicGradeResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "MiddleHydraulicGradeResults" )
		{}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
						return reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, 
							SectionResultFields.Elevation,
							SectionPositions.MiddleSection);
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
					case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
						// The series is the reader's own array, returned as is, so its length
						// follows the reader.
						return reader.LinkResults.GetDoubleLinkResultOverTime(elementID, 
							SectionResultFields.Elevation,
							SectionPositions.MiddleSection);
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			return this.NaNDoubleArray(scenarioID);
		}

		#region Optimized GetValues
		protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			switch (fieldTypeName)
			{
				// The batch override answers only this field name, with one reader call for all
				// IDs at the given time step. The field GetValue handles, and any other name, goes
				// to the base implementation.
				case "SectionalLinkResults_MiddleSection_RENDATIA":
				{
						
					return reader.LinkResults.GetDoubleLinkResults(
						timeStep, 
						elementIDs, 
						SectionResultFields.Elevation, 
						SectionPositions.MiddleSection);
				}
				default:
					return base.GetValuesForValidElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			} // end switch
		}
		#endregion

	}
}
