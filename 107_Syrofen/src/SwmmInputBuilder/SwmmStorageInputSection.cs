/*
 * Describes the storage unit table. The constructor binds it to SwmmSectionNames.STORAGE,
 * InitializeHeader writes three comment lines of column titles, and InitializeFields registers
 * fourteen columns with defaults and unit pairs. Geometry defaults to TABULAR, the form that uses
 * the curve name.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder

{
    public class SwmmStorageInputSection : SwmmInputTableSectionRegular
    {

        public const string NAME = "Name";
        public const string INVERT = "Invert";
        public const string MAXDEPTH = "MaxDepth";
        public const string INIT_DEPTH = "InitDepth";
        public const string GEOMETRY = "Geometry";
        public const string CURVENAME = "CurveName";
        public const string COEFFICIENT = "Coefficient";
        public const string EXPONENT = "Exponent";
        public const string CONSTANT = "Constant";
        public const string PONDED_AREA = "PondedArea";
        public const string EVAP = "Evap";
        public const string SUCTION_HEAD = "SeepSunctionHead";
        public const string CONDUCTIVITY = "SeepConductivity";
        public const string INITIAL_DEFICIT = "SeepInitialDeficit";

        public const string GEOMETRY_FUNCTIONAL = "FUNCTIONAL";
        public const string GEOMETRY_TABULAR = "TABULAR";

        public SwmmStorageInputSection() 
            :base(SwmmSectionNames.STORAGE)
        {
        }

        protected override void InitializeHeader()
        {
            
            // Each header line starts with ;; so SWMM reads it as a comment, and += appends the
            // later lines after the first.
            SectionHeader = ";;          Invert   Max.     Init.\n";
            SectionHeader += ";;Name      Elev.    Depth    Depth    Curve    Name    AreaP    EvapF   SeepRate\n";
            SectionHeader += ";;--------------------------------------------------------------------------------\n";
            
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            // Elevation and depths default to "0" in metres or feet, while the curve and
            // coefficient columns default to empty.
            AddField(INVERT,"0",Unit.Meters,Unit.Feet);
            AddField(MAXDEPTH,"0",Unit.Meters,Unit.Feet);
            AddField(INIT_DEPTH,"0",Unit.Meters,Unit.Feet);
            AddField(GEOMETRY,GEOMETRY_TABULAR);
            AddField(CURVENAME,string.Empty);
            // Coefficient, exponent and constant serve FUNCTIONAL geometry, area as coefficient
            // times depth to the exponent plus constant, and are unitless.
            AddField(COEFFICIENT,string.Empty,Unit.UnitlessUnit,Unit.UnitlessUnit);
            AddField(EXPONENT,string.Empty,Unit.UnitlessUnit,Unit.UnitlessUnit);
            AddField(CONSTANT,string.Empty,Unit.UnitlessUnit,Unit.UnitlessUnit);
            AddField(PONDED_AREA,"0",Unit.SquareMeters,Unit.SquareFeet);
            AddField(EVAP,"0",Unit.UnitlessUnit,Unit.UnitlessUnit);
            // Seepage takes suction head as a depth, conductivity as a rate per hour and initial
            // deficit as a unitless percentage.
            AddField(SUCTION_HEAD,"0",Unit.Millimeters,Unit.Inches);
            AddField(CONDUCTIVITY,"0",Unit.MilliMetersPerHour,Unit.InchesPerHour);
            AddField(INITIAL_DEFICIT,"0",Unit.UnitlessPercent,Unit.UnitlessPercent);
        }



    }
}
