/*
 * Adapts the water closable element results to gravity runs by mapping each element's pressure
 * time series onto the scenario's uber time steps, and by treating base valves whose status is 3
 * as open. GetValuesOverTime returns an empty array when the reader is closed and a one-element
 * array from GetValue for non-EPS readers. Otherwise it returns one flag per uber step, all false
 * when the pressure output lacks the element's link ID.
 */
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using System;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerPressureClosableElementResultsDataBroker : WaterClosableElementsResultsDataBroker
	{
		public SewerPressureClosableElementResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection)
		{
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = ((GravityResultDataConnectionBase)ResultDataConnection).GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			// Stays empty if the reader is not open.
			bool[] retVal = new bool[0];
			if (outputReader.IsOpen())
			{
				if(!(outputReader is SewerGravityEPSOutputReader))
				{
					retVal = new bool[1];
					object statusID = GetValue(elementID, scenarioID, fieldTypeName, 0);
					// Any result from GetValue that is not a bool is reported as false.
					if(statusID is bool)
					{
						retVal[0] = (bool)statusID;
					}
					else
					{
						retVal[0] = false;
					}
					return retVal;
				}

				int numTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydrologicTimeSteps;
				bool[] tmpArray = null;
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
				int numUberTimeSteps = uberTimeSteps.Length;
				retVal = new bool[numUberTimeSteps];
				Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader opResultReader = (this.ResultDataConnection as IPressureResultDataConnection).OutputReader(scenarioID, elementID);
				// Base results are read only when the pressure output contains the element as a
				// link; otherwise tmpArray stays null and an all-false array is returned.
				if(opResultReader != null && opResultReader.LinkIDExists(elementID.ToString()))
				{
					tmpArray = (bool[])base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
				}
				if (tmpArray == null)
				{
					return new bool[numUberTimeSteps];
				}
				for(int i = 0; i < numUberTimeSteps; ++i)
				{
					// Each uber step maps to a time step local to this element's pressure run,
					// e.g. uber step 4 mapping to local step 1 copies tmpArray[1], while -1 gives
					// false.
					int timeStepIndex = ((ZendadexResultDataConnection)((GravityResultDataConnectionBase)ResultDataConnection)).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(scenarioID, elementID, i);
					if(timeStepIndex == -1)
					{
						retVal[i] = false;
					}
					else
					{
						retVal[i] = tmpArray[timeStepIndex];
					}
				}
			}
			return retVal;
		}

		protected override bool GetIsOpened(int elementID, DomainElementType domainElementType, double statusID)
		{
			if (domainElementType == DomainElementType.BaseValveElementManager)
			{
				// Only base valves are overridden; the double status is truncated by the int cast,
				// so 3.4 also counts as open, and every other type defers to the base rule.
				return (int)statusID == 3;
			}
			return base.GetIsOpened(elementID, domainElementType, statusID);
		}
	}
}
