/*
 * Defines what a file-backed background layer exposes. On top of the general layer contract it
 * adds raster image state: filter, image ID, bitmap, a list of image sizes with an integer current
 * resolution, and compression and raster-mode flags. The second interface adds vector display
 * settings. BackgroundLoaded is read-only here. DeleteBitmap and DeleteVectorDataSets are the only
 * methods.
 */
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.Support.Cad;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;


namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerFileDefinitionData : IBackgroundLayerDefinitionData, IBackgroundLayerShapefileDefinitionData
    {
        ImageFilter ImageFilter { get; set; }
        /// <summary>
        /// Gets/sets the ImageID
        /// </summary>
        uint ImageID { get; set; }
        Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap Image { get; set; }
        bool BackgroundLoaded { get; }
        BackgroundLayerImageManager BackgroundLayerImageManager { get;set;}
        ImageSize[] ImageResolutions { get;set;}        
        int CurrentResolution { get;set;}
        bool UseImageCompression { get;set;}
        bool UseOptimalRasterMode { get;set;}


        void DeleteBitmap();
        void DeleteVectorDataSets();
    }

    /// <summary>
    /// Holds display settings for vector layers, such as file name, extents, colors, symbol and
    /// data sets. Its Visible has the same signature as the one in IBackgoundLayer, so one public
    /// property can implement both.
    /// </summary>
    public interface IBackgroundLayerShapefileDefinitionData
    {
        bool Visible { get;set;}        
        string Filename { get;set;}        
        string RelativePath { get;set;}
        double Transparency { get; set;}
        GeometryRectangle Extents { get;set;}
        int LineColor { get;set;}        
        int FillColor { get;set;}        
        double SymbolSize { get;set;}        
        double LineWidth { get;set;}        
        uint[] DisplayListIDs { get;set;}        
        bool IsVisibleStateModified { get;set;}        
        Unit LengthUnit { get;set;}        
        BackgroundLayerType BackgroundLayerType { get;set;}        
        IVectorFileDataSet[] DataSets { get;set;}        
        bool DefaultColor { get;set;}        
        DrawingSymbol Symbol { get;set;}        
        bool FillFigure { get;set;}        
        int PointLayerIndex { get;set;}
    }


}
