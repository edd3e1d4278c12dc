/*
 * Turns a scenario id into one row of display strings for energy costs. Subclasses supply the pump
 * and turbine values (typically through GetResultValue), how the two combine into a net value, the
 * storage unit and which formatter to use. The base class formats all three values into a
 * RowResult. The formatter is resolved inside the base constructor through the abstract
 * RowFormatter, so a subclass override runs before that subclass's constructor body and must not
 * rely on its own fields.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class RowResult
    {
        public RowResult(string pump, string turbine, string net)
        {
            PumpResult = pump;
            TurbineResult = turbine;
            NetResult = net;
        }
        public string PumpResult { get; private set; }
        public string TurbineResult { get; private set; }
        public string NetResult { get; private set; }
    }

    public abstract class EnergyCostsScenarioTabRowModelBase
    {
        private IDomainDataSet _DataSet;
        private NumericFormatter _Formatter;

        /// <summary>
        /// Looked up from the current text manager each time an instance is created.
        /// </summary>
        private string NAValue = TextManager.Current["notAvailable_short"];

        public abstract string RowLabel { get; }
        public abstract Unit StorageUnit { get; }
        protected abstract StandardNumericFormatters RowFormatter { get; }
        protected abstract double GetPumpResult(int scenarioID);
        protected abstract double GetTurbineResult(int scenarioID);
        protected abstract double GetNetResult(double pumpResult, double turbineResult);


        public EnergyCostsScenarioTabRowModelBase(IDomainDataSet dataSet, NumericPresentationManager npm)
        {
            _DataSet = dataSet;
            InitializeFormatter(npm);
        }

        private void InitializeFormatter(NumericPresentationManager npm)
        {
            string fmtName = NumericFormatterLibrary.GetNumericFormatterName(RowFormatter);
            _Formatter = npm[fmtName];
        }

        public NumericFormatter CurrentNumericFormatter
        {
            get { return _Formatter; }
        }

        public RowResult GetRowResultForScenarioID(int scenarioID)
        {
            double pump = GetPumpResult(scenarioID);
            double turbine = GetTurbineResult(scenarioID);
            // The net value is combined from the raw doubles, before any formatting.
            double net = GetNetResult(pump, turbine);
            return new RowResult(ValToString(pump), ValToString(turbine), ValToString(net));
        }

        private string ValToString(double val)
        {
            // NaN and an exact zero both display as the not-available text, so a computed cost of
            // 0 looks the same as a missing one.
            if (double.IsNaN(val) || 0 == val)
            {
                return NAValue;
            }
            // Interprets the value as being in StorageUnit and lets the formatter produce its
            // display string.
            return _Formatter.StringFromDoubleUnit(val, StorageUnit);
        }

        protected double GetResultValue(int scenarioID, string fieldName)
        {
            // The field is looked up by name under the energy cost engine on every call, and the
            // cast throws if that field is not unitized.
            IUnitizedField resultField = (IUnitizedField)_DataSet.ScenarioManager.ResultField(fieldName, "EnergyCostEngine");
						// A scenario id of 0 or below yields 0, which ValToString then shows as
						// not available.
						if (scenarioID >0) {
							return resultField.GetDoubleValue (scenarioID);						
						}
						return 0L;        
        }
    }
}
