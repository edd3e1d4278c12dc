/*
 * Holds one row's height and label. The table sums the heights into its total height and steps
 * down by each one, and it draws the label beside the row when labels are shown. Height starts at
 * 0 and the label empty.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public class TableRowCanvasObject : ITableRowCanvasObject
    {
        #region Constructors
        #endregion

        #region public properties

        public double Height
        {
            get { return m_height; }
        }

        public string Label
        {
            get { return m_label; }
        }

        public void UpdateLabel(string label)
        {
            m_label = label;
        }

        public void UpdateHeight(double height)
        {
            m_height = height;
        }
        #endregion

        #region Private Fields

        private double m_height;

        private string m_label = string.Empty;
        #endregion
    }
}
