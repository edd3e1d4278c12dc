#region Imports

using System;
using System.Globalization;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExLibrary.
	/// </summary>
	public sealed class EpanetExLibrary
	{
		/// <summary>
		/// An alternative field, set to work on the active scenario's alternative of its type;
		/// other fields are returned as they are.
		/// </summary>
		public static IField OnActiveAlternative(DataExchangeBase exchange, IField field)
		{
			IAlternativeField alternativeField = field as IAlternativeField;
			if (alternativeField != null)
			{
				alternativeField.ActiveAlternativeID = exchange.ImporterDataSource.GetAlternativeID(
					exchange.DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeField.AlternativeType.Name);
			}
			return field;
		}

		public static string FormatTimeInSeconds(double seconds)
		{
			string[] lstrHourMin = new string[2];

			// Fractions of a second are truncated and seconds are dropped; 3725.9 seconds gives
			// "1:2", with minutes not zero-padded.
			int llngTempSeconds = (int) seconds;

			int llngHours = llngTempSeconds / 3600;
			lstrHourMin[0] = llngHours.ToString();

			int llngMinutes = (llngTempSeconds - (llngHours * 3600)) / 60;
			lstrHourMin[1] = llngMinutes.ToString();

			return String.Format(CultureInfo.InvariantCulture, "{0}:{1}", lstrHourMin);
		}

		/// <exclude></exclude>
		public static string FormatClockTime(System.DateTime clockTime)
		{
			// A 12-hour clock with an AM or PM marker in invariant culture, for example 01:30 PM.
			return clockTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Specifies the Comparison operator to use in a logical condition  
		/// </summary>
		/// <param name="comparisonOperator"></param>
		/// <returns></returns>
		public static string GetLogicalConditionComparisonOperator(
			int comparisonOperator)
		{
			// Codes 0 to 5 map to =, >, >=, <, <=, <>; any other code throws.
			switch (comparisonOperator)
			{
				case 0:
					return "=";
				case 1:
					return ">";
				case 2:
					return ">=";
				case 3:
					return "<";
				case 4:
					return "<=";
				case 5:
					return "<>";
				default:
					throw new IndexOutOfRangeException(
						TextManager.Current["hwde.error.UnassignedOrInvalidComparisonOperator", 
                        comparisonOperator.ToString() ]);
			}
		}
	}
}
