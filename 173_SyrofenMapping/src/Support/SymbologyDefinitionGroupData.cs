/*
 * Holds only the shared visible, active and expanded flags for a group entry. Clone returns a new
 * instance that carries the same ID and those three flags, so changes to the copy do not affect
 * the original.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionGroupData : SymbologyDefinitionDataBase, ICloneable<SymbologyDefinitionGroupData>
  {
    public SymbologyDefinitionGroupData()
      : base("SymbologyDefinitionGroupData")
    {
    }

    public SymbologyDefinitionGroupData(int id)
      : base("SymbologyDefinitionGroupData", id)
    {
    }

    #region Public Methods

    public SymbologyDefinitionGroupData Clone()
    {
      SymbologyDefinitionGroupData clone = new SymbologyDefinitionGroupData(this.ID);
      clone.Visible = this.Visible;
      clone.Active = this.Active;
      clone.Expanded = this.Expanded;
      return clone;
    }

    #endregion
  }
}
