/*
 * Defines the RDII table section, which links a node to a unit hydrograph with a sewer area; no
 * header text is set.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmRDIIInputSection : SwmmInputTableSectionRegular
    {
        #region Constants

        public const string NODE = "Node";
        public const string UNIT_HYDROGRAPH = "Unit_Hydrograph";
        public const string SEWER_AREA = "Sewer_Area";

        #endregion Constants

        public SwmmRDIIInputSection()
            : base("RDII")
        {
        }
        protected override void InitializeHeader()
        {
        }
        protected override void InitializeFields()
        {
            AddField(NODE);
            AddField(UNIT_HYDROGRAPH);
            // Sewer area defaults to "0.0" and converts between hectares and acres.
            AddField(SEWER_AREA, "0.0", Unit.Hectares, Unit.Acres);
        }        

        
    }
}
