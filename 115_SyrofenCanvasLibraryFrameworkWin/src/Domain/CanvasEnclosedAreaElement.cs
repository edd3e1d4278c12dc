/*
 * Holds one enclosed area value. A new instance's Area is 0, equal to DEFAULT_AREA, because an
 * unassigned double field starts at zero.
 */
namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasEnclosedAreaElement  
    {
        #region Constructor

        public CanvasEnclosedAreaElement() : base()        
        {

        }
        #endregion

        #region Accessors

        public double Area { get { return m_area; } set { m_area = value; } }

        #endregion

        #region Fields

        public const double DEFAULT_AREA = 0.0;
        private double m_area;

        #endregion

    }
}
