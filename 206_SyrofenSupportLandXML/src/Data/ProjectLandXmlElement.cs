// Support
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Data
{
    #region ProjectLandXmlElement Class
    public class ProjectLandXmlElement : LandXmlDataTableElement
    {
        public ProjectLandXmlElement() : base(LandXmlStrings.EL_PROJECT)
        {
        }

        /// <summary>
        /// Unlike the pipe and struct tables, this method calls no base InitializeTable. It calls
        /// AddElement once after the name and desc columns, so the project element exists as soon
        /// as setup ends, with an empty name and desc.
        /// </summary>
        protected override void InitializeTable()
        {
            AddColumn(LandXmlStrings.ATT_NAME, typeof(string), string.Empty);
            AddColumn(LandXmlStrings.ATT_DESC, typeof(string), string.Empty);
            AddElement();
        }
    }
    #endregion
}
