/*
 * Reports, per time step, whether an element has calculation messages. It first checks that the
 * reader knows the element as a node or a link, then maps each engine calculation flag to true
 * when it differs from None. The element's domain type decides whether the reader's node or link
 * tables are queried, and unlisted types give an empty flag array. Private helpers also check
 * flags across all steps or at a single step, and check whether the element has notes.
 */
using System;

using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Framework;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class WaterDomainElementResultDataBroker : WaterResultRecordDataBrokerBase
	{

		public WaterDomainElementResultDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoDomainElementResults")
		{
		}

		/// <summary>
		/// Any field other than the calculation-messages one yields NaNs. The array type depends on
		/// the field: bool for messages, the base NaN array otherwise.
		/// </summary>
		public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{

			PressureResultsReader reader = WaterDataConnection.OutputReader( scenarioID, elementID );

			if (reader == null)
				return NaNDoubleArray(scenarioID);

			// An ID found in neither the node table nor the link table has no result rows, so
			// nothing further is looked up.
			if (!reader.NodeIDExists( elementID.ToString() ) &&
				!reader.LinkIDExists( elementID.ToString() ))
				return NaNDoubleArray(scenarioID);

			#region Calc Messages Code
			if (fieldTypeName.Equals("IdahoDomainElementResults_HasCalculationMessagesNow"))
			{
				// Without flags in the results there is nothing to map, so NaNs are returned
				// rather than an all-false array.
				if (!reader.AreCalculationFlagsPresent)
					 return NaNDoubleArray(scenarioID);

				CalculationFlags[] calcFlags = GetCalculationFlagsForElementForAllTimeStep( reader, elementID);
				// There is one entry per flag. Flags {None, non-None, None} give {false, true,
				// false}. An unlisted type gives an empty flag array, so an empty bool array is
				// returned, not NaNs.
				bool[] retFlags = new bool[calcFlags.Length];

				for (int i = 0; i < retFlags.Length; i++)
					retFlags[i] = calcFlags[i] == CalculationFlags.None ? false : true;

				return retFlags;
			}

			#endregion

			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Returns true at the first non-None flag over all steps. An empty flag array, including
		/// one for an unlisted type, gives false.
		/// </summary>
		private bool HasCalcMessages( PressureResultsReader reader, int elementID )
		{
			if (!reader.AreCalculationFlagsPresent)
				return false;
			CalculationFlags[] calcFlags = GetCalculationFlagsForElementForAllTimeStep( reader, elementID);

			foreach(CalculationFlags flag in calcFlags)
				if ( flag != CalculationFlags.None )
					return true;

			return false;
		}

		private bool HasCalcMessagesForTimeStep( PressureResultsReader reader, int elementID, int timeStepIndex )
		{
			if (!reader.AreCalculationFlagsPresent)
				return false;
			
			CalculationFlags foundFlag;

			switch(ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ))
			{
					//Node Types
				case (int)DomainElementType.IdahoJunctionElementManager:
				case (int)DomainElementType.IdahoTankElementManager:
				case (int)DomainElementType.IdahoHydrantElementManager:
				case (int)DomainElementType.IdahoReservoirElementManager:
					foundFlag = reader.GetCalculationFlagForNode( elementID.ToString(), timeStepIndex );
					break;

					//Ok if we are dealing with a combination of icons - we have a problem
					//since they have different elements ids,  so just use link for now
				case (int)DomainElementType.LabelCombinationOfIconsElement:
					foundFlag = reader.GetCalculationFlagForLink( elementID.ToString(), timeStepIndex );
					break;

					//Link Types
				case (int)DomainElementType.IdahoPipeElementManager:
				case (int)DomainElementType.PressureIsolationValveElementManager:
				case (int)DomainElementType.StandardPumpElementManager:
				case (int)DomainElementType.CheckValve:
				case (int)DomainElementType.PRVElementManager:
				case (int)DomainElementType.PSVElementManager:
				case (int)DomainElementType.FCVElementManager:
				case (int)DomainElementType.GPVElementManager:
				case (int)DomainElementType.EnergyDissipatingValve:
				case (int)DomainElementType.PumpBasedValve:
				case (int)DomainElementType.TCVElementManager:
				case (int)DomainElementType.PipeBreak:
				case (int)DomainElementType.PumpStationElementManager:
				case (int)DomainElementType.WaterTreatmentPlant:

					//Nope look for both link and node, so call get for link and node!!!
				case (int)DomainElementType.DividedComposite:
				case (int)DomainElementType.CompositeLabelElement:
					foundFlag = reader.GetCalculationFlagForLink( elementID.ToString(), timeStepIndex );
					// Lookups stop at the first non-None flag: the link under the element's own ID
					// first, then the two node IDs derived from the element ID by fixed constants,
					// in order.
					if ( foundFlag == CalculationFlags.None )
						foundFlag = reader.GetCalculationFlagForNode( (elementID*2+1431655765).ToString(), timeStepIndex );
					if ( foundFlag == CalculationFlags.None )
						foundFlag = reader.GetCalculationFlagForNode( ((elementID+715827883)*2).ToString(), timeStepIndex );
					break;

					//No Link or Nodes to look at
				default: 
					// Unlisted types report no messages for the step without querying the reader.
					return false;

			}

			if ( foundFlag != CalculationFlags.None )
				return true;

			return false;
		}

		/// <summary>
		/// Fetches the element through the manager for its type; empty notes give false.
		/// </summary>
		private bool HasNotes( int elementID )
		{
			int typeID = WaterDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			IModelingElement element = WaterDataConnection.DomainDataSet.DomainElementManager( typeID ).Element(elementID);
			
			return !element.Notes.Equals(String.Empty);
		}

		private CalculationFlags[] GetCalculationFlagsForElementForAllTimeStep( PressureResultsReader reader, int elementID )
		{
			// The empty array is returned when flags are absent or the type is unlisted, so
			// callers get zero steps rather than null.
			CalculationFlags[] rVal = new CalculationFlags[0];
			
			if (!reader.AreCalculationFlagsPresent)
				return rVal;

			switch(ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ))
			{
					//Node Types
				case (int)DomainElementType.IdahoJunctionElementManager:
				case (int)DomainElementType.IdahoTankElementManager:
				case (int)DomainElementType.IdahoHydrantElementManager:
				case (int)DomainElementType.IdahoReservoirElementManager:
					rVal = reader.GetCalculationFlagsForNodeForAllTimeSteps( elementID.ToString() );
					break;

					//Link Types
				case (int)DomainElementType.IdahoPipeElementManager:
				case (int)DomainElementType.PressureIsolationValveElementManager:
				case (int)DomainElementType.StandardPumpElementManager:
				case (int)DomainElementType.CheckValve:
				case (int)DomainElementType.PRVElementManager:
				case (int)DomainElementType.PSVElementManager:
				case (int)DomainElementType.FCVElementManager:
				case (int)DomainElementType.GPVElementManager:
				case (int)DomainElementType.EnergyDissipatingValve:
				case (int)DomainElementType.PumpBasedValve:
				case (int)DomainElementType.TCVElementManager:
				case (int)DomainElementType.PipeBreak:
				case (int)DomainElementType.Meter:
				case (int)DomainElementType.PumpStationElementManager:
				case (int)DomainElementType.WaterTreatmentPlant:
					rVal = reader.GetCalculationFlagsForLinkForAllTimeSteps( elementID.ToString() );
					break;

				//Nope look for both link and node, so call get for link and node!!!
				case (int)DomainElementType.DividedComposite:
				case (int)DomainElementType.CompositeLabelElement:
				case (int)DomainElementType.LabelCombinationOfIconsElement:
					rVal = reader.GetCalculationFlagsForLinkForAllTimeSteps( elementID.ToString() );
					break;

				default: 
					break;
			}

			return rVal;
		}
	}
}
