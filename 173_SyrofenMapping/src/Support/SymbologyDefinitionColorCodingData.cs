/*
 * Holds the shared visible, active and expanded flags for a color-coding entry and adds no
 * settings of its own. Clone builds a new instance with the same ID, while CopyFrom overwrites an
 * existing one in place.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionColorCodingData : SymbologyDefinitionDataBase, ICloneable<SymbologyDefinitionColorCodingData>
  {
    public SymbologyDefinitionColorCodingData()
      : base("SymbologyDefinitionColorCodingData")
    {
    }

    public SymbologyDefinitionColorCodingData(int id)
      : base("SymbologyDefinitionColorCodingData", id)
    {
    }

    #region Public Methods

    public SymbologyDefinitionColorCodingData Clone()
    {
      SymbologyDefinitionColorCodingData clone = new SymbologyDefinitionColorCodingData(this.ID);
      clone.Visible = this.Visible;
      clone.Active = this.Active;
      clone.Expanded = this.Expanded;
      return clone;
    }

    /// <summary>
    /// Leaves ID untouched, so the target keeps its own identity and only takes on the three flags.
    /// </summary>
    public void CopyFrom(SymbologyDefinitionColorCodingData data)
    {
      this.Visible = data.Visible;
      this.Active = data.Active;
      this.Expanded = data.Expanded;
    }

    #endregion
  }
}
