/*
 * Defines the curves table under a two-line header listing name, type, X value and Y value. The
 * CURVE_TYPE_* constants are the values for the type column. TYPE defaults to seven spaces rather
 * than a type name, and name, X and Y have no default.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmCurvesInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string TYPE = "Type";
        public const string X_VALUE = "X-Value";
        public const string Y_VALUE = "Y-Value";


        public const string CURVE_TYPE_RATING = "Rating";
        public const string CURVE_TYPE_STORAGE = "Storage";
        public const string CURVE_TYPE_DIVIDER = "Diversion";

        public SwmmCurvesInputSection() : base(SwmmSectionNames.CURVES) { } 

        protected override void InitializeHeader()
        {
            SectionHeader = ";;Name             Type       X-Value    Y-Value \n";
            SectionHeader += ";;-------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(TYPE, "       ");
            AddField(X_VALUE);
            AddField(Y_VALUE);
        }
    }
}
