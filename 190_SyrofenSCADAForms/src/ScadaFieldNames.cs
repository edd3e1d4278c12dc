/*
 * Collects string constants used as field, column and key names, grouped by purpose. The struct
 * holds no instance state, so callers read the values through the type name. Because they are
 * const, their values are copied into calling assemblies at compile time. Changing one therefore
 * means rebuilding every assembly that uses it.
 */
using System;

namespace Syrofen.SCADA.Forms
{
	public struct ScadaFieldNames
	{
		/// <summary>
		/// These are real-time signal field keys, and each value is identical to its constant name.
		/// </summary>
		public const string SignalRealTimeDateTimeField = "SignalRealTimeDateTimeField";
		public const string SignalRealTimeValueField = "SignalRealTimeValueField";
		public const string SignalRealTimeRawValueField = "SignalRealTimeRawValueField";
		public const string SignalRealTimeQualityField = "SignalRealTimeQualityField";
		/// <summary>
		/// Unlike the keys around it, this value is an angle-bracketed string rather than the
		/// constant name.
		/// </summary>
		public const string AdvancedQuery = "<ADVANCED QUERY>";

		/// <summary>
		/// These default column name strings differ from their constant names, and Raw Value
		/// contains a space.
		/// </summary>
		public const string DEFAULTSIGNALCOLUMNNAME = "Name";
		public const string DEFAULTVALUECOLUMNNAME = "Value";
		public const string DEFAULTRAWVALUECOLUMNNAME = "Raw Value";
		public const string DEFAULTDATETIMECOLUMNNAME = "DateTime";
		/// <summary>
		/// This has the same text as QUESTIONABLE below, so a string comparison cannot tell the two
		/// apart.
		/// </summary>
		public const string DEFAULTQUESTIONABLECOLUMNNAME = "Questionable";

		/// <summary>
		/// This second set of column keys has values that match their constant names.
		/// </summary>
		public const string SIGNALNAME = "SignalName";
		public const string SIGNALVALUE = "SignalValue";
		public const string SIGNALRAWVALUE = "SignalRawValue";
		public const string DATETIMESTAMP = "DateTimeStamp";
		public const string QUESTIONABLE = "Questionable";

		public const string ElementTypeStatus = "ElementTypeStatus";
		public const string Operator = "Operator";
		public const string ThresholdValue = "ThresholdValue";
		/// <summary>
		/// The value keeps this exact spelling, so editing it changes the key string that every
		/// user compares against.
		/// </summary>
		public const string SubstitueValue = "SubstitueValue";
		public const string PipeTransformType = "PipeTransformType";

		/// <summary>
		/// Each pipe status has four keys: status, operator, value and threshold value. Two
		/// statuses are defined.
		/// </summary>
		public const string PipeStatusOpen = "PipeStatusOpen";
		public const string PipeOpenOperator = "PipeOpenOperator";
		public const string PipeOpenValue = "PipeOpenValue";
		public const string PipeOpenThresholdValue = "PipeOpenThresholdValue";

		public const string PipeStatusClosed = "PipeStatusClosed";
		public const string PipeClosedOperator = "PipeClosedOperator";
		public const string PipeClosedValue = "PipeClosedValue";
		public const string PipeClosedThresholdValue = "PipeClosedThresholdValue";

		public const string PumpTransformType = "PumpTransformType";

		/// <summary>
		/// Pump statuses follow the pipe pattern, but keep the Status prefix in the operator, value
		/// and threshold keys.
		/// </summary>
		public const string PumpStatusOn = "PumpStatusOn";
		public const string PumpStatusOnOperator = "PumpStatusOnOperator";
		public const string PumpStatusOnValue = "PumpStatusOnValue";
		public const string PumpStatusOnThresholdValue = "PumpStatusOnThresholdValue";

		public const string PumpStatusOff = "PumpStatusOff";
		public const string PumpStatusOffOperator = "PumpStatusOffOperator";
		public const string PumpStatusOffValue = "PumpStatusOffValue";
		public const string PumpStatusOffThresholdValue = "PumpStatusOffThresholdValue";

		public const string ValveTransformType = "ValveTransformType";

		/// <summary>
		/// Valves define three statuses, each with the same four-key pattern.
		/// </summary>
		public const string ValveStatusActive = "ValveStatusActive";
		public const string ValveStatusActiveOperator = "ValveStatusActiveOperator";
		public const string ValveStatusActiveValue = "ValveStatusActiveValue";
		public const string ValveStatusActiveThresholdValue = "ValveStatusActiveThresholdValue";

		public const string ValveStatusClosed = "ValveStatusClosed";
		public const string ValveStatusClosedOperator = "ValveStatusClosedOperator";
		public const string ValveStatusClosedValue = "ValveStatusClosedValue";
		public const string ValveStatusClosedThresholdValue = "ValveStatusClosedThresholdValue";

		public const string ValveStatusInactive = "ValveStatusInactive";
		public const string ValveStatusInactiveOperator = "ValveStatusInactiveOperator";
		public const string ValveStatusInactiveValue = "ValveStatusInactiveValue";
		public const string ValveStatusInactiveThresholdValue = "ValveStatusInactiveThresholdValue";

	}

}
