using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
  /// Exposes each picker element's label as the single "Label" string field, addressed by position.
  /// </summary>
  public class FlexTableColumnPickerLabelField : ElementListManagerEditFieldBase
    {
    #region IEditField Implementation
    /// <summary>
    /// The type of the field value. Each field has a single unique type. The
    /// FieldDataType property indicate the type of the field values.
    /// </summary>
    public override FieldDataType FieldDataType
      {
      get{return FieldDataType.Text;}
      }

    /// <summary>
    /// The unique name of this field. Cannot be modified except for the physical element movel
    /// native field
    /// </summary>
    public override string Name
      {
      get{return "Label";}
      }

    /// <summary>
    /// The default value of the field.
    /// </summary>
    public override object DefaultValue
      {
      get{return string.Empty;}
      }

    /// <summary>
    /// The value of this field for a specified element.
    /// </summary>
    public override object GetValue(int position)
      {
      object element = Manager.ElementAt( position );
      FlexTableColumnPickerElement fsnme = (FlexTableColumnPickerElement) element;
      return fsnme.Label;
      }

    /// <summary>
    /// Sets the value of this field for a specified element.
    /// </summary>
    public override void SetValue(int position, object value)
      {
      object element = Manager.ElementAt( position );
      FlexTableColumnPickerElement fsnme = (FlexTableColumnPickerElement) element;
      // The element ignores assigned labels, so this leaves the shown value unchanged.
      fsnme.Label = (string) value;
      }

    #endregion
    #region Construction/Destruction

    public FlexTableColumnPickerLabelField( IElementListManager manager ) : base(manager)
      {
      }
    #endregion
    }
  }
