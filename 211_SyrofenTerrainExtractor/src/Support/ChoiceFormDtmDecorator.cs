namespace Syrofen.TerrainExtractor.Support
{
    using Bentley.Civil.DTM;
    using Bentley.GeoCoordinates;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Decorates the DTM class with a string field that is used to keep track of the
    /// mapping between the combohbox item and the DTM.
    /// </summary>
    internal class ChoiceFormDtmDecorator : DtmDecorator
    {
        #region Fields (2) 

        // A string that describes the dtm for this file.
        private string m_description;
        /// <summary>
        /// Holds whatever combo box item this DTM was paired with, so the selection can be mapped
        /// back to the model.
        /// </summary>
        private object m_obj;

        #endregion Fields 

        #region Constructors (1) 

        public ChoiceFormDtmDecorator(DTM dtm)
            : base(dtm)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Not checked or copied; callers must cast it back to the type they stored.
        /// </summary>
        public object SelectedObject
        {
            get { return m_obj; }
            set { m_obj = value; }
        }

        public string DescriptionString
        {
            get { return m_description; }
            set { m_description = value; }
        }

        #endregion
    }
}
