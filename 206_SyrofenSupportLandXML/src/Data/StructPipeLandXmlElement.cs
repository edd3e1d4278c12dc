// System

// Support
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Data
{
    #region StructPipeLandXmlElement Class
    /// <summary>
    /// Holds one row per structure-pipe connection in three string columns (structure label, pipe
    /// label and flow direction) under the Invert element name. Unlike ProjectLandXmlElement, it
    /// adds no row in InitializeTable, so rows come from StructLandXmlElement.AddPipe.
    /// </summary>
    public class StructPipeLandXmlElement : LandXmlDataTableElement
    {
        public StructPipeLandXmlElement() : base(LandXmlStrings.EL_INVERT)
        {
        }

        protected override void InitializeTable()
        {
            AddColumn(LandXmlStrings.EL_STRUCT, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.EL_PIPE, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.ATT_FLOW_DIR, typeof(string), string.Empty);
        }
    }
    #endregion
}
