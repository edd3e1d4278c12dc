/*
 * Extends the element-type settings with link-specific options: whether flow arrows show, plus
 * multipliers for symbol size and line width. Read and Write defer to the base first and then add
 * three attributes of their own, each defaulting to its constant when absent. Clone copies every
 * base and link setting, property by property, onto a new instance with the same ID.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionLinkElementTypeData : SymbologyDefinitionElementTypeDataBase, ICloneable<SymbologyDefinitionLinkElementTypeData>
  {
    /// <summary>
    /// These defaults are used both as field initializers and as Read fallbacks, so a file that
    /// lacks one of these attributes loads the same value a fresh instance holds.
    /// </summary>
    public const bool DEFAULT_SHOW_FLOW_ARROWS = true;
    public const double DEFAULT_SYMBOL_SIZE_MULTIPLIER = 1.0;
    public const double DEFAULT_LINE_WIDTH_MULTIPLIER = 1.0;

    private bool m_showFlowArrows = DEFAULT_SHOW_FLOW_ARROWS;
    private double m_symbolSizeMultiplier = DEFAULT_SYMBOL_SIZE_MULTIPLIER;
    private double m_lineWidthMultiplier = DEFAULT_LINE_WIDTH_MULTIPLIER;

    #region Constructors

    public SymbologyDefinitionLinkElementTypeData()
      : base("SymbologyDefinitionLinkElementTypeData")
    {
    }

    public SymbologyDefinitionLinkElementTypeData(int id)
      : base("SymbologyDefinitionLinkElementTypeData", id)
    {
    }

    #endregion

    public bool ShowFlowArrows
    {
      get { return m_showFlowArrows; }
      set { m_showFlowArrows = value; }
    }

    public double SymbolSizeMultiplier
    {
      get { return m_symbolSizeMultiplier; }
      // The setter stores any double, including zero and negative values.
      set
      {
        m_symbolSizeMultiplier = value;
      }
    }

    public double LineWidthMultiplier
    {
      get { return m_lineWidthMultiplier; }
      set
      {
        m_lineWidthMultiplier = value;
      }
    }

    #region IStorageAtom Members

    /// <summary>
    /// Reads base attributes first, so the element-type settings load before the link ones, in the
    /// same order Write emits them.
    /// </summary>
    public override void Read(IStorageReadStream stream, int version)
    {
      base.Read(stream, version);

      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      m_showFlowArrows = xmlStream.ReadBooleanAttribute("ShowFlowArrows", DEFAULT_SHOW_FLOW_ARROWS);
      m_symbolSizeMultiplier = xmlStream.ReadDoubleAttribute("SymbolSizeMultiplier", DEFAULT_SYMBOL_SIZE_MULTIPLIER);
      m_lineWidthMultiplier = xmlStream.ReadDoubleAttribute("LineWidthMultiplier", DEFAULT_LINE_WIDTH_MULTIPLIER);
    }

    public override void Write(IStorageWriteStream stream)
    {
      base.Write(stream);

      IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

      xmlStream.WriteAttribute("ShowFlowArrows", m_showFlowArrows);
      xmlStream.WriteAttribute("SymbolSizeMultiplier", m_symbolSizeMultiplier);
      xmlStream.WriteAttribute("LineWidthMultiplier", m_lineWidthMultiplier);
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clone builds the copy field by field rather than through serialization, so any property
    /// added to this class or its base must also be copied here or it keeps its default in the
    /// clone.
    /// </summary>
    public SymbologyDefinitionLinkElementTypeData Clone()
    {
      SymbologyDefinitionLinkElementTypeData clone = new SymbologyDefinitionLinkElementTypeData(this.ID);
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
      clone.ShowFlowArrows = this.ShowFlowArrows;
      clone.SymbolSizeMultiplier = this.SymbolSizeMultiplier;
      clone.LineWidthMultiplier = this.LineWidthMultiplier;
      return clone;
    }

    #endregion
  }
}
