/*
 * Plots a valve's operational pattern as relative closure against time, following the
 * PatternCurveGraphModel steps with valve field names. The base constructor triggers
 * InitializeFieldDefinitions, which asks GetGraphTimes and GetGraphMultipliers for two arrays of
 * equal length. Position 0 holds the pattern's start time and starting relative closure, and each
 * later position holds one pattern point. ArrayToHashtable keys both arrays by position, and that
 * shared key is how a time is paired with its closure on the graph.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    #region OperationalValvePatternGraphModel class

    public class OperationalValvePatternGraphModel : PatternCurveGraphModel
    {
        public OperationalValvePatternGraphModel(Syrofen.Framework.Manager.NumericPresentationManager numericPresentationManager,
            ISupportElementManager patternLoadManager, int patternId, ICollectionFieldListManager patternPointsManager)
            : base(numericPresentationManager, patternLoadManager, patternId, patternPointsManager) { }

        /// <summary>
        /// Builds a bottom time axis in seconds and a left relative closure axis in percent. The
        /// closure field's display label comes from the lower-case text key "relativeclosure",
        /// while its name matches the point field it plots.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[2];
            double[] times = GetGraphTimes();
            double[] multipliers = GetGraphMultipliers();

            fieldDefinitions[0] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(times), UnitConversionManager.UnitIndex.Seconds, UnitConversionManager.UnitIndex.Seconds, TextManager.Current["Time"], "Time"), NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]);
            ((FieldDefinitionBase)fieldDefinitions[0]).Label = TextManager.Current["time"];

            fieldDefinitions[1] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(multipliers), UnitConversionManager.UnitIndex.UnitlessPercent, UnitConversionManager.UnitIndex.UnitlessPercent, TextManager.Current["RelativeClosure"], "TransientValveCurve_RelativeClosure"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]);
            ((FieldDefinitionBase)fieldDefinitions[1]).Label = TextManager.Current["relativeclosure"];
            SetFieldDefinitions(fieldDefinitions);
        }

        protected override double[] GetGraphTimes()
        {
            int count = PatternPointsManager.Count;
            double[] times = new double[count];
            IField patternStartingTime = PatternManager.SupportElementField("IdahoPattern_PatternStartTime");
            DateTime dt = ((DateTime)patternStartingTime.GetValue(PatternId));
            // The date part and seconds of the start are not used. A start of 00:45 becomes (0 +
            // 0.75) × 3600 = 2700 seconds.
            int hour = dt.Hour;
            int minute = dt.Minute;
            double fraction = minute / 60.0;
            double newStarttime = (hour + fraction) * 3600; //Added this to convert time from timespan in the UI to Seconds. Idaho stores start time 11Hr as Sec.
            // Zero points means no start entry either. GetGraphMultipliers makes the same choice,
            // so the two arrays match in length.
            if (count > 0)
            {
                times = new double[count + 1];
                times[0] = newStarttime; 
                IUnitizedField timeField = (IUnitizedField)PatternPointsManager.Field("TransientValveCurve_TimeFromStart");
                // Point offsets are taken in seconds and added to the start. Offsets 60 and 120
                // after a start of 2700 give 2700, 2760, 2820.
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
                // The starting closure is stored on the pattern itself, not in the point list. It
                // is read in percent to match the point values that follow it.
                IUnitizedField gateField1 = (IUnitizedField)PatternManager.SupportElementField("IdahoPattern_PatternStartingRelativeClosure");
                gateField1.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
                double gateValue = gateField1.GetDoubleValue(PatternId);
                multipliers[0] = gateValue;
                IUnitizedField gateField = (IUnitizedField)PatternPointsManager.Field("TransientValveCurve_RelativeClosure");
                gateField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
                int j = 1;
                for (int i = 0; i < count; i++)
                {
                    multipliers[j] = gateField.GetDoubleValue(i);
                    j++;
                }
            }
            return multipliers;
        }
    }
    #endregion
}
