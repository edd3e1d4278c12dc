/*
 * A plain mutable holder for seven double coefficients. Each is a private field exposed through a
 * get/set property, with no validation, conversion or link between values.
 */
namespace Syrofen.StormSewer.Support.EditorModel.Domain
{
  public class CulvertInletCoefficients
  {
    private double m_K;
    private double m_C;
    private double m_M;
    private double m_Y;
    private double m_SlopeCorrection;
    private double m_Ke;
    private double m_Kr;

    #region Construction

    /// <summary>
    /// Every value starts at 0.0 until a caller sets it, so an unset coefficient reads as zero
    /// rather than failing.
    /// </summary>
    public CulvertInletCoefficients()
    {
    }
    #endregion Construction

    #region Public properties

    public double K
    {
      get { return m_K; }
      set { m_K = value; }
    }
    public double C
    {
      get { return m_C; }
      set { m_C = value; }
    }
    public double M
    {
      get { return m_M; }
      set { m_M = value; }
    }
    public double Y
    {
      get { return m_Y; }
      set { m_Y = value; }
    }
    public double SlopeCorrection
    {
      get { return m_SlopeCorrection; }
      set { m_SlopeCorrection = value; }
    }
    public double Ke
    {
      get { return m_Ke; }
      set { m_Ke = value; }
    }
    public double Kr
    {
      get { return m_Kr; }
      set { m_Kr = value; }
    }
    #endregion
  }
}
