/*
 * Defines the PUMPS table section, with seven fields per pump, no header text, and constants for
 * pump curve types and initial status.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmPumpsInputAdapter : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string INLET_NODE = "InletNode";
        public const string OUTLET_NODE = "OutletNode";
        public const string PUMP_CURVE = "PumpCurve";
        public const string INITIAL_STATUS = "InitialStatus";
        public const string START_UP_DEPTH = "StartUpDepth";
        public const string SHUT_OFF_DEPTH = "ShutOffDepth";
        public const string PUMP_TYPE_TYPE1 = "TYPE1";
        public const string PUMP_TYPE_TYPE2 = "TYPE2";
        public const string PUMP_TYPE_TYPE3 = "TYPE3";
        public const string PUMP_TYPE_TYPE4 = "TYPE4";
        /// <summary>
        /// Initial status has ON and OFF defined for it; InitializeFields defaults it to ON.
        /// </summary>
        public const string INITIAL_STATUS_ON = "ON";
        public const string INITIAL_STATUS_OFF = "OFF";
        #endregion Constants
        
        public SwmmPumpsInputAdapter()
            : base("PUMPS")
        {
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            // Name and both nodes are added with no default.
            AddField(NAME);
            AddField(INLET_NODE);
            AddField(OUTLET_NODE);
            // Pump curve defaults to "*" rather than to an empty string.
            AddField(PUMP_CURVE, "*");
            AddField(INITIAL_STATUS, INITIAL_STATUS_ON);
            // Start-up and shut-off depths default to "0" and convert between meters and feet.
            AddField(START_UP_DEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(SHUT_OFF_DEPTH, "0", Unit.Meters, Unit.Feet);
        }        
    }
}
