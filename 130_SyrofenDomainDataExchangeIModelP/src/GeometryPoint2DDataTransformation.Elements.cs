using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The half of GeometryPoint2DDataTransformation with its constructor (the cell named by the map
    // for the element type, when the attached cell library holds it) and the node it places.
    public partial class GeometryPoint2DDataTransformation
    {
        public GeometryPoint2DDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            string cellName = (string)fieldAttributes["cellname"];
            string multiplier = (string)fieldAttributes["cellsizemultiplier"];
            m_cellSizeMultiplier = String.IsNullOrEmpty(multiplier) ? 1.0 : Double.Parse(multiplier, System.Globalization.CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(cellName) && Module1.mdlCell_existsInLibrary(cellName))
            {
                m_cellName = Marshal.StringToCoTaskMemUni(cellName);
            }
        }

        protected IntPtr PlaceCell(GeometryPoint point, double elevation, int elementId)
        {
            return OnLevel(Module1.mdlCell_placeCell(Marshal.PtrToStringUni(m_cellName), point.X, point.Y, elevation, m_cellSizeMultiplier));
        }

        /// <summary>A node with no cell is a point: a line of zero length.</summary>
        protected IntPtr PlaceDefaultNode(GeometryPoint point, double elevation, int elementId)
        {
            return OnLevel(Module1.mdlLine_create(point.X, point.Y, elevation));
        }
    }
}
