/*
 * Builds a one-series line graph of a monthly multiplier pattern, in the same way as the daily
 * graph model but with month labels. The constructor stores the element manager and then builds
 * the fields. The manager's multipliers become a unitized field on the left axis. Twelve localized
 * month names become a label field on the bottom axis. Both definitions feed one line series
 * titled with the localized monthly label.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Mixed;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class MonthlyMultiplierGraphModel : GraphModelBase
    {
        public MonthlyMultiplierGraphModel(Syrofen.Framework.Manager.NumericPresentationManager npm,
                                           MonthlyMultiplierElementManager monthlyMultiplierManager)
            : base(npm)
        {
            // The manager must be stored before InitializeFieldDefinitions runs, because that
            // method reads it through the MonthlyMultiplierManager property.
            m_managerMonthlyMultipliers = monthlyMultiplierManager;

            InitializeFieldDefinitions();
        }

        private void InitializeFieldDefinitions()
        {
            // The multipliers are read once here, when the model is constructed.
            double[] multipliers = MonthlyMultiplierManager.ToDoubleArray();

            DailyMonthlyMultiplierGraphUnitizedField monthlyField
                = new DailyMonthlyMultiplierGraphUnitizedField(
                    "MonthlyMultiplierUnitizedField");
 
            monthlyField.SetValues(SetValuesOperation.Modify,
                                   multipliers);

            // Multiplier values go on the left axis and are formatted with the FixedSix numeric
            // formatter, looked up by name from the presentation manager.
            DailyMonthlyMultiplierGraphUnitizedFieldDefinition monthlyFieldDefinition
             = new DailyMonthlyMultiplierGraphUnitizedFieldDefinition(AxisType.LeftAxis,
                                                                      this,
                                                                      monthlyField, 
                   NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix)]);

            // Twelve localized month names, January first; the label field keeps this order for
            // the bottom axis.
            string[] monthNames = new string[]{TextManager.Current["January"],
                                               TextManager.Current["February"],
                                               TextManager.Current["March"], 
                                               TextManager.Current["April"],
                                               TextManager.Current["May"], 
                                               TextManager.Current["June"],
                                               TextManager.Current["July"], 
                                               TextManager.Current["August"],
                                               TextManager.Current["September"],
                                               TextManager.Current["October"],
                                               TextManager.Current["November"],
                                               TextManager.Current["December"]};

            DailyMonthlyLabelGraphField monthlyLabelField
                = new DailyMonthlyLabelGraphField("MonthlyLabelGraphField");

            monthlyLabelField.SetValues(SetValuesOperation.Modify,
                                        monthNames);

            // Passing false marks this label definition as monthly, and GetValues hands that flag
            // on to the label field.
            DailyMonthlyMultiplierGraphFieldDefinition monthFieldDefinition
                   = new DailyMonthlyMultiplierGraphFieldDefinition(AxisType.BottomAxis,
                                                                    this,
                                                                    monthlyLabelField,
                                                                    false);

            // One line series ties the multiplier definition (values) to the month definition
            // (axis labels) and is titled with the localized monthly series label.
            AddGraphSeriesModelAndSetFieldDef(ChartType.Line, 
                                              Syrofen.Support.Support.TextManager.Current["MonthlyPatternGraphSeriesLabel"], 
                                              monthlyFieldDefinition, 
                                              monthFieldDefinition);
        }

        private MonthlyMultiplierElementManager MonthlyMultiplierManager => m_managerMonthlyMultipliers;

        #region Fields

        private MonthlyMultiplierElementManager m_managerMonthlyMultipliers;

        #endregion
    }
}
