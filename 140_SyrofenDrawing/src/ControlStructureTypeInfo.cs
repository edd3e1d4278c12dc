using System;

using Syrofen.Mapping;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// World sizes of the control structure symbols drawn on links, as DrawingSymbolInfo gives
    /// them for the element symbols.
    /// </summary>
    public class ControlStructureTypeInfo
    {
        private ControlStructureTypeInfo() { }

        public static GeometryPoint GetWorldSymbolSize(LinkControlStructureType controlStructureType)
        {
            // Every control structure symbol is drawn in the same box, the size of most element
            // symbols.
            return new GeometryPoint(6, 6);
        }
    }
}
