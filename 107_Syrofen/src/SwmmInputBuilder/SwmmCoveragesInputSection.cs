/*
 * Defines the coverages table with no header: subcatchment, land use and percent, none of which
 * has a default or a unit.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmCoveragesInputSection : SwmmInputTableSectionRegular
    {
        public const string SUBCATCHMENT = "Subcatchment";
        public const string LANDUSE = "LandUse";
        public const string PERCENT = "Percent";

        public SwmmCoveragesInputSection() : base(SwmmSectionNames.COVERAGES) {}

        protected override void InitializeHeader() { }
        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);
            AddField(LANDUSE);
            AddField(PERCENT);
        }
    }
}
