/*
 * Carries the already computed data for drawing one contour set: point arrays for lines and
 * labels, each with lengths and colors, plus a line weight and a label text height multiplier.
 * SetLineData and SetLabelData store the caller's arrays by reference, and the getters hand back
 * those same arrays. Line weight and text multiplier stay at 1, and Visible at true, until they
 * are set.
 */
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class ContourDefinitionDrawingData
  {
    #region Fields
    private GeometryPoint[] m_contourLineGeometry;
    private int[] m_contourLineLengths;
    private DrawingColor[] m_contourLineColors;
    /// <summary>
    /// Stays 1 until SetLineData replaces it.
    /// </summary>
    private double m_lineWeight = 1;

    private GeometryPoint[] m_contourLabelGeometry;
    private char[] m_contourLabelCharacters;
    private int[] m_contourLabelLengths;
    private DrawingColor[] m_contourLabelColors;
    /// <summary>
    /// Stays 1 until SetLabelData replaces it.
    /// </summary>
    private double m_textHeightMultiplier = 1;
    #endregion

    #region Public Properties
    public bool Visible { get; set; } = true;

    #endregion
    #region Public Constructors
    public ContourDefinitionDrawingData()
    {
    }

    #endregion

    #region Drawing Properties

    /// <summary>
    /// Returns null until SetLineData has been called.
    /// </summary>
    public GeometryPoint[] LineGeometry {
      get { return m_contourLineGeometry; }
    }
    public int[] LineLengths
    {
      get { return m_contourLineLengths; }
    }
    public DrawingColor[] LineColors
    {
      get { return m_contourLineColors; }
    }
    public double LineWeight
    {
      get { return m_lineWeight; }
    }

    public GeometryPoint[] LabelGeometry
    {
      get { return m_contourLabelGeometry; }
    }
    /// <summary>
    /// All label text is held in one char array, next to the separate LabelLengths array.
    /// </summary>
    public char[] LabelCharacters
    {
      get {return m_contourLabelCharacters;}
    }
    public int[] LabelLengths
    {
      get { return m_contourLabelLengths; }
    }
    public DrawingColor[] LabelColors
    {
      get { return m_contourLabelColors; }
    }
    public double LabelTextHeightMultiplier
    {
      get { return m_textHeightMultiplier; }
    }

    #endregion

    /// <summary>
    /// Helper method for ContourMap. This object will be passed by the UI layer 
    /// to the IHaGraphStore when assigning property values to the data model.
    /// Note: This property is set/get by reference and thus should be used only for 
    /// temporary storage during drawing.
    /// </summary>
    public object ExtraProjectInfoProperty { get; set; }

    #region Public Methods
    public void SetLineData(GeometryPoint[] geometry, int[] lengths, DrawingColor[] colors, double lineWeight)
    {
      // Nothing is copied or checked here, so later changes the caller makes to these arrays show
      // through, and nothing ties their lengths to one another.
      m_contourLineGeometry = geometry;
      m_contourLineLengths = lengths;
      m_contourLineColors = colors;
      m_lineWeight = lineWeight;
    }

    public void SetLabelData(GeometryPoint[] geometry, char[] characters, int[] lengths, DrawingColor[] colors, double textHeightMultiplier)
    {
      // All five label values are replaced together, and a null argument leaves that array null.
      m_contourLabelGeometry = geometry;
      m_contourLabelCharacters = characters;
      m_contourLabelLengths = lengths;
      m_contourLabelColors = colors;
      m_textHeightMultiplier = textHeightMultiplier;
    }
    #endregion
  }
}
