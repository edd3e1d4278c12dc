/*
 * Contract that builds DXF export settings from a significant-digit count and three layer info
 * managers, for links, nodes and polygons.
 */
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.Drawing.Support
{
    public interface IDXFLayerSettingsLoader
    {
        IDXFExportSettings GetDXFLayerSettings(int significantDigits, IDXFLayerInfoManager links, IDXFLayerInfoManager nodes, IDXFLayerInfoManager polygons);
    }
}
