/*
 * Describes the subarea table: the constructor binds it to SwmmSectionNames.SUBAREAS, and
 * InitializeFields registers the subcatchment name and its surface parameters with defaults; no
 * header text is set.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmSubareasInputSection : SwmmInputTableSectionRegular
    {
        public const string SUBCATCHMENT = "Subcatchment";
        public const string N_IMPERV = "NImperv";
        public const string N_PERV = "NPerv";
        public const string S_IMPERV = "SImperv";
        public const string S_PERV = "SPerv";
        public const string PCT_ZERO = "pctZero";
        public const string ROUTE_TO = "RouteTo";
        public const string PERCENT_ROUTED = "PctRouted";
        /// <summary>
        /// used for the route to field
        /// </summary>
        public const string ROUTE_TO_OUTLET = "OUTLET";
        public const string ROUTE_TO_IMPERVIOUS = "IMPERVIOUS";
        public const string ROUTE_TO_PERVIOUS = "PERVIOUS";

        public SwmmSubareasInputSection()
            : base(SwmmSectionNames.SUBAREAS)
        {
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);
            AddField(N_IMPERV,"0");
            AddField(N_PERV,"0");
            // Depression storage fields take millimetres or inches, while the two N values carry
            // no unit.
            AddField(S_IMPERV, "0",Unit.Millimeters,Unit.Inches);
            AddField(S_PERV,"0",Unit.Millimeters,Unit.Inches);
            AddField(PCT_ZERO,"0",Unit.PercentPercent,Unit.PercentPercent);
            // By default runoff goes to OUTLET with PctRouted 100, that is all of it; IMPERVIOUS
            // and PERVIOUS are the other ROUTE_TO choices.
            AddField(ROUTE_TO,ROUTE_TO_OUTLET);
            AddField(PERCENT_ROUTED,"100",Unit.PercentPercent,Unit.PercentPercent);            
        }

        protected override void InitializeHeader()
        {
        }
    }
}
