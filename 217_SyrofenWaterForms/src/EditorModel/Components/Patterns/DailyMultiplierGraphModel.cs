/*
 * Builds a one-series line graph of a daily multiplier pattern. The constructor stores the element
 * manager and then builds the fields. The manager's multipliers become a unitized field on the
 * left axis. Localized Monday-to-Sunday names become a label field on the bottom axis. Both field
 * definitions are then handed to a single line series.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Mixed;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class DailyMultiplierGraphModel : GraphModelBase
    {
        public DailyMultiplierGraphModel(Syrofen.Framework.Manager.NumericPresentationManager npm,
                                         DailyMultiplierElementManager dailyMultiplierManager)
            : base(npm)
        {
            // The manager must be stored before InitializeFieldDefinitions runs, because that
            // method reads it through the DailyMultiplierManager property.
            m_managerDailyMultipliers = dailyMultiplierManager;

            InitializeFieldDefinitions();
        }

        private void InitializeFieldDefinitions()
        {
            // The multipliers are read once here, when the model is constructed.
            double[] multipliers = DailyMultiplierManager.ToDoubleArray();

            DailyMonthlyMultiplierGraphUnitizedField dailyField
                = new DailyMonthlyMultiplierGraphUnitizedField(
                    "DailyMultiplierUnitizedField");

            dailyField.SetValues(SetValuesOperation.Modify,
                                 multipliers);

            // The values go on the left axis and are formatted with the FixedSix numeric
            // formatter, looked up by name from the presentation manager.
            DailyMonthlyMultiplierGraphUnitizedFieldDefinition dailyFieldDefinition
                = new DailyMonthlyMultiplierGraphUnitizedFieldDefinition(AxisType.LeftAxis,
                                                                         this,
                                                                         dailyField,
                                     NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix)]);

            // Seven localized day names, Monday first; the label field keeps this order for the
            // bottom axis.
            string[] dayNames = new string[]{TextManager.Current["Monday"],
                                             TextManager.Current["Tuesday"],
                                             TextManager.Current["Wednesday"],
                                             TextManager.Current["Thursday"],
                                             TextManager.Current["Friday"],
                                             TextManager.Current["Saturday"],
                                             TextManager.Current["Sunday"]};

            DailyMonthlyLabelGraphField dailyLabelField
                = new DailyMonthlyLabelGraphField("DailyLabelGraphField");

            dailyLabelField.SetValues(SetValuesOperation.Modify,
                                      dayNames);

            // Passing true marks this label definition as daily, and GetValues hands that flag on
            // to the label field.
            DailyMonthlyMultiplierGraphFieldDefinition dayFieldDefinition
               = new DailyMonthlyMultiplierGraphFieldDefinition(AxisType.BottomAxis,
                                                                this,
                                                                dailyLabelField,
                                                                true);

            // One line series ties the multiplier definition (values) to the day definition (axis
            // labels) and is titled with the localized daily series label.
            AddGraphSeriesModelAndSetFieldDef(ChartType.Line, 
                                              Syrofen.Support.Support.TextManager.Current["DailyPatternGraphSeriesLabel"], 
                                              dailyFieldDefinition, 
                                              dayFieldDefinition);
        }

        private DailyMultiplierElementManager DailyMultiplierManager => m_managerDailyMultipliers;

        #region Fields

        private DailyMultiplierElementManager m_managerDailyMultipliers;

        #endregion
    }
}
