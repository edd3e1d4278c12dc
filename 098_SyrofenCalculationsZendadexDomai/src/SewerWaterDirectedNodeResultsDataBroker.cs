/*
 * Puts the pressure directed-node results behind the gravity result connection, passing a request
 * on only when the scenario's pressure results know the element as a link. Single values go to the
 * base broker, or else return NaN. Batch requests take the ID groups that the connection's
 * OutputReader returns for the element IDs, evaluate each group through GetValue, and merge the
 * groups into one typed dictionary. Time series from a SewerGravityEPSOutputReader take the base's
 * bool series and copy it onto uber time steps using the element's local pressure step index.
 * Other open readers give a one-element array, and a closed reader gives an empty array.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerWaterDirectedNodeResultsDataBroker : WaterDirectedNodeResultsDataBroker
	{

		public SewerWaterDirectedNodeResultsDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection )
		{
		}

		#region IResultRecordDataBroker Members

		public override object GetValue( int elementID,
		                                 int scenarioID,
		                                 string fieldTypeName,
		                                 int timeStep )
		{
			// Directed nodes do not have results associated with them
			PressureResultsReader resultsOutput = ((IPressureResultDataConnection)ResultDataConnection).OutputReader( scenarioID, elementID );
			// The element's ID, formatted with the invariant culture, must appear among the
			// reader's link IDs. Otherwise NaN is returned as a boxed double, whatever the field's
			// own type.
			if( resultsOutput != null && resultsOutput.LinkIDExists( elementID.ToString( CultureInfo.InvariantCulture ) ) )
			{
				return base.GetValue( elementID, scenarioID, fieldTypeName, timeStep );
			}

			return double.NaN;
		}

		public override IDictionary GetValuesForElementIDs( HmIDCollection elementIDs,
		                                                    int scenarioID,
		                                                    string fieldTypeName,
		                                                    int timeStep )
		{
			// If the scenario has no results, every requested ID maps to NaN.
			if( ResultDataConnection.HasResults( scenarioID ) == true )
			{
				IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType()
					.ResultRecordType( ResultRecordTypeName )
					.FieldType( fieldTypeName );

				IDictionary results = TypeLibrary.NewTypedDictionaryFor(
					fieldType.FieldDataType(), elementIDs.Count );

                // The values of the returned dictionary are ID collections, and each one is
                // evaluated separately.
                IDictionary openableIDs = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID,
				                                                                                           elementIDs);

				foreach( HmIDCollection openableIDCollection in openableIDs.Values )
				{
					IDictionary tempResults = this.GetValuesForElementIDsImpl( openableIDCollection, scenarioID,
					                                                           fieldTypeName, timeStep );
					foreach( int id in openableIDCollection )
					{
						// An ID present in more than one collection keeps the value from the first
						// collection seen. The check is needed because IDictionary.Add throws on a
						// key that is already present.
						if( results.Contains( id ) == false )
						{
							results.Add( id, tempResults[id] );
						}
					}
				}

				return results;
			}

			return NaNDoubleHashtable( elementIDs );
		}

		public override Array GetValuesOverTime( int elementID,
		                                         int scenarioID,
		                                         string fieldTypeName )
		{
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)((GravityResultDataConnectionBase)ResultDataConnection).GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			// This empty array is what comes back if the reader is not open.
			bool[] results = new bool[0];

			if (gravityOutputReader.IsOpen())
			{
				// Check to see if this is a GPS 
				if (gravityOutputReader is SewerGravityEPSOutputReader)
				{
					// Get the hydraulic count
					int hydraulicTimeStepCount = 
						((SewerGravityEPSOutputHeaderReader)(gravityOutputReader.Header)).NumberOfHydrologicTimeSteps;

					bool[] pressureResults = null;

					// Get the ubertimesteps
					double[] uberTimeticsInSecond = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
					int uberTimeStepsCount = uberTimeticsInSecond.Length;
					
					results = new bool[uberTimeStepsCount];

					// Get the pressure output reader - to check to see if this node ID exists in the top pressure results
					PressureResultsReader pressureOutputReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
					
					if (pressureOutputReader != null && pressureOutputReader.LinkIDExists(elementID.ToString()))
					{
						pressureResults = (bool[]) base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
					}

					// cannot find the ID - return nothing!
					if (pressureResults == null)
					{
						// An element that is unknown as a link gives all false values, one per
						// uber step, rather than an empty array.
						return new bool[uberTimeStepsCount];
					}
					else
					{
						// We have to translate the valued from hydraulic time step to pressure time step
						for (int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++)
						{
							// The pressure index is local to the element. For example, if uber
							// step 4 maps to pressure step 2, results[4] takes pressureResults[2],
							// and -1 gives false.
							int pressureTimeStep =
								(ResultDataConnection as ZendadexResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(
									scenarioID, elementID, uberTimeStep);

							if (pressureTimeStep == -1)
							{
								results[uberTimeStep] = false;
							}
							else
							{
								results[uberTimeStep] = pressureResults[pressureTimeStep];
							}
						}
					}
				}
				else
				{
					results = new bool[1];

					object result = GetValue(elementID, scenarioID, fieldTypeName, 0);

					// GetValue returns a boxed NaN double when the link is absent, so any result
					// that is not a bool becomes false.
					if (result is bool)
					{
						results[0] = (bool)result;
					}
					else
					{
						results[0] = false;
					}
				}
			}
	
			return results;
		}

		#endregion

		/// <summary>
		/// Builds a dictionary typed for the field and sized to the group, filling it one ID at a
		/// time through GetValue so that each ID gets the link-existence check.
		/// </summary>
		private IDictionary GetValuesForElementIDsImpl( HmIDCollection elementIDs,
		                                                int scenarioID,
		                                                string fieldTypeName,
		                                                int timeStep )
		{
			IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType()
				.ResultRecordType( ResultRecordTypeName )
				.FieldType( fieldTypeName );

			IDictionary results = TypeLibrary.NewTypedDictionaryFor(
				fieldType.FieldDataType(), elementIDs.Count );

			for( int i = 0; i < elementIDs.Count; i++ )
			{
				results[elementIDs[i]] = GetValue( elementIDs[i], scenarioID, fieldTypeName, timeStep );
			}

			return results;
		}

	}
}
