/*
 * Defines the OPTIONS section. Constants name each option key and the text values some keys take.
 * InitializeFields registers the default options as string fields, and the constructor appends two
 * extra fields when extended data is supported. Fields given SI and US units can be set through
 * the base class's converting SetValue; the others hold plain text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmOptionsSection : SwmmOptionsBaseInputSection
    {
        #region Flow Routing
        //********** Flow Routing Options **********

        public const string FLOW_UNITS = "FLOW_UNITS";
        /// <summary>
        /// These are the text values defined for FLOW_UNITS; InitializeFields defaults the field to
        /// FLOW_UNITS_CFS.
        /// </summary>
        public const string FLOW_UNITS_CFS = "CFS";
        public const string FLOW_UNITS_CMS = "CMS";
        public const string FLOW_UNITS_LPS = "LPS";

        public const string INFILTRATION = "INFILTRATION";
        /// <summary>
        /// Infiltration method values; the default is HORTON.
        /// </summary>
        public const string INFILTRATION_HORTON = "HORTON";
        public const string INFILTRATION_GREENAMPT = "GREEN_AMPT";
        public const string INFILTRATION_CURVENUMBER = "CURVE_NUMBER";
        public const string INFILTRATION_HORTON_MODIFIED = "MODIFIED_HORTON";
        public const string INFILTRATION_GREENAMPT_MODIFIED = "MODIFIED_GREEN_AMPT";

        public const string FLOW_ROUTING = "FLOW_ROUTING";
        /// <summary>
        /// Routing method values; InitializeFields picks DYNWAVE.
        /// </summary>
        public const string FLOW_ROUTING_KW = "KINWAVE";
        public const string FLOW_ROUTING_DW = "DYNWAVE";
        public const string FLOW_ROUTING_UF = "STEADY";

        //********** DATES **********
        public const string START_DATE = "START_DATE";
        /// <summary>
        /// Date and time keys for the simulation window and the reporting start; their defaults are
        /// plain text with no unit pair.
        /// </summary>
        public const string START_TIME = "START_TIME";
        public const string REPORT_START_DATE = "REPORT_START_DATE";
        public const string REPORT_START_TIME = "REPORT_START_TIME";
        public const string END_DATE = "END_DATE";
        public const string END_TIME = "END_TIME";
        public const string DRY_DAYS = "DRY_DAYS";

        //********** TIME STEPS **********
        public const string WET_STEP = "WET_STEP";
        /// <summary>
        /// Step lengths are kept as clock-style text rather than as numbers with units.
        /// </summary>
        public const string DRY_STEP = "DRY_STEP";
        public const string ROUTING_STEP = "ROUTING_STEP";

        public const string REPORT_STEP = "REPORT_STEP";

        // Dynamic Wave Flow Routing Options
        public const string ALLOW_PONDING = "ALLOW_PONDING";
        /// <summary>
        /// INERTIAL_DAMPING has the three values below defined for it, and PARTIAL is its default.
        /// </summary>
        public const string INERTIAL_DAMPING = "INERTIAL_DAMPING";
        public const string INERTIAL_DAMPING_PARTIAL = "PARTIAL";
        public const string INERTIAL_DAMPING_NONE = "NONE";
        public const string INERTIAL_DAMPING_FULL = "FULL";
        public const string VARIABLE_STEP = "VARIABLE_STEP";
        public const string LENGTHENING_STEP = "LENGTHENING_STEP";
        public const string MIN_SURFAREA = "MIN_SURFAREA";
        public const string COMPATIBILITY = "COMPATIBILITY";
        public const string COMPATIBILITY_SWMM5 = "5";
        public const string COMPATIBILITY_SWMM4 = "4";
        public const string COMPATIBILITY_SWMM3 = "3";

        //********** MONTHLY ANALYSIS ********** 
        public const string SWEEP_START = "SWEEP_START";
        public const string SWEEP_END = "SWEEP_END";

        //********** ROUTING OPTIONS **********
        public const string FORCE_MAIN_EQUATION = "FORCE_MAIN_EQUATION";
        /// <summary>
        /// Force-main equation values; the default is H-W.
        /// </summary>
        public const string FORCE_MAIN_EQUATION_HW = "H-W";
        public const string FORCE_MAIN_EQUATION_DW = "D-W";
        public const string NORMAL_FLOW_LIMITED = "NORMAL_FLOW_LIMITED";
        /// <summary>
        /// Normal-flow limiting values; the default is BOTH.
        /// </summary>
        public const string NORMAL_FLOW_LIMITED_BOTH = "BOTH";
        public const string NORMAL_FLOW_LIMITED_SLOPE = "SLOPE";
        public const string NORMAL_FLOW_LIMITED_FROUDE = "FROUDE";
        public const string MIN_SLOPE = "MIN_SLOPE";        
        public const string SKIP_STEADY_STATE = "SKIP_STEADY_STATE";
        public const string TEMPDIR = "TEMPDIR";                    
        /// <summary>
        /// INLET_AND_HEC22 and H2S_RUN are added only by InitializeCalcFields, and only when
        /// extended data is supported.
        /// </summary>
        public const string INLET_AND_HEC22 = "INLET_AND_HEC22";    
        public const string H2S_RUN = "H2S_RUN";
        #endregion Flow Routing     

        #region Hydrology
        //********** Hydrology Options **********        
                
        public const string MAX_TRIALS = "MAX_TRIALS";
        public const string HEAD_TOLERANCE = "HEAD_TOLERANCE";
        public const string SYS_FLOW_TOL = "SYS_FLOW_TOL";                
        public const string LAT_FLOW_TOL = "LAT_FLOW_TOL";        

        //********** Variable Time Step **********      
        public const string MINIMUM_STEP = "MINIMUM_STEP";                        

        //********** Parallel Processing Options **********     
        public const string THREADS = "THREADS";
        #endregion Hydrology

        /// <summary>
        /// supportsExtendedData only controls whether the two extended fields are appended.
        /// </summary>
        public SwmmOptionsSection(bool supportsExtendedData)
            : base("OPTIONS")
        {
            // This runs after the base constructor has returned, so the extended fields come after
            // whatever the base set up.
            InitializeCalcFields(supportsExtendedData);
        }

        private void InitializeCalcFields(bool supportsExtendedData)
        {
            #region Extended Data
            if (supportsExtendedData)
            {
                // The extended default is one space-separated string stored as a single field
                // value; it is not split into numbers.
                AddField(INLET_AND_HEC22, "0.5 0 0.5 -0.05 -0.05 0 0 -0.05 -0.85 -0.25 -0.93 -0.6 -0.98");
                AddField(H2S_RUN, "0");
            }
            #endregion Extended Data
        }
        #region Overrides of SwmmInputTable

        protected override void InitializeFields()
        {
            #region Flow Routing
            //********** Flow Routing Options **********
            AddField(FLOW_UNITS, FLOW_UNITS_CFS);
            AddField(INFILTRATION, INFILTRATION_HORTON);
            AddField(FLOW_ROUTING, FLOW_ROUTING_DW);
            
            //********** DATES **********
            AddField(START_DATE, "2/11/2004");
            // Start, report-start and end defaults are strings with no unit pair, so they are not
            // candidates for the converting SetValue.
            AddField(START_TIME, "12:00:00 PM");
            AddField(REPORT_START_DATE, "2/11/2004");
            AddField(REPORT_START_TIME, "12:00:00 PM");
            AddField(END_DATE, "2/12/2004");
            AddField(END_TIME, "12:00:00 PM");
            AddField(SWEEP_START, "1/1");
            AddField(SWEEP_END, "12/31");
            // DRY_DAYS uses Unit.Days for both SI and US, so either unit system gives the same
            // target unit.
            AddField(DRY_DAYS, "0", Unit.Days, Unit.Days);

            //********** TIME STEPS **********
            AddField(WET_STEP, "12:15:00 PM");
            AddField(DRY_STEP, "1:00:00 AM");
            AddField(ROUTING_STEP, "00:05:00 PM");

            AddField(REPORT_STEP, "00:15:00 PM");

            // Dynamic Wave Flow Routing Options
            AddField(ALLOW_PONDING, "YES");
            AddField(INERTIAL_DAMPING, INERTIAL_DAMPING_PARTIAL);
            // Variable and lengthening steps use seconds in both unit systems.
            AddField(VARIABLE_STEP, "0", Unit.Seconds, Unit.Seconds);
            AddField(LENGTHENING_STEP, "0", Unit.Seconds, Unit.Seconds);
            // MIN_SURFAREA is the only dynamic-wave option here whose unit differs by system:
            // square meters or square feet.
            AddField(MIN_SURFAREA, "0", Unit.SquareMeters, Unit.SquareFeet);
            AddField(NORMAL_FLOW_LIMITED, NORMAL_FLOW_LIMITED_BOTH);

            //********** ROUTING OPTIONS **********
            AddField(FORCE_MAIN_EQUATION, FORCE_MAIN_EQUATION_HW);            
            // MIN_SLOPE is in percent slope in both unit systems.
            AddField(MIN_SLOPE, "0", Unit.PercentSlope, Unit.PercentSlope);
            AddField(SKIP_STEADY_STATE, "NO");
            // TEMPDIR defaults to an empty string.
            AddField(TEMPDIR, "");
            #endregion Flow Routing

            #region Hydrology
            //********** Hydrology Options **********
            AddField(MAX_TRIALS, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            // HEAD_TOLERANCE is the only hydrology option whose unit differs by system (meters or
            // feet); the flow tolerances stay in percent, and trials and threads are unitless.
            AddField(HEAD_TOLERANCE, "0", Unit.Meters, Unit.Feet);
            AddField(SYS_FLOW_TOL, "0", Unit.PercentPercent, Unit.PercentPercent);
            AddField(LAT_FLOW_TOL, "0", Unit.PercentPercent, Unit.PercentPercent);            

            //********** Variable Time Step **********      
            AddField(MINIMUM_STEP, "0", Unit.Seconds, Unit.Seconds);

            //********** Parallel Processing Options **********     
            AddField(THREADS, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            #endregion Hydrology
        }
        #endregion Overrides of SwmmInputTable
    }
}
