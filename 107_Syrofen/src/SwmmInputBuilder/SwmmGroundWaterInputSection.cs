using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Groundwater Input Section
    /// </summary>
    public class SwmmGroundWaterInputSection : SwmmInputTableSectionRegular
    {
        public const string SUBCATCHMENT = "Subcatchment";
        public const string AQUIFER = "Aquifer";
        public const string NODE = "Node";
        public const string SURF_ELEV = "SurfElev";
        public const string A1 = "A1";
        public const string B1 = "B1";
        public const string A2 = "A2";
        public const string B2 = "B2";
        public const string A3 = "A3";

        public const string SURF_DEPTH = "SurfDepth";
        /// <summary>
        /// The key string is spelled "Cahnnel"; rows must use this exact key, so go through the
        /// constant.
        /// </summary>
        public const string CHANNEL_BOTTOM_HEIGHT = "CahnnelBottomHeight";
        public const string BOTTOM_ELEVATION = "BottomElevation";
        public const string WATER_TABLE__ELEVATION = "WaterTableElevation";
        public const string UNSAT_ZONE__MOISTURE = "UnsatZoneMoisture";


        public SwmmGroundWaterInputSection()
            : base(SwmmSectionNames.GROUNDWATER.ToString())
        { }

        protected override void InitializeHeader()
        {
            SectionHeader = ";;Subcat. Aquifer  Node  Elev  A1  B1  A2   B2  A3  Hsw  Hcb  BEL  WTEL  UZM\n";
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);     //Label of subcatchment this groundwater polygon overlies
            AddField(AQUIFER);          //Label of underlying groundwater aquifer
            AddField(NODE);             //node where lateral groundwater perculation leaves the aquifer
            AddField(SURF_ELEV, String.Empty, Unit.Meters, Unit.Feet);          //surface elevation of the groundwater area (ft or m).
            AddField(A1);               //coefficients “A1” and “B1” of the nonlinear groundwater flow equation, in flow units per foot of head
            AddField(B1);               //see above
            AddField(A2);               //coefficients “A2” and “B2” of the linear groundwater flow equation, in flow units per foot of head (ft or m)
            AddField(B2);               //see above
            AddField(A3);               //exponent of surface area term in the groundwater flow expression.
            AddField(SURF_DEPTH, String.Empty, Unit.Meters, Unit.Feet);      //depth of the soil surface from which evaporation ET can take place (ft or m).
            // An asterisk default marks an optional field as unset while keeping the column order
            // for the fields after it.
            AddField(CHANNEL_BOTTOM_HEIGHT, "*", Unit.Meters, Unit.Feet);        //the initial depth of water in the channel reach above the invert of the node (ft) (preceded by an asterisk to accommodate optional field)
            AddField(BOTTOM_ELEVATION, "*", Unit.Meters, Unit.Feet);            //the elevation of the bottom of the aquifer (ft or m)
            AddField(WATER_TABLE__ELEVATION, "*", Unit.Meters, Unit.Feet);      //The initial elevation of the water table (ft or m)
            AddField(UNSAT_ZONE__MOISTURE, "*", Unit.UnitlessUnit, Unit.UnitlessUnit);       //The moisture content of the unsaturated zone (%). (preceded by an asterisk to accommodate optional field)
        }
    } 
}
