/*
 * Column for row headers: every cell is read-only, reads as an empty string and ignores writes.
 * The label comes from TextManager's "RowHeaderLabel" entry and also serves as the short label.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
  public class RowHeaderColumnDefinition : ColumnDefinition
  {
    /// <summary>
    /// Constructs a row header column definition that supports a
    /// maximum of <paramref name="acharwidth"/> characters.
    /// </summary>
    /// <param name="acharwidth"></param>
    public RowHeaderColumnDefinition(int acharwidth)
      : base(null, acharwidth)
    {
      Label = TextManager.Current["RowHeaderLabel"];
    }

    public override bool GetReadOnlyAt(int aindex)
    {
      return true;
    }

    public override object GetValueAt(int aindex)
    {
      return string.Empty;
    }

    public override void SetValueAt(int aindex, object avalue)
    {
    }

    public override object DefaultValue
    {
      get
      {
        return string.Empty;
      }
    }

    public override string ShortLabel
    {
      get
      {
        return Label;
      }
    }

    public override FieldDataType FieldDataType
    {
      get
      {
        return FieldDataType.Text;
      }
    }

    public override CommandItemCollection ExtraEditCommands
    {
      get
      {
        // Returns a new empty collection on every call, so no extra edit commands appear.
        return new CommandItemCollection();
      }
    }
  }
}
