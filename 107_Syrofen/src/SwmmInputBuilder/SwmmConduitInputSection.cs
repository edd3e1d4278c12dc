/*
 * Defines the conduits table: a three-line header and nine fields in the header's column order,
 * from name and end nodes through length, Manning n, inlet and outlet heights, and initial and
 * maximum flow.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmConduitInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string INLET_NODE = "InletNode";
        public const string OUTLET_NODE = "OutletNode";
        public const string LENGTH = "Length";
        public const string MANNING_N = "ManningN";
        public const string INLET_HEIGHT = "InletHeight";
        public const string OUTLET_HEIGHT = "OutletHeight";
        public const string INIT_FLOW = "InitFlow";
        public const string MAX_FLOW = "MaximumFlow";

        public SwmmConduitInputSection() : base(SwmmSectionNames.CONDUITS) {}

        protected override void InitializeHeader()
        {
            SectionHeader = ";;          Inlet     Outlet             Manning   Inlet     Outlet   Init   Max.\n";
            SectionHeader += ";;Name      Node      Node      Length   N         Height    Height   Flow   Flow    \n";
            SectionHeader += ";;------------------------------------------------------------------------------------------------------------\n";
        }

        /// <summary>
        /// Defaults are a length of 400 (metres or feet), a Manning n of 0.01, and 0 for the
        /// heights and flows. Flows pair litres per second with cubic feet per second, and the name
        /// and nodes have no default.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(INLET_NODE);
            AddField(OUTLET_NODE);
            AddField(LENGTH, "400", Unit.Meters, Unit.Feet);
            AddField(MANNING_N, "0.01");
            AddField(INLET_HEIGHT, "0", Unit.Meters, Unit.Feet);
            AddField(OUTLET_HEIGHT, "0", Unit.Meters, Unit.Feet);
            AddField(INIT_FLOW, "0", Unit.LitersPerSecond, Unit.CubicFeetPerSecond);
            AddField(MAX_FLOW, "0", Unit.LitersPerSecond, Unit.CubicFeetPerSecond);
        }
    }
}
