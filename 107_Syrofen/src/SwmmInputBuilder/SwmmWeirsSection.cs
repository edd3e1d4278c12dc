using System;

using Syrofen.Support.Units;


namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// This class represents the weir section in the EPA SWMM Input File.
    /// </summary>
    public class SwmmWeirsSection : SwmmInputTableSectionRegular
    {
        /// <summary>
        /// Name Field
        /// </summary>
        public const string NAME = "Name";

        /// <summary>
        /// Inlet Node Field.
        /// </summary>
        public const string INLET_NODE = "InletNode";

        /// <summary>
        /// Outlet Node Field.
        /// </summary>
        public const string OUTLET_NODE = "OutletNode";

        /// <summary>
        /// Weir Type Field.
        /// </summary>
        public const string WEIR_TYPE = "Type";
        /// <summary>
        /// Weir Type TRANSVERSE.
        /// </summary>
        public const string WEIR_TYPE_TRANSVERSE = "TRANSVERSE";
        /// <summary>
        /// Weir Type SIDEFLOW
        /// </summary>
        public const string WEIR_TYPE_SIDEFLOW = "SIDEFLOW";
        /// <summary>
        /// Weir Type V-NOTCH.
        /// </summary>
        public const string WEIR_TYPE_VNOTCH = "V-NOTCH";
        /// <summary>
        /// Weir Type TRAPEZOIDAL.
        /// </summary>
        public const string WEIR_TYPE_TRAPEZOIDAL = "TRAPEZOIDAL";
        /// <summary>
        /// Weir Type ROADWAY.
        /// </summary>
        public const string WEIR_TYPE_ROADWAY = "ROADWAY";

        /// <summary>
        /// Crest Height Field.
        /// </summary>
        public const string CREST_HEIGHT = "Invert";

        /// <summary>
        /// Discharge Coefficient Field.
        /// </summary>
        public const string DISCHARGE_COEFFICIENT = "DischargeCoefficient";

        /// <summary>
        /// Side Discharge Coefficient Field.
        /// </summary>
        public const string SIDE_DISCHARGE_COEFFICIENT = "SideDischargeCoefficient";

        /// <summary>
        /// Flap Gate Field.
        /// </summary>
        public const string FLAP_GATE = "FlapGate";

        /// <summary>
        /// Flap Gate, Yes.
        /// </summary>
        public const string FLAP_GATE_YES = "YES";
        /// <summary>
        /// Flap Gate, No.
        /// </summary>
        public const string FLAP_GATE_NO = "NO";

        /// <summary>
        /// End Coefficient.
        /// </summary>
        public const string END_COEFF = "EndCoeff";

        /// <summary>
        /// End Contraction.
        /// </summary>
        public const string END_CONTRACTION = "EndContraction";

        /// <summary>
        /// Weir Can Surcharge.
        /// </summary>
        public const string WEIR_CAN_SURCHARGE = "WeirCanSurcharge";

        /// <summary>
        /// Weir Can Surcharge, YES.
        /// </summary>
        public const string WEIR_CAN_SURCHARGE_YES = "YES";
        /// <summary>
        /// Weir Can Surcharge, NO.
        /// </summary>
        public const string WEIR_CAN_SURCHARGE_NO = "NO";

        /// <summary>
        /// WEIR_TYPE Road Width.
        /// </summary>
        public const string WEIR_TYPE_ROADWIDTH = "WeirRoadWidth";
        /// <summary>
        /// WEIR_TYPE RoadSurface.
        /// </summary>
        public const string WEIR_TYPE_ROADSURFACE = "WeirRoadSurface";
        /// <summary>
        /// WEIR_TYPE_ROADSURFACE PAVED.
        /// </summary>
        public const string WEIR_TYPE_ROADSURFACE_PAVED = "PAVED";
        /// <summary>
        /// WEIR_TYPE_ROADSURFACE GRAVEL.
        /// </summary>
        public const string WEIR_TYPE_ROADSURFACE_GRAVEL = "GRAVEL";



        /// <summary>
        /// Ctor
        /// </summary>
        public SwmmWeirsSection()
            : base("WEIRS")
        {
        }

        /// <summary>
        /// This method initializes the input header for the section.
        /// </summary>
        protected override void InitializeHeader()
        {
        }
        /// <summary>
        /// This method initializes the input fields for this section.
        /// </summary>
        protected override void InitializeFields()
        {
            // Fields are added in the column order the WEIRS table is written in, so reordering
            // these calls reorders the output columns.
            AddField(NAME);
            AddField(INLET_NODE);
            AddField(OUTLET_NODE);
            AddField(WEIR_TYPE);
            // Crest height is held in meters and written in feet when the file uses US units; the
            // default is zero.
            AddField(CREST_HEIGHT, "0", Unit.Meters, Unit.Feet);
            // Both discharge coefficients default to an empty string, so a row that never sets
            // them leaves those columns blank.
            AddField(SIDE_DISCHARGE_COEFFICIENT, "", Unit.SideWeirCoefficientSi, Unit.SideWeirCoefficientUs);
            AddField(DISCHARGE_COEFFICIENT, "", Unit.WeirCoefficientSi, Unit.WeirCoefficientUs);
            AddField(FLAP_GATE, FLAP_GATE_NO);
            // End contractions are a plain count and carry no unit pair, so no conversion is
            // applied.
            AddField(END_CONTRACTION, "0");
            // The end coefficient converts with the same units as the main discharge coefficient.
            AddField(END_COEFF, "0", Unit.WeirCoefficientSi, Unit.WeirCoefficientUs);
            // The default reuses the flap gate "NO" text, which has the same value as
            // WEIR_CAN_SURCHARGE_NO.
            AddField(WEIR_CAN_SURCHARGE, FLAP_GATE_NO);

            // Road width and road surface apply to roadway weirs, but every row gets a column for
            // them with a default of zero width on a paved surface.
            AddField(WEIR_TYPE_ROADWIDTH, "0", Unit.Meters, Unit.Feet);

            AddField(WEIR_TYPE_ROADSURFACE, WEIR_TYPE_ROADSURFACE_PAVED);
        }
    }
}
