/*
 * Defines the OUTLETS table section. It has a three-line commented header, eight fields per
 * outlet, and constants for the outlet type and flap gate text values.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmOutletInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string INLET_NODE = "InletNode";
        public const string OUTLET_NODE = "OutletNode";
        /// <summary>
        /// The outflow height field is labelled "Invert", so lookups by label must use that text.
        /// </summary>
        public const string OUTFLOW_HEIGHT = "Invert";
        public const string OUTLET_TYPE = "OutletType";
        public const string QCOEFF_QTABLE = "QCoeffQTable";
        public const string QEXPON = "QExpon";
        public const string FLAP_GATE = "FlapGate";

        /// <summary>
        /// The outlet type values pair a curve form with depth or head, plus EQT; OUTLET_TYPE
        /// itself is added with no default.
        /// </summary>
        public const string OUTLET_TYPE_TABULAR_DEPTH = "TABULAR/DEPTH";
        public const string OUTLET_TYPE_FUNCTIONAL_DEPTH = "FUNCTIONAL/DEPTH";
        public const string OUTLET_TYPE_TABULAR_HEAD = "TABULAR/HEAD";
        public const string OUTLET_TYPE_FUNCTIONAL_HEAD = "FUNCTIONAL/HEAD";
        public const string OUTLET_TYPE_EQT = "EQT";

        public const string FLAP_GATE_YES = "YES";
        public const string FLAP_GATE_NO = "NO";
        #endregion Constants

        public SwmmOutletInputSection()
            : base("OUTLETS")
        {          
        }

        protected override void InitializeHeader()
        {
            // Header lines start with ";;" and split each caption over two rows above a dashed
            // rule.
            SectionHeader = ";;                 Inlet            Outlet           Outflow    Discharge  Qcoeff//              Flap\n";
            SectionHeader += ";;Name             Node             Node             Height     Curve      Qtable     Qexpon     Gate\n";
            SectionHeader += ";;---------------------------------------------------------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(INLET_NODE);
            AddField(OUTLET_NODE);
            // Outflow height defaults to an empty string and converts between meters and feet.
            AddField(OUTFLOW_HEIGHT, string.Empty, Unit.Meters, Unit.Feet);
            AddField(OUTLET_TYPE);
            // QCoeff/QTable and QExpon default to empty strings and are marked unitless in both
            // unit systems.
            AddField(QCOEFF_QTABLE, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(QEXPON, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(FLAP_GATE, FLAP_GATE_NO);             
        }               
    }
}
