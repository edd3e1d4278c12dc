/*
 * Defines the HYDROGRAPHS table section: a name, a rain gage and a month, then three R, T and K
 * groups, twelve fields in all, with no header text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Hydrograph Input Section
    /// </summary>
    public class SwmmHydrographInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string RAIN_GAGE = "RainGage";
        public const string MONTH = "Month";
        public const string R1 = "R1";
        public const string T1 = "T1";
        public const string K1 = "K1";
        public const string R2 = "R2";
        public const string T2 = "T2";
        public const string K2 = "K2";
        public const string R3 = "R3";
        public const string T3 = "T3";
        public const string K3 = "K3";

        public SwmmHydrographInputSection()
            : base(SwmmSectionNames.HYDROGRAPHS.ToString())
        { }

        protected override void InitializeHeader()
        { }
        protected override void InitializeFields()
        {
            // All fields go through the one-argument AddField, so none gets an explicit default or
            // unit pair; the order is Name, RainGage, Month, then R, T and K for groups 1 to 3.
            AddField(NAME);
            AddField(RAIN_GAGE);
            AddField(MONTH);
            AddField(R1);
            AddField(T1);
            AddField(K1);
            AddField(R2);
            AddField(T2);
            AddField(K2);
            AddField(R3);
            AddField(T3);
            AddField(K3);
        }
    } 
}
