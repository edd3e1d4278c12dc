/*
 * A plain mutable holder for four roughness values stored as doubles, with no validation or unit
 * conversion; setting one property leaves the others untouched.
 */
namespace Syrofen.StormSewer.Support.EditorModel.Domain
{
  public class MaterialRoughnesses
  {
    private double m_doubleManningsn;
    private double m_doubleKuttersn;
    private double m_doubleDarcyWeisbache;
    private double m_doubleHazenWilliamsc;

    #region Construction

    /// <summary>
    /// All four values start at 0.0 until a caller sets them.
    /// </summary>
    public MaterialRoughnesses()
    {
    }
    #endregion Construction

    #region Public properties

    public double ManningsN
    {
      get { return m_doubleManningsn; }
      set { m_doubleManningsn = value; }
    }
    public double KuttersN
    {
      get { return m_doubleKuttersn; }
      set { m_doubleKuttersn = value; }
    }
    public double DarcyWeisbachE
    {
      get { return m_doubleDarcyWeisbache; }
      set { m_doubleDarcyWeisbache = value; }
    }
    public double HazenWilliamsC
    {
      get { return m_doubleHazenWilliamsc; }
      set { m_doubleHazenWilliamsc = value; }
    }
    #endregion
  }
}
