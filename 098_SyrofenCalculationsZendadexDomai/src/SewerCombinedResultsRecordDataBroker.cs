/*
 * Serves combined results for gravity nodes by delegating to other brokers instead of reading the
 * output file itself. Over time, the two hydraulic grade fields are forwarded to
 * "BoundingHydraulicGradeResults" and head loss to "BasicHeadlossResults", and their arrays are
 * returned unchanged. Link head loss at one step is the inlet grade minus the outlet grade, both
 * obtained through the inherited GetValue.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerCombinedResultsRecordDataBroker : CombinedResultsRecordDataBroker
	{
		#region constructors

		public SewerCombinedResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base(resultDataConnection)
		{
		}

		#endregion constructors

		#region public methods
		
		/// <summary>
		/// Gets an array of values over time for the specified hydrologic scenario.
		/// </summary>
		public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			// Only open readers and valid gravity nodes are served; conduits and other IDs get the
			// NaN array.
			if ( outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
			{
				if ( !(outputReader is SewerGravityEPSOutputReader) )
				{
					return new double[] {(double)GetValue( elementID, scenarioID, fieldTypeName, 0 )};
				}
				IResultRecordDataBroker resultBroker = null;
				// Field names outside the three cases leave the switch and get the NaN array.
				switch(fieldTypeName)
				{
					case "GVFCombinedResults_HydraulicGradeLineIn":
						resultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
						return resultBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn" );
					case "GVFCombinedResults_HydraulicGradeLineOut":
						resultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
						return resultBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut" );
					case "GVFCombinedResults_Headloss":
						resultBroker = ResultDataConnection.ResultRecordDataBroker("BasicHeadlossResults");
						return resultBroker.GetValuesOverTime(elementID, scenarioID, "BasicHeadlossResults_Headloss" );
				}
			}
			return NaNDoubleArray(scenarioID);
		}

		public override Array GetValuesOverHydrologicTime( int elementID, int scenarioID, string fieldTypeName )
		{
			return base.GetValuesOverHydrologicTime(elementID, scenarioID, fieldTypeName);
		}

		#endregion

		#region protected members

		/// <summary>
		/// Example: inlet grade 105.2 and outlet grade 104.7 give a loss of 0.5. The result is
		/// positive when the grade falls from inlet to outlet, and a NaN from either read carries
		/// through.
		/// </summary>
		protected override double GetLinkHeadloss( int elementID, int timeStep, int scenarioID, GravityOutputReaderBase outputReader )
		{
			double rendatiaOut = (double)GetValue( elementID, scenarioID, "GVFCombinedResults_HydraulicGradeLineOut", timeStep );
			double rendatiaIn  = (double)GetValue( elementID, scenarioID, "GVFCombinedResults_HydraulicGradeLineIn", timeStep );
			
			return rendatiaIn - rendatiaOut;
		}

		#endregion
	}
}
