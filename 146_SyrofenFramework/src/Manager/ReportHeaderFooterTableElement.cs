namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Stores the information for elements that are showed in a list manager table.
    /// </summary>
    public class ReportHeaderFooterTableElement : ElementListManagerElementBase
    {
        #region Fields

        /// <summary>
        /// All three texts stay null until set or copied.
        /// </summary>
        private string m_leftAlignment;
        private string m_centerAlignment;
        private string m_rightAlignment;

        #endregion

        #region Constructors

        public ReportHeaderFooterTableElement(int id, ReportHeaderFooterTableElementManager manager)
            : base(id, manager)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only the three text values are copied; the id and manager passed to the constructor stay
        /// as they were. A null source throws before any field is changed.
        /// </summary>
        public void Copy(ReportHeaderFooterTableElement source)
        {
            m_leftAlignment = source.LeftAlignment;
            m_centerAlignment = source.CenterAlignment;
            m_rightAlignment = source.RightAlignment;
        }
        #endregion

        #region Properties

        /// <summary>
        /// An overridable property to get/set the label for the element.
        /// </summary>
        public override string Label
        {
            // Rows carry no label: the getter always returns null and the setter discards whatever
            // is assigned, so a label written through the base type is lost.
            get { return null; }
            set { }
        }

        /// <summary>
        /// The left alignment value string of the element.
        /// </summary>
        public string LeftAlignment
        {
            get { return m_leftAlignment; }
            set { m_leftAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the center alignment value of the element. 
        /// </summary>
        public string CenterAlignment
        {
            get { return m_centerAlignment; }
            set { m_centerAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the right alignment value of the element. 
        /// </summary>
        public string RightAlignment
        {
            get { return m_rightAlignment; }
            set { m_rightAlignment = value; }
        }

        #endregion
    }
}
