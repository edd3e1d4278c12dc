/*
 * Declares the column layout of the "H2S_Node" table section. It has a name column, four numeric
 * columns in milligrams per litre, per hour and Celsius, and three unitless loss columns; every
 * numeric column defaults to "0".
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class H2SNodeSwmmInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string H2S = "H2S";//Sulfide
        public const string BOD = "BOD";
        public const string RATE = "RRate";//BODRate
        public const string TEMPERATURE = "Temp";//Temperature

        public const string LOSSTYPE = "LoseType";
        public const string LOSSDATA1 = "LoseData1"; //Pipe Length
        public const string LOSSDATA2 = "LoseData2"; //Slope
        #endregion

        public H2SNodeSwmmInputSection()
            : base("H2S_Node")
        {
        }

        #region SwmmInputTableSectionRegular Implementation
        protected override void InitializeHeader()
        {
            //SwmmInputDataManager will write it out automatically
        }

        protected override void InitializeFields()
        {
            // Only the name column has no default and no units given here; every other column
            // repeats one unit in both unit positions.
            AddField(NAME);
            AddField(H2S, "0", Unit.MilligramsPerLiter, Unit.MilligramsPerLiter);
            AddField(BOD, "0", Unit.MilligramsPerLiter, Unit.MilligramsPerLiter);
            AddField(RATE, "0", Unit.PerHour, Unit.PerHour);
            AddField(TEMPERATURE, "0", Unit.Celsius, Unit.Celsius);

            // The loss type is stored as a unitless number defaulting to "0", alongside the two
            // loss data values.
            AddField(LOSSTYPE, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(LOSSDATA1, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(LOSSDATA2, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
        }
        #endregion
    }
}
