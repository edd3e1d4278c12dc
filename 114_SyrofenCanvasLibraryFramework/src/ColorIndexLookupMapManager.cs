/*
 * Keeps one shared ColorIndexLookupMap behind a lazily created instance and forwards conversions
 * from drawing color to DXF color index to it.
 */
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Class that manages instances of a color index lookup map.
    /// </summary>
    internal sealed class ColorIndexLookupMapManager
    {
        #region Private Member Variables

        private static ColorIndexLookupMapManager m_instance;
        private ColorIndexLookupMap m_colorIndexLookupMap;

        #endregion // Private Member Variables

        #region Constructor

        static ColorIndexLookupMapManager()
        {
        }

        private ColorIndexLookupMapManager()
        {
            m_colorIndexLookupMap = new ColorIndexLookupMap();
        }

        #endregion // Constructor

        /// <summary>
        /// The instance and its map are created on the first read of Current; every later read
        /// returns that same instance.
        /// </summary>
        public static ColorIndexLookupMapManager Current
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ColorIndexLookupMapManager();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Delegates to the held map, returning the DXF color index it gives for drawingColor.
        /// </summary>
        public int ConvertDrawingColorToDXFColor(DrawingColor drawingColor)
        {
            return (ColorIndexLookupMap.ConvertDrawingColorToColorIndex(drawingColor));
        }

        private ColorIndexLookupMap ColorIndexLookupMap
        {
            get 
            {
                return m_colorIndexLookupMap; 
            }
        }
    }
}
