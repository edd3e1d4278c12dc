/*
 * Carries one SCADA element's imported override series for historical runs: parallel arrays of
 * timestamps, values and questionable flags, plus selection flags. Validity checks limit overrides
 * to valves, standard pumps and pipes, and for each element type to its setting or status
 * attributes. Status attributes are enumerated and can be turned into enum names. UpdateValues
 * refreshes the series from another instance for the same SCADA element.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class HistoricalOverrideElementInfo : TargetElementInfo
	{
		private String m_attributeString = String.Empty;

		public HistoricalOverrideElementInfo( IDomainDataSet domainDataSet, IScenario scenario, IAlternative scadaAlternative, int scadaElementID,
			string scadaElementLabel, int signalId, DateTime historicalStartDateTime, DateTime historicalEndDateTime )
			: base( domainDataSet, scenario, scadaAlternative, scadaElementID )
		{
			ScadaElementLabel = scadaElementLabel;
			SignalId = signalId;
			HistoricalStartDateTime = historicalStartDateTime;
			HistoricalEndDateTime = historicalEndDateTime;
			// New entries start selected, and questionable values are reported as unavailable
			// until set otherwise.
			IsChecked = true;
			IsQuestionableAvailable = false;
		}

		/// <summary>
		/// Stores the three array references as given, so later changes to those arrays show
		/// through this object.
		/// </summary>
		public void AddOverridesSeries( DateTime[] dateValues, double[] values, bool[] isQuestionable )
		{
			DateValues = dateValues;
			Values = values;
			IsQuestionable = isQuestionable;
		}

		public String ScadaElementLabel { get; private set; }
		public int SignalId { get; private set; }
		public DateTime[] DateValues { get; private set; }

		public Boolean IsTargetElementValidForOverrides
		{
			get
			{
				// The element must exist first; the type switch then admits only the seven listed
				// element managers.
				if (!TargetElementIsValid)
					return false;

				switch(TargetElementTypeID)
				{
					case (int)DomainElementType.PRVElementManager:
					case (int)DomainElementType.PSVElementManager:
					case (int)DomainElementType.PBVElementManager:
					case (int)DomainElementType.TCVElementManager:
					case (int)DomainElementType.GPVElementManager:
					case (int)DomainElementType.StandardPumpElementManager:
					case (int)DomainElementType.IdahoPipeElementManager:
						return true;
				}

				return false;
			}
		}

		public Boolean IsTargetAttributValid
		{
			get
			{
				// Allowed attributes by type: pumps take a pump setting or status, pipes a pipe
				// status, TCV and GPV a TC valve setting or valve status, PBV a valve status only,
				// and PRV and PSV a pressure valve setting or valve status. Any other type is
				// false.
				switch(TargetElementTypeID)
				{
					case (int)DomainElementType.StandardPumpElementManager:
						if(TargetAttribute == TargetAttribute.PumpSetting ||
							TargetAttribute == TargetAttribute.PumpStatus)
							return true;
						break;
					case (int)DomainElementType.IdahoPipeElementManager:
						if(TargetAttribute == TargetAttribute.PipeStatus)
							return true;
						break;
					case (int)DomainElementType.TCVElementManager:
					case (int)DomainElementType.GPVElementManager:
						if(TargetAttribute == TargetAttribute.TCValveSetting ||
							TargetAttribute == TargetAttribute.ValveStatus)
							return true;
						break;
					case (int)DomainElementType.PBVElementManager:
						if(TargetAttribute == TargetAttribute.ValveStatus)
							return true;
						break;
					case (int)DomainElementType.PRVElementManager:
						if(TargetAttribute == TargetAttribute.PressureValveSetting ||
							TargetAttribute == TargetAttribute.ValveStatus)
							return true;
						break;
					case (int)DomainElementType.PSVElementManager:
						if(TargetAttribute == TargetAttribute.PressureValveSetting ||
							TargetAttribute == TargetAttribute.ValveStatus)
							return true;
						break;
				}

				return false;
			}
		}

		/// <summary>
		/// True only for the three status attributes, whose values GetEnumerableValueString reads
		/// as enum codes.
		/// </summary>
		public Boolean IsEnumerableValue
		{
			get
			{
				switch(TargetAttribute)
				{
					case TargetAttribute.ValveStatus:
					case TargetAttribute.PumpStatus:
					case TargetAttribute.PipeStatus:
						return true;
					default:
						return false;
				}
			}
		}

		public double[] Values
		{
			get; private set;
		}

		public bool[] IsQuestionable
		{
			get; private set;
		}

		public Boolean IsChecked { get; set; }

		public Boolean UseQuestionableSignalValues { get; set; }

		public Boolean IsQuestionableAvailable { get; set; }

		public DateTime HistoricalStartDateTime { get; private set; }
		public DateTime HistoricalEndDateTime { get; private set; }

		public string TargetElementAttributeString
		{
			get
			{
				// NullAttribute shows as an empty string instead of its enum name.
				if(TargetAttribute == TargetAttribute.NullAttribute)
					return String.Empty;

				return TargetAttribute.ToString();
			}
		}

		/// <summary>
		/// Re-exposes the protected base Scenario as a public read-only property.
		/// </summary>
		public new IScenario Scenario
		{
			get
			{
				return base.Scenario;
			}
		}

		/// <summary>
		/// Casts the code to the enum that matches the current status attribute and returns its
		/// name. An undefined code yields its number as text, and any non-status attribute yields
		/// an empty string.
		/// </summary>
		public string GetEnumerableValueString(int statusEnumValue)
		{
			string returnedVal = String.Empty;
			
			switch(TargetAttribute)
			{
				case TargetAttribute.ValveStatus:
					returnedVal = ((Syrofen.Calculations.Support.ValveSetting)statusEnumValue).ToString();
					break;
				case TargetAttribute.PumpStatus:
					returnedVal = ((PumpStatus)statusEnumValue).ToString();
					break;
				case TargetAttribute.PipeStatus:
					returnedVal = ((PipeStatus)statusEnumValue).ToString();
					break;
			}

			return returnedVal;
		}

		public void UpdateValues(HistoricalOverrideElementInfo sourceElement)
		{
			// Only series belonging to the same SCADA element may be merged.
			if(ScadaElementID != sourceElement.ScadaElementID)
				throw new Exception("Call of UpdateValues for a different ScadaElementId");
			
			// Copies the dates, series and questionable-use flag by reference. IsChecked,
			// IsQuestionableAvailable, SignalId and the label stay as they were.
			this.HistoricalStartDateTime = sourceElement.HistoricalStartDateTime;
			this.HistoricalEndDateTime = sourceElement.HistoricalEndDateTime;
			this.Values = sourceElement.Values;
			this.DateValues = sourceElement.DateValues;
			this.IsQuestionable = sourceElement.IsQuestionable;
			this.UseQuestionableSignalValues = sourceElement.UseQuestionableSignalValues;
		}

		/// <summary>
		/// These column names come from TextManager.Current, so they follow its current texts;
		/// EnumerableValueFieldName is fixed.
		/// </summary>
		public static String SignalValueField 
		{
			get
			{ 
				return TextManager.Current["ScadaDataSourceBase_DefaultSignalValueField"];
			}
		}

		public static String SignalDateTimeField 
		{
			get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalDateTimeField"]; }
		}

		public static String SignalQuestionableField 
		{
			get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalQuestionableField"]; }
		}

		public static String EnumerableValueFieldName 
		{
			get { return "StatusValue"; }
		}
	}
}
