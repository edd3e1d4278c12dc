// System
using System;
using System.Data;

// Support
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Data
{
    #region StructLandXmlElement Class
    /// <summary>
    /// Holds structures as a table of typed columns with defaults. A separate
    /// StructPipeLandXmlElement table records structure-to-pipe connections, filled by AddPipe and
    /// read back by GetAdjacentPipeRows.
    /// </summary>
    public class StructLandXmlElement : DomainElementLandXmlElement
    {
        #region Fields
        // sub node element
        private StructPipeLandXmlElement m_StructPipeTable = new StructPipeLandXmlElement();
        #endregion

        #region Constructors
        /// <summary>
        /// The values are explicit, 0 to 4, and are stored as ints in the StructType column. The
        /// column default of -1 matches none of them, so a structure with no type set is not
        /// mistaken for a circular one.
        /// </summary>
        public enum StructType
        {
            Circular=0,
            Rectangular=1,
            Inlet=2,
            Outlet=3,
            Connection=4
        }

        public StructLandXmlElement() : base(LandXmlStrings.EL_STRUCT)
        {
        }

        protected override void InitializeTable()
        {
            // The base runs first, so its setup is in place before the structure columns are
            // added.
            base.InitializeTable();

            //attributes
            AddColumn(LandXmlStrings.X, typeof(double), 0.0);
            AddColumn(LandXmlStrings.Y, typeof(double), 0.0);
            AddColumn(LandXmlStrings.STRUCT_TYPE, typeof(int), -1);
            AddColumn(LandXmlStrings.ATT_RIM_ELEVATION, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_DIAMETER, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_LENGTH, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_WIDTH, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_LOSS_COEFF, typeof(double), 0.0);
            // Defaults to NaN rather than 0.0, so an unset sump elevation is not read as a real
            // elevation of zero. Readers must test it with double.IsNaN, because NaN never equals
            // itself.
            AddColumn(LandXmlStrings.ATT_SUMP_ELEV, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.ATT_OID, typeof(int), 0);
            AddColumn(LandXmlStrings.ATT_HAS_RESULTS, typeof(Boolean), false);
            AddColumn(LandXmlStrings.ATT_LOSS_IN, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_LOSS_OUT, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_RENDATIA_IN, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_RENDATIA_OUT, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_LOCAL_DEPRESSION, typeof(double), 0.0);            
            AddColumn(LandXmlStrings.ATT_SLOPE_GUTTER, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_WIDTH_GUTTER, typeof(double), 0.0);
            AddColumn(LandXmlStrings.ATT_DESC, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_LIBRARY_ITEM,typeof(string),string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_LIBRARY_ITEM_TYPE,typeof(string),string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_EXTERNALCAREA, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_EXTERNALTC, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_ADDITIONALFLOW, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_SLOPESURF, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_GUTTERSLOPE, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_GUTTERWIDTH, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_CARRYOVERFLOW, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_ISBASIN, typeof(bool), false);
            AddColumn(LandXmlStrings.MX_ATT_INLETCAPACITY, typeof(double), Double.NaN);
            // Defaults to 1.0, while the neighbouring MX inlet values default to NaN, so an unset
            // blockage factor still reads as a usable number.
            AddColumn(LandXmlStrings.MX_ATT_BLOCKAGEFACTOR, typeof(double), 1.0);
            AddColumn(LandXmlStrings.ATT_ISINLET, typeof(bool), false);
            AddColumn(LandXmlStrings.MX_ATT_HEADWALL_DESCRIPTION, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_TAP_REFERENCE_LINK, typeof(string), string.Empty);
            // The empty-string default matches neither CIRCULAR nor BOX, and the three size
            // columns after it default to NaN until a shape's sizes are set.
            AddColumn(LandXmlStrings.MX_ATT_INLET_SHAPE, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.MX_ATT_INLET_SHAPE_CIRCULAR_DIAMETER, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_INLET_SHAPE_BOX_LENGTH, typeof(double), Double.NaN);
            AddColumn(LandXmlStrings.MX_ATT_INLET_SHAPE_BOX_WIDTH, typeof(double), Double.NaN);
            
    }
        #endregion

        #region Public Methods
        /// <summary>
        /// Looks up connection rows by the structure column using the plain label, the form
        /// in which AddPipe is given it.
        /// </summary>
        public System.Data.DataRow[] GetAdjacentPipeRows()
        {
            // AddPipe is given the structure label as an argument rather than reading Label, so
            // the connection table can hold rows for many structures. This filter keeps only the
            // rows whose Struct column equals the current Label.
            return m_StructPipeTable.GetRows(LandXmlStrings.EL_STRUCT,Label);
        }

        /// <summary>
        /// Records one connection row with the given structure label, pipe label and direction
        /// string. No value is checked, so a repeated call adds a duplicate row, and flowdir need
        /// not be "in" or "out".
        /// </summary>
        public void AddPipe(string pipeLabel, string structLabel, string flowdir)
        {
            // AddElement comes before the three SetValue calls, which take no row argument, so the
            // values are written to the element this call has just added.
            m_StructPipeTable.AddElement();
            m_StructPipeTable.SetValue(LandXmlStrings.EL_STRUCT, structLabel);
            m_StructPipeTable.SetValue(LandXmlStrings.EL_PIPE, pipeLabel);
            m_StructPipeTable.SetValue(LandXmlStrings.ATT_FLOW_DIR, flowdir);
        }

        #endregion
    }
    #endregion


}
