/*
 * Exposes the read-only data of a CAD text item: its string, style, layer, linetype, width,
 * elevation and color, an extent rectangle, and its parts.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
   {
   public interface ICADTextData : ICADGeometryData
      {
      GeometryRectangle    Extent       { get ; }
      double               Length       { get ; }
      ICADPartsData        Parts        { get ; }
      string               Entity       { get ; }
      double               Thickness    { get ; }
      string               Handle       { get ; }
      string               Linetype     { get ; }
      double               Linewidth    { get ; }
      string               Layer        { get ; }
      string               Text         { get ; }
      string               Style        { get ; }
      double               Elevation    { get ; }
      /// <summary>
      /// Color is a DrawingColor value, and IsACI7 is a separate flag read beside it.
      /// </summary>
      DrawingColor         Color        { get ; }
      bool                 IsACI7       { get ; }
      }
   }
