/*
 * Abstract base that adds per-element-type display settings to the shared definition data: a
 * default color, a symbol style, a zoom-based visibility range, and which drawn parts that range
 * applies to. Subclasses call base Read and Write first and then handle their own attributes on
 * the same XML element, so every field here round-trips as one attribute. Read falls back to the
 * matching DEFAULT_ constant for any absent attribute, so files written without these attributes
 * still load with the same values a new instance holds.
 */
using System.Drawing;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public abstract class SymbologyDefinitionElementTypeDataBase : SymbologyDefinitionDataBase
  {
    #region Constants

    /// <summary>
    /// These defaults serve both as field initializers and as the fallbacks Read uses when an
    /// attribute is missing, so changing one also changes what missing attributes load as.
    /// </summary>
    public static readonly Color DEFAULT_DEFAULT_COLOR = Color.Black;
    public static readonly SymbolStyle DEFAULT_DISPLAY_STYLE = SymbolStyle.Fixed;
    public const bool DEFAULT_ZOOM_DEPENDENT_VISIBILITY_ENABLED = false;
    public const double DEFAULT_MINIMUM_ZOOM_THRESHOLD = 0.0;
    public const double DEFAULT_MAXIMUM_ZOOM_THRESHOLD = 10000.0;
    public const bool DEFAULT_APPLY_ZOOM_THRESHOLD_TO_LAYER_SYMBOL = true;
    public const bool DEFAULT_APPLY_ZOOM_THRESHOLD_TO_DECORATIONS = true;
    public const bool DEFAULT_APPLY_ZOOM_THRESHOLD_TO_ANNOTATION = true;

    #endregion Constants

    #region Fields

    private Color m_defaultColor = DEFAULT_DEFAULT_COLOR;
    private SymbolStyle m_displayStyle = DEFAULT_DISPLAY_STYLE;
    /// <summary>
    /// These two use literals equal to DEFAULT_ZOOM_DEPENDENT_VISIBILITY_ENABLED and
    /// DEFAULT_MINIMUM_ZOOM_THRESHOLD, so keep them in step with those constants if a default
    /// changes.
    /// </summary>
    private bool m_zoomDependentVisibilityEnabled = false;
    private double m_minimumZoomThreshold = 0.0;
    private double m_maximumZoomThreshold = DEFAULT_MAXIMUM_ZOOM_THRESHOLD;
    private bool m_applyZoomThresholdToLayerSymbol = DEFAULT_APPLY_ZOOM_THRESHOLD_TO_LAYER_SYMBOL;
    private bool m_applyZoomThresholdToDecorations = DEFAULT_APPLY_ZOOM_THRESHOLD_TO_DECORATIONS;
    private bool m_applyZoomThresholdToAnnotation = DEFAULT_APPLY_ZOOM_THRESHOLD_TO_ANNOTATION;

    #endregion

    #region Constructors

    public SymbologyDefinitionElementTypeDataBase(string name)
      : base(name)
    {
    }

    public SymbologyDefinitionElementTypeDataBase(string name, int id)
      : base(name, id)
    {
    }

    #endregion

    #region Properties

    public Color DefaultColor
    {
      get { return m_defaultColor; }
      set { m_defaultColor = value; }
    }

    public SymbolStyle DisplayStyle
    {
      get { return m_displayStyle; }
      set { m_displayStyle = value; }
    }

    public bool ZoomDependentVisibilityEnabled
    {
      get { return m_zoomDependentVisibilityEnabled; }
      set { m_zoomDependentVisibilityEnabled = value; }
    }

    /// <summary>
    /// With the defaults, the zoom range runs from 0.0 to 10000.0; the setters store whatever
    /// double they are given.
    /// </summary>
    public double MinimumZoomThreshold
    {
      get { return m_minimumZoomThreshold; }
      set { m_minimumZoomThreshold = value; }
    }

    public double MaximumZoomThreshold
    {
      get { return m_maximumZoomThreshold; }
      set { m_maximumZoomThreshold = value; }
    }

    public bool ApplyZoomThresholdToLayerSymbol
    {
      get { return m_applyZoomThresholdToLayerSymbol; }
      set { m_applyZoomThresholdToLayerSymbol = value; }
    }

    public bool ApplyZoomThresholdToDecorations
    {
      get { return m_applyZoomThresholdToDecorations; }
      set { m_applyZoomThresholdToDecorations = value; }
    }

    public bool ApplyZoomThresholdToAnnotation
    {
      get { return m_applyZoomThresholdToAnnotation; }
      set { m_applyZoomThresholdToAnnotation = value; }
    }

    #endregion Properties

    #region IStorageAtom Members

    /// <summary>
    /// Casts the stream to the XML reader, so a non-XML stream throws InvalidCastException. Base
    /// fields are read before these, in the same order Write emits them.
    /// </summary>
    public override void Read(IStorageReadStream stream, int version)
    {
      base.Read(stream, version);

      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      // The color is stored as a single ARGB integer and rebuilt with Color.FromArgb. A named
      // color such as Black comes back as an unnamed color with the same components.
      m_defaultColor = Color.FromArgb(xmlStream.ReadIntAttribute("DefaultColor", DEFAULT_DEFAULT_COLOR.ToArgb()));
      // The enum is stored as its integer and cast back without a range check, so an unknown
      // integer yields an undefined SymbolStyle value.
      m_displayStyle = (SymbolStyle)xmlStream.ReadIntAttribute("DisplayStyle", (int)DEFAULT_DISPLAY_STYLE);
      m_zoomDependentVisibilityEnabled = xmlStream.ReadBooleanAttribute("ZoomDependentVisibilityEnabled", DEFAULT_ZOOM_DEPENDENT_VISIBILITY_ENABLED);
      m_minimumZoomThreshold = xmlStream.ReadDoubleAttribute("MinimumZoomThreshold", DEFAULT_MINIMUM_ZOOM_THRESHOLD);
      m_maximumZoomThreshold = xmlStream.ReadDoubleAttribute("MaximumZoomThreshold", DEFAULT_MAXIMUM_ZOOM_THRESHOLD);
      m_applyZoomThresholdToLayerSymbol = xmlStream.ReadBooleanAttribute("ApplyZoomThresholdToLayerSymbol", DEFAULT_APPLY_ZOOM_THRESHOLD_TO_LAYER_SYMBOL);
      m_applyZoomThresholdToDecorations = xmlStream.ReadBooleanAttribute("ApplyZoomThresholdToDecorations", DEFAULT_APPLY_ZOOM_THRESHOLD_TO_DECORATIONS);
      m_applyZoomThresholdToAnnotation = xmlStream.ReadBooleanAttribute("ApplyZoomThresholdToAnnotation", DEFAULT_APPLY_ZOOM_THRESHOLD_TO_ANNOTATION);
    }

    /// <summary>
    /// Writes attributes onto the element the caller has already opened and opens none itself, so
    /// the caller owns WriteStartElement and WriteEndElement.
    /// </summary>
    public override void Write(IStorageWriteStream stream)
    {
      base.Write(stream);

      IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

      xmlStream.WriteAttribute("DefaultColor", m_defaultColor.ToArgb());
      xmlStream.WriteAttribute("DisplayStyle", (int)m_displayStyle);
      xmlStream.WriteAttribute("ZoomDependentVisibilityEnabled", m_zoomDependentVisibilityEnabled);
      xmlStream.WriteAttribute("MinimumZoomThreshold", m_minimumZoomThreshold);
      xmlStream.WriteAttribute("MaximumZoomThreshold", m_maximumZoomThreshold);
      xmlStream.WriteAttribute("ApplyZoomThresholdToLayerSymbol", m_applyZoomThresholdToLayerSymbol);
      xmlStream.WriteAttribute("ApplyZoomThresholdToDecorations", m_applyZoomThresholdToDecorations);
      xmlStream.WriteAttribute("ApplyZoomThresholdToAnnotation", m_applyZoomThresholdToAnnotation);
    }

    #endregion
  }
}
