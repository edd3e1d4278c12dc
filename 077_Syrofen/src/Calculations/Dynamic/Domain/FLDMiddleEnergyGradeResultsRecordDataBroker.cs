/*
 * Reports the energy grade at a conduit's middle section. The value is the middle-section
 * "Elevation" result plus a velocity head, velocity squared over (2 × 32.174), computed from the
 * same section's velocity result. GetValue and GetValuesOverTime compute it, while the batch
 * override only handles a separately named raw-elevation field.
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
	public class FLDMiddleEnergyGradeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public FLDMiddleEnergyGradeResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "MiddleEnergyGradeResults" )
		{}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleEnergyGradeResults_EnergyGradeLineMiddle":
						double velocityValue = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, 
							SectionResultFields.Velocity,
							SectionPositions.MiddleSection);
						double depthValue = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, 
							SectionResultFields.Elevation,
							SectionPositions.MiddleSection );
						// For example, a velocity of 8.0 gives 64 / 64.348 ≈ 0.995, which is added
						// to the elevation result.
						double velocityHeight = (velocityValue * velocityValue) / (2 * 32.174);
						return depthValue + velocityHeight;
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
					case "MiddleEnergyGradeResults_EnergyGradeLineMiddle":
						double[] velocityValues = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, 
							SectionResultFields.Velocity,
							SectionPositions.MiddleSection);
						double[] depthValues = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, 
							SectionResultFields.Elevation,
							SectionPositions.MiddleSection );
						int numberOfItems = velocityValues.Length;

						// An empty velocity series, or series of unequal length, yields the NaN
						// array rather than a partial result.
						if (numberOfItems <= 0 || depthValues.Length != velocityValues.Length)
						{
							return this.NaNDoubleArray(scenarioID);
						}

						double[] energyGradeValues = new double[numberOfItems];
						for (int item = 0; item < numberOfItems; item++)
						{
							energyGradeValues[item] = depthValues[item] + ((velocityValues[item] * velocityValues[item]) / (2 * 32.174));
						}
						return energyGradeValues;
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
				// This batch case returns the raw middle-section elevation results with no
				// velocity head added. The energy-grade field itself goes to the base
				// implementation.
				case "SectionalLinkResults_MiddleSection_RENDATIA":
					return reader.LinkResults.GetDoubleLinkResults(
						timeStep, 
						elementIDs, 
						SectionResultFields.Elevation, 
						SectionPositions.MiddleSection);
				default:
					return base.GetValuesForValidElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			} // end switch
		}
		#endregion

	}
}
