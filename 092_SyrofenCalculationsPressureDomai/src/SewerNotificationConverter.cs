/*
 * Supplies the sewer-specific answers a WaterNotificationConverter asks for while turning pressure
 * engine results into user notifications: numeric element type codes for link, reservoir and tank
 * kinds, the message keys and help IDs for reservoir and pressure warnings, a summary flag per
 * message key, and the engine name. Each override returns a fixed value or a fixed mapping, so the
 * class keeps no state of its own. The constructor hands the connection, data set, reader and both
 * ID caches to the base unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public class SewerNotificationConverter : WaterNotificationConverter
	{
		/// <summary>
		/// The last base argument is fixed to false for every sewer converter.
		/// </summary>
		public SewerNotificationConverter(IPressureResultDataConnection dataConnection, IDomainDataSet dataSet, PressureResultsReader reader, IDictionary nodeIdsCache, IDictionary linkIdsCache)
			:base(dataConnection, dataSet, reader, nodeIdsCache, linkIdsCache, false)
		{ }

		/// <summary>
		/// Link types without a case map to 0.
		/// </summary>
		protected override int GetGemsTypeFromEpaType(LinkTypes linktype)
		{
			switch (linktype)
			{
				case LinkTypes.Pipe:
					return 14;
				case LinkTypes.Pump:
					return 68;
				case LinkTypes.Valve:
					return 64;
				case LinkTypes.PSV:
					return 65;
				case LinkTypes.PRV:
					return 66;
				case LinkTypes.PBV:
					return 60;
				case LinkTypes.FCV:
					return 61;
				case LinkTypes.ValveToTank:
					return 62;
				default:
					return 0;
			}
		}

		protected override int GetReservoirType()
		{
			return 5;
		}

		protected override int GetTankType()
		{
			return 12;
		}

		protected override Enum GetReservoirClosedMessageKey()
		{
			return Syrofen.Support.User.MessageKeys.PressureReservoirIsClosed;
		}

		protected override Enum GetReservoirEmptyingMessageKey()
		{
			return Syrofen.Support.User.MessageKeys.PressureReservoirIsEmptying;
		}

		protected override Enum GetReservoirFillingMessageKey()
		{
			return Syrofen.Support.User.MessageKeys.PressureReservoirIsFilling;
		}

		/// <summary>
		/// Each help ID is the decimal text of the matching message key's integer value, so a key
		/// and its help ID stay paired.
		/// </summary>
		protected override string GetReservoirClosedMessageHelpID()
		{
			return ((int)Syrofen.Support.User.MessageKeys.PressureReservoirIsClosed).ToString();
		}

		protected override string GetReservoirEmptyingMessageHelpID()
		{
			return ((int)Syrofen.Support.User.MessageKeys.PressureReservoirIsEmptying).ToString();
		}

		protected override string GetReservoirFillingMessageHelpID()
		{
			return ((int)Syrofen.Support.User.MessageKeys.PressureReservoirIsFilling).ToString();
		}

		protected override Enum GetMinPossiblePressureMessageKey()
		{
			return Syrofen.Support.User.MessageKeys.PressureEnginePressuresBelowMinPossiblePressure;
		}

		protected override Enum GetPressureBelowZeroMessageKey()
		{
			return Syrofen.Support.User.MessageKeys.PressureEnginePressuresBelowZero;
		}

		/// <summary>
		/// Yields 1 for the below-zero pressure key and -1 for any other key; for example, the
		/// below-minimum-possible-pressure key gives -1.
		/// </summary>
		protected override int GetCalcFlagForSummaryMessageKey(int messageKey)
		{
			int negative = 1;
			negative *= (messageKey == (int)Syrofen.Support.User.MessageKeys.PressureEnginePressuresBelowZero) ? 1 : -1;
			return negative;
		}

		protected override string GetMinPossiblePressureMessageHelpID()
		{
			return ((int)Syrofen.Support.User.MessageKeys.PressureEnginePressuresBelowMinPossiblePressure).ToString();
		}

		protected override string GetPressureBelowZeroMessageHelpID()
		{
			return ((int)Syrofen.Support.User.MessageKeys.PressureEnginePressuresBelowZero).ToString();
		}

		protected override string GetCalcOptionEngineName()
		{
			return "IxsalioProductEngine";
		}
	}
}
