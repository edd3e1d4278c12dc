/*
 * Puts the pressure storage-node results behind the gravity result connection, passing a request
 * on only when the scenario's pressure results know the element as a node. Single values go to the
 * base broker, or else return NaN. Batch requests evaluate each ID group that the connection's
 * OutputReader returns through GetValue, and merge the groups with the first value kept for each
 * ID. Time series under a SewerGravityEPSOutputReader support only Outflow and NetInflow, both
 * read from the node's demand series and copied onto uber time steps. Other readers give a
 * one-element double array from GetValue at step 0.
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
	public class SewerWaterStorageNodeRecordDataBroker : WaterStorageNodeRecordDataBroker
	{
		public SewerWaterStorageNodeRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection )
		{
		}

		#region IResultRecordDataBroker Members

		public override object GetValue( int elementID,
		                                 int scenarioID,
		                                 string fieldTypeName,
		                                 int timeStep )
		{
			PressureResultsReader resultsOutput = ((IPressureResultDataConnection)ResultDataConnection).OutputReader( scenarioID, elementID );
			// Storage elements are checked against node IDs, not link IDs as for pumps and
			// directed nodes.
			if( resultsOutput != null && resultsOutput.NodeIDExists( elementID.ToString( CultureInfo.InvariantCulture ) ) )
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
			// Without results for the scenario, every requested ID maps to NaN.
			if( ResultDataConnection.HasResults( scenarioID ) == true )
			{
				IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType()
					.ResultRecordType( ResultRecordTypeName )
					.FieldType( fieldTypeName );

				IDictionary results = TypeLibrary.NewTypedDictionaryFor(
					fieldType.FieldDataType(), elementIDs.Count );

				IDictionary openableIDs = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementIDs);

				foreach( HmIDCollection openableIDCollection in openableIDs.Values )
				{
					IDictionary tempResults = this.GetValuesForElementIDsImpl( openableIDCollection, scenarioID,
					                                                           fieldTypeName, timeStep );
					foreach( int id in openableIDCollection )
					{
						// An ID in several groups keeps its first value, and Add never sees a
						// duplicate key.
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
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)((ZendadexResultDataConnection)ResultDataConnection).GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if( gravityOutputReader is SewerGravityEPSOutputReader )
			{
				PressureResultsReader storageResultsOutput =
					((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

				// A missing pressure reader or unknown node skips the series and ends in the NaN
				// array at the end of the method.
				if( storageResultsOutput != null &&
					storageResultsOutput.NodeIDExists( elementID.ToString() ) )
				{
					double[] uberTimeTicsInSecond =
						((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);

					int uberTimeStepsCount = uberTimeTicsInSecond.Length;
					double[] translatedResults = new double[uberTimeStepsCount];

					double[] results = null;

					switch( fieldTypeName )
					{
						// Outflow and NetInflow both read the same demand series from the pressure
						// reader.
						case ("IdahoStorageResults_Outflow"):
							results =
								storageResultsOutput.GetDemandsForAllTimeSteps( elementID.ToString() );
							break;
						case ("IdahoStorageResults_NetInflow"):
							results =
								storageResultsOutput.GetDemandsForAllTimeSteps( elementID.ToString() );
							break;
						default:
							// Any other field returns a NaN array without reading the pressure
							// results.
							return NaNDoubleArray( scenarioID );
					}

					if( results == null )
					{
						return NaNDoubleArray( scenarioID );
					}

					for( int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++ )
					{
						// The element's pressure result file index is found first, and the uber
						// step is then translated into that file's step numbering. For example, if
						// uber step 6 maps to pressure step 3, translatedResults[6] takes
						// results[3], and -1 gives NaN.
						int fileIndex =
							( ResultDataConnection as ZendadexResultDataConnection ).GetPressureResultFileIndexGivenElementID(
								scenarioID, elementID );
						int pressureTimeStep =
						(ResultDataConnection as ZendadexResultDataConnection).GetTranslatedPressureTimeStepIndex(scenarioID, fileIndex, uberTimeStep);

						if( pressureTimeStep == -1 )
						{
							translatedResults[uberTimeStep] = double.NaN;
						}
						else
						{
							translatedResults[uberTimeStep] = results[pressureTimeStep];
						}
					}
					return translatedResults;
				}
			}
			else
			{
				// Readers other than SewerGravityEPSOutputReader give a single value from GetValue
				// at step 0, unboxed as double.
				return new[]
				       	{
				       		(double)GetValue(elementID, scenarioID, fieldTypeName, 0)
				       	};
			}

			return NaNDoubleArray( scenarioID );
		}

		#endregion

		/// <summary>
		/// Resolves the field's data type again to type the dictionary, then fills it per ID
		/// through GetValue so each ID gets the node check.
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
