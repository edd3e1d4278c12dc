/*
 * Holds one DXF layer's fixed ID and its editable name and color. CanvasDXFExporter matches
 * element layer ids against the ID, uses the name as the DXF layer name, and converts the color to
 * a DXF color index.
 */
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public class CanvasDXFLayerInfo : ICanvasDXFLayerInfo
    {
        #region Private Members

        private int m_id;
        private string m_layerName;
        private DrawingColor m_layerColor;

        #endregion

        #region Constructors

        public CanvasDXFLayerInfo(int id, string layerName, DrawingColor layerColor)
        {
            m_id = id;
            m_layerName = layerName;
            m_layerColor = layerColor;
        }

        #endregion

        #region Properties

        public int ID
        {
            get { return m_id; }
        }

        public string LayerName
        {
            get { return m_layerName; }
            set { m_layerName = value; }
        }

        public DrawingColor LayerColor
        {
            get { return m_layerColor; }
            set { m_layerColor = value; }
        }

        #endregion
    }
}
