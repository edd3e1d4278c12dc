/*
 * Describes one piece of text in a table cell: the string, its horizontal justification within the
 * column, and whether it is drawn rotated as vertical text. Values come from the constructor or
 * the Update methods.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public class TableCellDataObject : ITableCellDataObject
    {
        #region Constructors

        /// <summary>
        /// Starts with empty text, Center justification and horizontal text. The table skips empty
        /// text when drawing.
        /// </summary>
        public TableCellDataObject()
        {
        }

        public TableCellDataObject(string text, HorizontalJustification horizontalJustification, bool isVertical)
        {
            m_text = text;
            m_horizontalJustification = horizontalJustification;
            m_isVertical = isVertical;
        }

        #endregion

        #region ITableCellDataObject
        public string Text
        {
            get { return m_text; }
        }

        public HorizontalJustification HorizontalJustification
        {
            get { return m_horizontalJustification; }
        }

        public bool IsVertical
        {
            get { return m_isVertical; }
        }

        public void UpdateText(string text)
        {
            m_text = text;
        }

        public void UpdateHorizontalJustification(HorizontalJustification justification)
        {
            m_horizontalJustification = justification;
        }

        /// <summary>
        /// A vertical cell is drawn at a 90 degree angle, and its Left or Right justification
        /// becomes Top or Bottom for the rotated text.
        /// </summary>
        public void UpdateIsVertical(bool isVerticlal)
        {
            m_isVertical = isVerticlal;
        }
        #endregion

        #region Private Fields

        private const string DEFAULT_TEXT = "";
        private const HorizontalJustification DEFAULT_HORIZONTAL_JUSTIFICATION = HorizontalJustification.Center;

        private string m_text = DEFAULT_TEXT;

        private HorizontalJustification m_horizontalJustification = DEFAULT_HORIZONTAL_JUSTIFICATION;

        private bool m_isVertical = false;
        #endregion
    }
}
