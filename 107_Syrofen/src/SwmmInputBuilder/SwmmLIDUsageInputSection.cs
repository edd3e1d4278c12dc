/*
 * Defines the LID_USAGE table section, which places an LID control in a subcatchment through ten
 * fields with string defaults, several of them with SI and US units for conversion.
 * InitializeHeader sets nothing, so this class adds no column header text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDUsageInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string SUBCATCHMENT = "Subcatchment";
        public const string LID_CONTROL = "LIDControl";
        public const string NUMBER = "Number";
        public const string AREA = "Area";
        public const string WIDTH = "Width";
        public const string INIT_SATUR = "InitSatur";
        public const string FROM_IMP = "FromImp";
        public const string TO_PERV = "ToPerv";
        public const string REPORT_FILE = "ReportFile";
        public const string DRAIN_TO = "DrainTo";
        #endregion Constants

        public SwmmLIDUsageInputSection()
            : base("LID_USAGE")
        {            
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT, "");
            // LID control and report file default to "*", while subcatchment and drain-to default
            // to an empty string.
            AddField(LID_CONTROL, "*");
            AddField(NUMBER, "0");
            // Area converts between square meters and square feet, and width between meters and
            // feet, depending on the unit system.
            AddField(AREA, "0", Unit.SquareMeters, Unit.SquareFeet);
            AddField(WIDTH, "0", Unit.Meters, Unit.Feet);
            AddField(INIT_SATUR, "0", Unit.PercentPercent, Unit.PercentPercent);
            AddField(FROM_IMP, "0", Unit.PercentPercent, Unit.PercentPercent);
            AddField(TO_PERV, "0");
            AddField(REPORT_FILE, "*");
            AddField(DRAIN_TO, "");
        }
    }
}
