/*
 * Puts the pressure pump results behind the gravity result connection. Every request passes
 * through only when the scenario's pressure results know the pump as a link, and gives NaN
 * otherwise. Batch requests resolve the field's data type, taken from a small cached table when
 * the field is listed and from the domain's result record type otherwise. They then evaluate each
 * ID group that the connection's OutputReader returns through GetValue. Time series split on
 * reader type and field: PumpExceedsOperatingRange is handled as bool, PumpResultControlStatus as
 * int, and all others as double. Readers other than SewerGravityEPSOutputReader give one-element
 * arrays; SewerGravityEPSOutputReader series are copied onto uber time steps with false, -1 or NaN
 * where no pressure step maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
	public class SewerWaterPumpResultsDataBroker : WaterPumpRecordDataBroker
	{
		public SewerWaterPumpResultsDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection )
		{
		}

		public override object GetValue( int elementID,
		                                 int scenarioID,
		                                 string fieldTypeName,
		                                 int timeStep )
		{
			PressureResultsReader resultsOutput = ((IPressureResultDataConnection)ResultDataConnection).OutputReader( scenarioID, elementID );
			// The pump's ID must be a link in the pressure results chosen for this scenario and
			// element; otherwise a boxed NaN comes back for any field.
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
			// Real is only a starting value; once the scenario has results, the dictionary or the
			// field lookup sets the type.
			FieldDataType fieldDataType = FieldDataType.Real;

			if( ResultDataConnection.HasResults( scenarioID ) == true )
			{
				// Speed hack
				if( FieldDataTypeDictionary.ContainsKey( fieldTypeName ) == true )
				{
					fieldDataType = FieldDataTypeDictionary[fieldTypeName];
				}
				else
				{
					IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType()
						.ResultRecordType( ResultRecordTypeName )
						.FieldType( fieldTypeName );
					fieldDataType = fieldType.FieldDataType();
				}

				IDictionary results = TypeLibrary.NewTypedDictionaryFor(fieldDataType, elementIDs.Count );

				IDictionary openableIDs = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID,
				                                                                                           elementIDs);

				foreach( HmIDCollection openableIDCollection in openableIDs.Values )
				{
					// The resolved data type is passed on so each group's dictionary is typed the
					// same way without repeating the lookup.
					IDictionary tempResults = this.GetValuesForElementIDsImpl( openableIDCollection, scenarioID,
					                                                           fieldTypeName, timeStep, fieldDataType );
					foreach( int id in openableIDCollection )
					{
						// The first group to contain an ID supplies its value, and Add is never
						// called twice for the same key.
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
			// Returned unchanged if the reader is not open.
			double[] results = new double[0];

			if (gravityOutputReader.IsOpen())
			{
				// Check to see if this is not a GPS 
				if (!(gravityOutputReader is SewerGravityEPSOutputReader))
				{
					// This field is a bool and PumpResultControlStatus is an int; each must be
					// unboxed as its own type to keep its own array type, and the plain double
					// cast at the end would throw for the bool.
					if (fieldTypeName == "IdahoPumpResults_PumpExceedsOperatingRange")
					{
						object result = GetValue(elementID, scenarioID, fieldTypeName, 0);
						if (result is bool)
						{
							return new[] { (bool)result };
						}
						// A result that is not a bool, such as the NaN returned for a missing
						// link, becomes false.
						return new[] { false };
					}

					if (fieldTypeName == "PumpResultControlStatus")
					{
						object result = GetValue(elementID, scenarioID, fieldTypeName, 0);
						if (result is int)
						{
							return new[] { (int)result };
						}
						// Likewise, a result that is not an int becomes 0.
						return new[] { 0 };
					}

					// This cast throws if GetValue returns anything other than a boxed double or int, so
					// other new non-double fields need their own branch above.
					object value2 = GetValue(elementID, scenarioID, fieldTypeName, 0);
					// An int widens to double here. For example, a boxed 3 becomes 3.0.
					double result2 = value2 is int ? (int)value2 : (double)value2;
					return new[] { result2 };
				}
				else
				{
					// Get the hydraulic count
					int hydraulicTimeStepCount = 
						((SewerGravityEPSOutputHeaderReader)(gravityOutputReader.Header)).NumberOfHydrologicTimeSteps;

					double[] pressureDoubleResults = null;
					bool[] pressureBoolResults = null;
					int[] pressureIntResults = null;
					
					// Get the ubertimesteps
					double[] uberTimeticsInSecond = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
					int uberTimeStepsCount = uberTimeticsInSecond.Length;
					
					results = new double[uberTimeStepsCount];

					// Get the pressure output reader - to check to see if this is a Link ID valid in the top pressure results
					PressureResultsReader pressureOutputReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

					// Special behavior for bool "Pump Exceeds Operating Range"
					if (fieldTypeName == "IdahoPumpResults_PumpExceedsOperatingRange")
					{
						// cannot find the ID - return nothing!
						bool[] translatedResults = new bool[uberTimeStepsCount];

						// If the pump is not a link in the pressure results, this field returns an
						// empty bool array. The double path below instead returns zeros, one per
						// uber step.
						if (pressureOutputReader != null && pressureOutputReader.LinkIDExists(elementID.ToString()))
						{
							pressureBoolResults = (bool[])base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);

							if (pressureBoolResults == null)
							{
								// A null series from the base gives all false values across the
								// uber steps.
								return new bool[uberTimeStepsCount];
							}

							// We have to translate the valued from hydraulic time step to pressure time step
							for (int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++)
							{
								// The uber step is mapped to the element's local pressure step.
								// For example, if uber step 5 maps to pressure step 2, the value
								// at index 2 is copied, and -1 gives false.
								int pressureTimeStep =
									(ResultDataConnection as ZendadexResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(
										scenarioID, elementID, uberTimeStep);

								if (pressureTimeStep == -1)
								{
									translatedResults[uberTimeStep] = false;
								}
								else
								{
									translatedResults[uberTimeStep] = pressureBoolResults[pressureTimeStep];
								}
							}
							return translatedResults;
						}
						else
						{
							return new bool[0];
						}

					}
					else if (fieldTypeName == "PumpResultControlStatus")
					{
						if (pressureOutputReader != null && pressureOutputReader.LinkIDExists(elementID.ToString()))
						{
							int[] translatedResults = new int[uberTimeStepsCount];
							pressureIntResults = (int[])base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);

							if (pressureIntResults == null)
							{
								return new int[uberTimeStepsCount];
							}

							// We have to translate the valued from hydraulic time step to pressure time step
							for (int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++)
							{
								int pressureTimeStep =
									(ResultDataConnection as ZendadexResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(
										scenarioID, elementID, uberTimeStep);

								if (pressureTimeStep == -1)
								{
									// Control status uses -1 for uber steps with no pressure step,
									// since an int array cannot hold NaN.
									translatedResults[uberTimeStep] = -1;
								}
								else
								{
									translatedResults[uberTimeStep] = pressureIntResults[pressureTimeStep];
								}
							}
							return translatedResults;
						}
						else
						{
							// The same as the bool field: a missing link gives an empty array.
							return new int[0];
						}
					}

					if (pressureOutputReader != null && pressureOutputReader.LinkIDExists(elementID.ToString()))
					{
						pressureDoubleResults = (double[])base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
					}

					// cannot find the ID - return nothing!
					if (pressureDoubleResults == null)
					{
						// An element missing as a link, or a null series, gives zeros, one per
						// uber step, not NaN.
						return new double[uberTimeStepsCount];
					}
					else
					{
						// We have to translate the valued from hydraulic time step to pressure time step
						for (int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++)
						{
							int pressureTimeStep =
								(ResultDataConnection as ZendadexResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(
									scenarioID, elementID, uberTimeStep);

							if (pressureTimeStep == -1)
							{
								// Within a found series, unmapped uber steps are NaN, so a missing
								// pump reads as 0 but a gap reads as NaN.
								results[uberTimeStep] = double.NaN;
							}
							else
							{
								results[uberTimeStep] = pressureDoubleResults[pressureTimeStep];
							}
						}
					}
				}
			}

			return results;
		}

		/// <summary>
		/// The table is built lazily on first access and then reused. Four listed fields are Real
		/// and PumpsRunning is Integer; unlisted fields take the slower lookup in
		/// GetValuesForElementIDs.
		/// </summary>
		private Dictionary<string, FieldDataType> _FieldDataTypeDictionary;
		public Dictionary<string, FieldDataType> FieldDataTypeDictionary
		{
			get
			{
				if( _FieldDataTypeDictionary == null )
				{
					_FieldDataTypeDictionary = new Dictionary<string, FieldDataType>();
					_FieldDataTypeDictionary.Add( "IdahoPumpResults_DischargeGrade", FieldDataType.Real );
					_FieldDataTypeDictionary.Add( "IdahoPumpResults_ResultDischarge", FieldDataType.Real );
					_FieldDataTypeDictionary.Add( "IdahoPumpResults_IntakeGrade", FieldDataType.Real );
					_FieldDataTypeDictionary.Add( "IdahoPumpResults_ResultPumpHead", FieldDataType.Real );
					_FieldDataTypeDictionary.Add( "PumpResults_PumpsRunning", FieldDataType.Integer );
				}

				return _FieldDataTypeDictionary;
			}
		}

		/// <summary>
		/// Uses the data type the caller resolved to build the dictionary, then fills it per ID
		/// through GetValue so each ID gets the link check.
		/// </summary>
		private IDictionary GetValuesForElementIDsImpl( HmIDCollection elementIDs,
		                                                int scenarioID,
		                                                string fieldTypeName,
		                                                int timeStep,
		                                                FieldDataType fieldDataType )
		{
			IDictionary results = TypeLibrary.NewTypedDictionaryFor( fieldDataType, elementIDs.Count );

			for( int i = 0; i < elementIDs.Count; i++ )
			{
				results[elementIDs[i]] = GetValue( elementIDs[i], scenarioID, fieldTypeName, timeStep );
			}

			return results;
		}
	}
}
