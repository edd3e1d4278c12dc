/*
 * Defines the LOSSES table section for per-link loss values, with a two-line column header and six
 * fields.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLossesInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string LINK = "Link";
        public const string INLET = "Inlet";
        public const string OUTLET = "Outlet";
        public const string AVERAGE = "Average";
        public const string FLAP_GATE = "FlapGate";
        public const string FLAP_GATE_YES = "YES";
        public const string FLAP_GATE_NO = "NO";
        public const string SEEP_RATE = "SeepRate";
        #endregion Constants

        public SwmmLossesInputSection()
            : base("LOSSES")
        {            
        }

        protected override void InitializeHeader()
        {            
            // Both lines start with ";;", the comment marker in SWMM input files, so the header is
            // read as comment text; the second line is a dashed rule under the captions.
            SectionHeader = ";;Link             Inlet      Outlet     Average    Flap Gate   SeepRate\n";
            SectionHeader += ";;----------------------------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(LINK);
            AddField(INLET, "0");
            AddField(OUTLET, "0");
            AddField(AVERAGE, "0");
            // Flap gate defaults to FLAP_GATE_NO; FLAP_GATE_YES is the other value defined for it.
            AddField(FLAP_GATE, FLAP_GATE_NO);
            // Only seep rate converts, between liters per second and cubic feet per second.
            AddField(SEEP_RATE, "0", Unit.LitersPerSecond, Unit.CFS);            
        }
        
    }
}
