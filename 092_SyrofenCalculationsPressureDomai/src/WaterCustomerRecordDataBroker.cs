/*
 * Serves customer result values from a customer results reader, reached by treating the result
 * connection as an ICustomerResultDataConnection. Snapshot queries for many customers fetch one
 * array covering all customers and pick each requested ID's entry through the reader's customer ID
 * to index map. Time series queries are answered for one customer at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Pressure.CustomerResultsReader;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public class WaterCustomerRecordDataBroker : WaterResultRecordDataBrokerBase
	{	
		public WaterCustomerRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoCustomerNodeData")
		{
		}

		// we need a different way to GetValuesFor because we need to get dictionary hashtable that contain all the customer
		// because customer may belong to different demand node
		public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID,
			string fieldTypeName, int timeStep)
		{
			// An empty ID list skips the reader entirely and returns the NaN table.
			if (elementIDs.Count > 0)
			{
				ICustomerResultDataConnection customerConnection = ResultDataConnection as ICustomerResultDataConnection;
				CustomerResultsFileReader reader = customerConnection.CustomerResultReader(scenarioID);
				if (reader != null)
				{
					IDictionary<int, int> elementIDToPressureIndexMap;
					// The same map is passed for every field, so each array fetched below is
					// looked up by the same customer index.
					elementIDToPressureIndexMap = reader.CustomerIDToIndexMap; 
					

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_Pressure"))
					{
						// Pressure and Rendatia come from the requested time step, while the max
						// and min fields below use arrays fetched without a time step.
						double[] customerPressuresForTimeStep = reader.GetAllCustomerPressures(timeStep);
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerPressuresForTimeStep);
					}

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_Rendatia"))
					{
						double[] customerRendatiaForTimeStep = reader.GetAllCustomerHeads(timeStep);
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerRendatiaForTimeStep);
					}

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_MaxPressure"))
					{
						double[] customerMaxPressures = reader.GetMaxPressuresForAllCustomer();
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerMaxPressures);
					}

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_MinPressure"))
					{
						double[] customerMinPressures = reader.GetMinPressuresForAllCustomer();
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerMinPressures);
					}

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_MaxHydraulicGrade"))
					{
						double[] customerMaxHG = reader.GetMaxHeadsForAllCustomer();
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerMaxHG);
					}

					if (fieldTypeName.Equals("IdahoCustomerNodeResults_MinHydraulicGrade"))
					{
						double[] customerMinHG = reader.GetMinHeadsForAllCustomer();
						return
							LookupValuesForElementIDs(elementIDs, timeStep, elementIDToPressureIndexMap,
													  customerMinHG);
					}

					// An unrecognized field name, like a missing reader, yields NaN for every
					// requested ID.
					return NaNDoubleHashtable(elementIDs);
				}
			}
			return NaNDoubleHashtable(elementIDs);
		}

		/// <summary>
		/// Only pressure and RENDATIA have time series; every other field returns NaN for every time
		/// step.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// The connection is cast with as and the reader is fetched per scenario; a null reader
			// falls through to the NaN array.
			ICustomerResultDataConnection customerConnection = ResultDataConnection as ICustomerResultDataConnection;
			CustomerResultsFileReader reader = customerConnection.CustomerResultReader(scenarioID);
			if (reader != null)
			{
				if (fieldTypeName.Equals("IdahoCustomerNodeResults_Pressure"))
				{
					// The element ID goes to the customer reader as an integer, unlike the node
					// brokers, which format IDs as text.
					return reader.GetPressuresForAllTimeSteps(elementID);
				}
				if (fieldTypeName.Equals("IdahoCustomerNodeResults_Rendatia"))
				{
					return reader.GetHeadsForAllTimeSteps(elementID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}
	}
}
