/*
 * Abstract base for efficiency-table library editors. It gives every derived table one editable
 * column, the extreme flow factor, which is shown with the FixedThreeDigitsZeroOff format and is
 * 15 wide. Rows may be added, edited and removed, and column labels cannot be edited; every other
 * layout flag is left to the base class.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public abstract class EffTableLibraryCollectionTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
  {
    public EffTableLibraryCollectionTableEditorModelBase( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    #region Overrides
    public override bool AllowNew
    {
      get
      {
        return true;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return true;
      }
    }
    #endregion

    #region SCElementTableEditorModelBase
    public override bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// The factor starts at the field's default value, so the named field must be an IEditField.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IEditField ief = null;

      ief = CollectionFieldListManager.Field( "EffTableCurve_ExtremeFlowFactor" ) as IEditField;
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , ief , ief.Name , ief.DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedThreeDigitsZeroOff ) ] ) );
    }

    /// <summary>
    /// Finds the definition created in InitializeFieldDefinitions by the same name.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "EffTableCurve_ExtremeFlowFactor" ) , 15 ) );
    }
    #endregion
  }
}
