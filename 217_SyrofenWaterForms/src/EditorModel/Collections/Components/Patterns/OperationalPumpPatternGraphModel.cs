/*
 * Plots a pump's operational pattern as a line of relative speed multiplier against time. It
 * reuses the graph setup of PatternCurveGraphModel and changes only the point fields it reads and
 * the axis it labels. The base constructor calls InitializeFieldDefinitions, which builds the time
 * and multiplier arrays and wraps each in a PatternCurveCollectionGraphField. Both arrays hold the
 * pattern's starting point at index 0, then one entry per pattern point, so a time and its
 * multiplier share the same key.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
	#region OperationalPumpPatternGraphModel class

	public class OperationalPumpPatternGraphModel : PatternCurveGraphModel
	{
		public OperationalPumpPatternGraphModel(Syrofen.Framework.Manager.NumericPresentationManager numericPresentationManager,
			ISupportElementManager patternLoadManager, int patternId, ICollectionFieldListManager patternPointsManager)
			: base(numericPresentationManager, patternLoadManager, patternId, patternPointsManager) { }

        /// <summary>
        /// Runs from the base constructor after the managers and pattern id are stored, so it can
        /// read them. It replaces the base version without calling it. Time goes on the bottom axis
        /// in seconds, and the relative speed multiplier goes on the left axis as a unitless value
        /// with two decimal places.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[2];
            double[] times = GetGraphTimes();
            double[] multipliers = GetGraphMultipliers();

            fieldDefinitions[0] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(times), UnitConversionManager.UnitIndex.Seconds, UnitConversionManager.UnitIndex.Seconds, TextManager.Current["Time"], "Time"), NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]);
            ((FieldDefinitionBase)fieldDefinitions[0]).Label = TextManager.Current["time"];

            fieldDefinitions[1] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(multipliers), UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit, TextManager.Current["TransientPumpCurve_RelativeSpeedMultiplier"], "TransientPumpCurve_RelativeSpeedMultiplier"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Precision2DecimalPlaces)]);
            ((FieldDefinitionBase)fieldDefinitions[1]).Label = TextManager.Current["TransientPumpCurve_RelativeSpeedMultiplier"];
            SetFieldDefinitions(fieldDefinitions);
        }

		protected override double[] GetGraphTimes()
		{
            int count = PatternPointsManager.Count;
            double[] times = new double[count];
            IField patternStartingTime = PatternManager.SupportElementField("IdahoPattern_PatternStartTime");
            DateTime dt = ((DateTime)patternStartingTime.GetValue(PatternId));
            // Only the hour and minute of the stored start time count; the date and seconds are
            // dropped. A start of 06:30 gives (6 + 30/60) × 3600 = 23400 seconds.
            int hour = dt.Hour;
            int minute = dt.Minute;
            double fraction = minute / 60.0;
            double newStarttime = (hour + fraction) * 3600; //Added this to convert time from timespan in the UI to Seconds. Idaho stores start time 11Hr as Sec.
            // With no pattern points, the zero-length array from above is returned, so not even
            // the start point is plotted.
            if (count > 0)
            {
                times = new double[count + 1];
                times[0] = newStarttime; 
                // Setting the working unit to seconds makes GetDoubleValue return offsets in
                // seconds, which can then be added to the start. With offsets 0 and 600 and a
                // start of 23400, the result is 23400, 23400, 24000.
                IUnitizedField timeField = (IUnitizedField) PatternPointsManager.Field("TransientPumpCurve_TimeFromStart");
                timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                int j = 1;
                for (int i = 0; i < count; i++)
                {
                    times[j] = newStarttime + timeField.GetDoubleValue(i);
                    j++;
                }
            }
			return times;
		}

		protected override double[] GetGraphMultipliers()
		{
            int count = PatternPointsManager.Count;
            double[] multipliers = new double[count];
            if (count > 0)
            {
                multipliers = new double[count + 1];
                // The starting multiplier is read straight from the pattern record with GetValue
                // and a cast to double, without setting a working unit.
                multipliers[0] = (double)PatternManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(PatternId);
                IUnitizedField pump = (IUnitizedField)PatternPointsManager.Field("TransientPumpCurve_RelativeSpeedMultiplier");
                pump.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                int j = 1;
                for (int i = 0; i < count; i++)
                {
                    multipliers[j] = pump.GetDoubleValue(i);
                    j++;
                }
            }
            return multipliers;
        }

	}
	#endregion

}
