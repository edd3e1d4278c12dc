/*
 * Extends the element-type settings with node-specific options: a symbol size multiplier and
 * whether decorations of attached links show. Storage follows the base pattern, writing base
 * attributes first and then two node attributes on the same element, each falling back to its
 * DEFAULT_ constant when absent. Clone copies all base and node settings onto a fresh instance
 * with the same ID.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionNodeElementTypeData : SymbologyDefinitionElementTypeDataBase, ICloneable<SymbologyDefinitionNodeElementTypeData>
  {
    /// <summary>
    /// Used both to initialize the fields and as Read fallbacks, so a missing attribute loads what
    /// a new instance would hold.
    /// </summary>
    public const double DEFAULT_SYMBOL_SIZE_MULTIPLIER = 1.0;
    public const bool DEFAULT_SHOW_ATTACHED_LINK_DECORATIONS = true;

    private double m_symbolSizeMultiplier = DEFAULT_SYMBOL_SIZE_MULTIPLIER;
    private bool m_showAttachedLinkDecorations = DEFAULT_SHOW_ATTACHED_LINK_DECORATIONS;

    #region Constructors

    public SymbologyDefinitionNodeElementTypeData()
      : base("SymbologyDefinitionNodeElementTypeData")
    {
    }

    public SymbologyDefinitionNodeElementTypeData(int id)
      : base("SymbologyDefinitionNodeElementTypeData", id)
    {
    }

    #endregion

    public double SymbolSizeMultiplier
    {
      get { return m_symbolSizeMultiplier; }
      set { m_symbolSizeMultiplier = value; }
    }

    public bool ShowAttachedLinkDecorations
    {
      get { return m_showAttachedLinkDecorations; }
      set { m_showAttachedLinkDecorations = value; }
    }

    #region IStorageAtom Members

    /// <summary>
    /// As in the base, the stream must be the XML reader or the cast throws InvalidCastException.
    /// Base attributes are consumed first, matching Write.
    /// </summary>
    public override void Read(IStorageReadStream stream, int version)
    {
      base.Read(stream, version);

      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      m_symbolSizeMultiplier = xmlStream.ReadDoubleAttribute("SymbolSizeMultiplier", DEFAULT_SYMBOL_SIZE_MULTIPLIER);
      m_showAttachedLinkDecorations = xmlStream.ReadBooleanAttribute("ShowAttachedLinkDecorations", DEFAULT_SHOW_ATTACHED_LINK_DECORATIONS);
    }

    public override void Write(IStorageWriteStream stream)
    {
      base.Write(stream);

      IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

      xmlStream.WriteAttribute("SymbolSizeMultiplier", m_symbolSizeMultiplier);
      xmlStream.WriteAttribute("ShowAttachedLinkDecorations", m_showAttachedLinkDecorations);
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Copies each property explicitly, so a setting newly added to the base or to this class is
    /// lost from clones unless it is listed below.
    /// </summary>
    public SymbologyDefinitionNodeElementTypeData Clone()
    {
      SymbologyDefinitionNodeElementTypeData clone = new SymbologyDefinitionNodeElementTypeData(this.ID);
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
      clone.SymbolSizeMultiplier = this.SymbolSizeMultiplier;
      clone.ShowAttachedLinkDecorations = this.ShowAttachedLinkDecorations;
      return clone;
    }

    #endregion
  }
}
