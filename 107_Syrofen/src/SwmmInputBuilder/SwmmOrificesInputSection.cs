/*
 * Defines the ORIFICES table section, with eight fields per orifice and no header text set.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmOrificesInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string INLET_NODE = "InletNode";
        public const string OUTLET_NODE = "OutletNode";
        public const string TYPE = "Type";
        public const string TYPE_SIDE = "SIDE";
        public const string TYPE_BOTTOM = "BOTTOM";
        public const string INVERT_HEIGHT = "Invert";
        public const string DISCHARGE_COEFFICIENT = "Coefficient";
        public const string TIME_OPEN_CLOSE = "TimeOpenClose";
        public const string FLAP_GATE = "FlapGate";
        public const string FLAP_GATE_YES = "YES";
        public const string FLAP_GATE_NO = "NO";
        #endregion

        public SwmmOrificesInputSection()
            : base("ORIFICES")
        {           
        }

        protected override void InitializeHeader()
        {            
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(INLET_NODE);
            AddField(OUTLET_NODE);
            AddField(TYPE);
            // Invert defaults to an empty string and converts between meters and feet.
            AddField(INVERT_HEIGHT, string.Empty, Unit.Meters, Unit.Feet);
            AddField(DISCHARGE_COEFFICIENT);
            // Flap gate gets no explicit default. FLAP_GATE_YES and FLAP_GATE_NO are the values
            // defined for it, and TYPE_SIDE and TYPE_BOTTOM are the ones defined for Type.
            AddField(FLAP_GATE);
            // Open/close time defaults to "0" and uses hours in both unit systems; it is added
            // last, after the flap gate.
            AddField(TIME_OPEN_CLOSE, "0", Unit.Hours, Unit.Hours);
        }
        
    }
}
