namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Symbol style for display; None is the default.
   /// </summary>
   public enum SymbolStyle
      {
      None, 
      CAD, 
      GIS,
      // Other names the mapping part (173) uses.
      Cad = CAD, Gis = GIS, Vector = GIS, Raster = CAD, MetricMapping = CAD, ImperialMapping = GIS,
      // Display styles the mapping part's Support folder (173) gives an element type's symbology.
      UseOriginal = 3, UseCurrent = 4, ColorWithText = 5, Fixed = 6,
      // Other names the drawing part (140) uses, and its symbols that keep the default drawing scale.
      Pixel = GIS, GISStyleSymbol = GIS, ESRI = GIS, WorldSize = CAD, ActualSize = CAD, Annotative = 7,
      DEFAULT = 8,
      GISStyle = 9,
      Geographic = 10,
      PixelDefined = 11,
      Schematic = 12,
      UNKNOWN = 13,
      }
   }
