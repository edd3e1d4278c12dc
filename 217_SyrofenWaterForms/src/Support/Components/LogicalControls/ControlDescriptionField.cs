/*
 * Supplies a description field for a logical control: ids below 1 yield an empty string, and all
 * other value lookups and the default value are forwarded to the DescriptionField held by the base
 * class.
 */
#region Using Directives
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
  public class ControlDescriptionField : ControlDescriptionFieldBase
  {
    #region Constructors

    /*-----------------------------------------------------------------------
     *	Constructor
     *-----------------------------------------------------------------------*/
    public ControlDescriptionField(IEditField afieldDescription, IEditField afieldDefineDescription) :
      base(afieldDescription, afieldDefineDescription)
    {
      // no code required.
    }

    #endregion // Constructors


    #region Overridden Object Members

    /*-----------------------------------------------------------------------
     *	GetValue()
     *---------------------------------------------------------------------*/
    public override object GetValue(int id)
    {
      // Ids of zero or less get an empty string without a lookup, so id 0 or -3 never reaches
      // DescriptionField.
      if (id < 1)
      {
        return string.Empty;
      }
      else
      {
        return DescriptionField.GetValue(id);
      }
    }

    #endregion // Overriden Object Members

    /// <summary>
    /// As with GetValue for valid ids, the default is read straight from DescriptionField.
    /// </summary>
    public override object DefaultValue
    {
      get
      {
        return DescriptionField.DefaultValue;
      }
    }
  }
}
