/*
 * Polygon element-type data adds nothing beyond the base element-type settings. It inherits Read
 * and Write unchanged and only supplies its storage name and a Clone, which copies the shared
 * flags and every element-type setting onto a new instance with the same ID.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionPolygonElementTypeData : SymbologyDefinitionElementTypeDataBase, ICloneable<SymbologyDefinitionPolygonElementTypeData>
  {
    public SymbologyDefinitionPolygonElementTypeData()
      : base("SymbologyDefinitionPolygonElementTypeData")
    {
    }

    public SymbologyDefinitionPolygonElementTypeData(int id)
      : base("SymbologyDefinitionPolygonElementTypeData", id)
    {
    }

    #region ICloneable Members

    /// <summary>
    /// Each base property must be listed here; a property added to the base without a matching line
    /// below keeps its default value in the copy.
    /// </summary>
    public SymbologyDefinitionPolygonElementTypeData Clone()
    {
      SymbologyDefinitionPolygonElementTypeData clone = new SymbologyDefinitionPolygonElementTypeData(this.ID);
      clone.Visible = this.Visible;
      clone.Active = this.Active;
      clone.Expanded = this.Expanded;
      clone.DefaultColor = this.DefaultColor;
      clone.DisplayStyle = this.DisplayStyle;
      clone.ZoomDependentVisibilityEnabled = this.ZoomDependentVisibilityEnabled;
      clone.MinimumZoomThreshold = this.MinimumZoomThreshold;
      clone.MaximumZoomThreshold = this.MaximumZoomThreshold;
      clone.ApplyZoomThresholdToLayerSymbol = this.ApplyZoomThresholdToLayerSymbol;
      clone.ApplyZoomThresholdToDecorations = this.ApplyZoomThresholdToDecorations;
      clone.ApplyZoomThresholdToAnnotation = this.ApplyZoomThresholdToAnnotation;
      return clone;
    }

    #endregion
  }
}
