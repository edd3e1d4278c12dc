/*
 * Numbers files 1 to 4 in order, with ApplicationBase set apart at 100000.
 */
namespace Syrofen.Drawing.Domain
{
    public enum DrawingFileId
    {
        Drawing = 1,
        BackgroundLayerDefinitions,
        BackgroundLayerImages,
        BingMaps,
        ApplicationBase = 100000
    }
}
