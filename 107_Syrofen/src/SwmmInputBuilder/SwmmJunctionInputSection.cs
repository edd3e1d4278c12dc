/*
 * Defines the JUNCTIONS table: a name column, then five numeric columns (invert, three depths and
 * ponded area). Each numeric column defaults to "0" and is declared with its SI unit first and its
 * US unit second, so SetValue writes metres or square metres for SI output and feet or square feet
 * for US output.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmJunctionInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string INVERT = "Invert";
        public const string MAXDEPTH = "MaxDepth";
        public const string INITDEPTH = "InitialDepth";
        public const string SURCHARGEDEPTH = "SurchargeDepth";
        public const string PONDEDAREA = "PondedArea";

        #region Constructors

        public SwmmJunctionInputSection()
            : base("JUNCTIONS")
        {
        }

        #endregion Constructors

        #region Methods

        protected override void InitializeHeader()
        {
            // Three comment lines starting with ;; that label the columns for people reading the
            // file; they are not data.
            SectionHeader = ";;                     Invert     Max.       Init.      Surcharge  Ponded\n";
            SectionHeader += ";;Name             Elev.      Depth      Depth      Depth      Area\n";
            SectionHeader += ";;------------------------------------------------------------------------\n";
        }
        
        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(INVERT, "0", Unit.Meters, Unit.Feet);  //Elevation
            AddField(MAXDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(INITDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(SURCHARGEDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(PONDEDAREA, "0", Unit.SquareMeters, Unit.SquareFeet);
        }
        #endregion Methods
    }
}
