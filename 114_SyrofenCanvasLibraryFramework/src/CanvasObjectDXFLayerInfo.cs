/*
 * Pairs a DXF element with the ID of the layer it belongs to, as a value set only through the
 * constructor; a default instance holds layer 0 and a null element.
 */
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.CanvasLibrary.Framework
{
    public struct CanvasObjectDXFLayerInfo
    {
        #region Fields

        private int m_layerId;
        private IDXFElement m_dxfElement;

        #endregion Fields

        #region Constructors

        public CanvasObjectDXFLayerInfo(int layerId, IDXFElement dxfElement)
        {
            m_layerId = layerId;
            m_dxfElement = dxfElement;
        }

        #endregion Constructors

        #region Properties

        public int LayerID
        {
            get { return m_layerId; }
        }

        public IDXFElement DXFElement
        {
            get { return m_dxfElement; }
        }

        #endregion Properties
    }
}
