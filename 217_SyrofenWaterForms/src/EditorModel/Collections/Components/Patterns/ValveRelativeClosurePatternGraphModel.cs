/*
 * Builds a two-axis graph of a valve relative closure pattern, with time on the bottom axis and
 * relative closure on the right axis. When the pattern has rows, GetGraphTimes and
 * GetGraphMultipliers each return pointCount + 1 values. Slot 0 holds the pattern's own start time
 * and starting closure, and slot i + 1 holds row i, so the arrays pair up index by index. With no
 * rows both arrays are empty. InitializeFieldDefinitions turns the arrays into hashtables and
 * installs both axis definitions together through SetFieldDefinitions.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Components;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    /// <summary>
    /// Time pattern graph model for a valve relative closure graph.
    /// </summary>
    public class ValveRelativeClosurePatternGraphModel : PatternCurveGraphModel
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ValveRelativeClosurePatternGraphModel(NumericPresentationManager numericPresentationManager,
            ISupportElementManager patternLoadManager,
            int patternId,
            ICollectionFieldListManager patternPointsManager)
            : base(numericPresentationManager,
            patternLoadManager,
            patternId,
            patternPointsManager)
        {
        }

        #endregion

        #region Methods, protected

        /// <summary>
        /// Initialize all field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //time range
            IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2];
            // Both arrays are read from the pattern and its rows when the definitions are built.
            double[] graphTimes = GetGraphTimes();
            double[] graphValves = GetGraphMultipliers();
            // Time values are declared in seconds and displayed in hours, using the formatter
            // stored under the lower-cased name of the standard time formatter.
            graphFieldDefinitions[0] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                this,
                new PatternCurveCollectionGraphField(ArrayToHashtable(graphTimes),
                     UnitConversionManager.UnitIndex.Seconds,
                     UnitConversionManager.UnitIndex.Hours,
                     TextManager.Current["Time"],
                    "Time"),
                  NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]);

            ((FieldDefinitionBase)graphFieldDefinitions[0]).Label = TextManager.Current["time"];

            // Closure values carry no unit and are displayed with the percentage formatter.
            graphFieldDefinitions[1] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.RightAxis,
                this,
                new PatternCurveCollectionGraphField(ArrayToHashtable(graphValves),
                    UnitConversionManager.UnitIndex.None,
                    UnitConversionManager.UnitIndex.None,
                    TextManager.Current["RelativeClosure"],
                    "TransientValveCurve_RelativeClosure"),
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]);

            ((FieldDefinitionBase)graphFieldDefinitions[1]).Label = TextManager.Current["relativeclosure"];

            // Both definitions are installed in one call, bottom axis first.
            SetFieldDefinitions(graphFieldDefinitions);
        }

        /// <summary>
        /// Returns the x values; with no rows the result is an empty array, not a lone start point.
        /// </summary>
        protected override double[] GetGraphTimes()
        {
            int pointCount = PatternPointsManager.Count;
            double[] graphTimes = new double[pointCount];
            IField field = null;
            field = PatternManager.SupportElementField("IdahoPattern_PatternStartTime");
            // Only the hour and minute of the pattern start are used, so seconds and date are
            // dropped; for example, a start of 06:30 gives (6 + 30 / 60) * 3600 = 23400.
            DateTime dateTime = (DateTime)field.GetValue(PatternId);
            int hour = dateTime.Hour;
            int minute = dateTime.Minute;
            double fractionOfHour = (double)minute / 60;
            double startTime = (hour + fractionOfHour) * 3600;

            if (pointCount > 0)
            {
                graphTimes = new double[pointCount + 1];
                graphTimes[0] = startTime;
                IUnitizedField timeField = (IUnitizedField)PatternPointsManager.Field("ValveRelativeClosureCurve_TimeFromStart");
                // Each row's time-from-start is read with Hours as the working unit and added to
                // the start value.
                timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                int gti = 1;
                for (int i = 0; i < pointCount; i++)
                {
                    graphTimes[gti] = startTime + timeField.GetDoubleValue(i);
                    gti++;
                }
            }
            return graphTimes;
        }

        /// <summary>
        /// Returns the y values in the same layout as GetGraphTimes: empty with no rows, otherwise
        /// the starting closure followed by each row's closure. For example, a starting closure of
        /// 0 and two rows holding 20 and 60 give [0, 20, 60].
        /// </summary>
        protected override double[] GetGraphMultipliers()
        {
            int pointCount = PatternPointsManager.Count;
            double[] graphPercent = new double[pointCount];
            if (pointCount > 0)
            {
                graphPercent = new double[pointCount + 1];
                // The starting value comes from the pattern element itself by PatternId, not from
                // a row, and is read without unit conversion.
                IUnitizedField valveOpenField = (IUnitizedField)PatternManager.SupportElementField("IdahoPattern_PatternStartingRelativeClosure");
                valveOpenField.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
                graphPercent[0] = valveOpenField.GetDoubleValue(PatternId);
                IUnitizedField valveOpenFieldCurve = (IUnitizedField)PatternPointsManager.Field("ValveRelativeClosureCurve_RelativeClosure");
                // Row values are also read without unit conversion, so slot 0 and the rows share
                // the same scale.
                valveOpenFieldCurve.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
                int gti = 1;
                for (int i = 0; i < pointCount; i++)
                {
                    graphPercent[gti] = valveOpenFieldCurve.GetDoubleValue(i);
                    gti++;
                }
            }
            return graphPercent;
        }
        #endregion
    }
}
