/*
 * Wraps a single symbology definition ID. The parameterless constructor sets the ID to 0, and the
 * setter lets it change afterwards.
 */
namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionsElement
  {
    private int m_symbologyDefinitionId;

    public SymbologyDefinitionsElement()
      : this(0)
    {
    }

    public SymbologyDefinitionsElement(int symbologyDefinitionId)
    {
      m_symbologyDefinitionId = symbologyDefinitionId;
    }

    public int SymbologyDefinitionID
    {
      get { return m_symbologyDefinitionId; }
      set { m_symbologyDefinitionId = value; }
    }
  }
}
