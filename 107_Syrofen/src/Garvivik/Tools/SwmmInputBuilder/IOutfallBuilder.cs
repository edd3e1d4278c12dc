/*
 * Outfall exporter adapter that adjusts an outfall's elevation from a rise, optionally with an
 * invert elevation.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public interface IOutfallBuilder : IElementExporterAdapter
    {
        void ApplyElevationToOutfallIfNeeded(int id, double rise);
        void ApplyElevationToOutfallIfNeeded(int outfallID, double invertElevation, double conduitRise);
    }
}
