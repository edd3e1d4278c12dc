/*
 * Holds one column's width, which the table sums into its total width and uses to step from cell
 * to cell. It stays 0 until UpdateWidth sets it.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public class TableColumnCanvasObject : ITableColumnCanvasObject
    {
        #region Constructors
        #endregion

        #region public properties

        public double Width
        {
            get { return m_Width; }
        }

        #endregion

        public void UpdateWidth(double width)
        {
            m_Width = width;
        }
        #region Private Fields

        private double m_Width;

        #endregion
    }
}
