/*
 * Table editor model for a roughness curve keyed by depth. Each row holds a
 * RoughnessDepthCurve_Depth value plus four roughness values: ManningsN, KuttersN, DarcyWeisbachE
 * and HazenWilliamsC. Field definitions and columns are built separately, and the columns are
 * ordered differently from the definitions. No layout or edit flags are overridden here, so they
 * come from SelectableCollectionElementTableEditorModelBase.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class RoughnessDepthCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
  {
    public RoughnessDepthCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    #region Abstract Method Implementation
    protected override void InitializeFieldDefinitions()
    {
      IField editField = null;

      editField = CollectionFieldListManager.Field( "RoughnessDepthCurve_ManningsN" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedSeven ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessDepthCurve_KuttersN" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedSix ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessDepthCurve_DarcyWeisbachE" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.LengthInches ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessDepthCurve_HazenWilliamsC" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedTen ) ] ) );
      
      editField = CollectionFieldListManager.Field( "RoughnessDepthCurve_Depth" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.LengthFourDigits ) ] ) );
    }

    /// <summary>
    /// Column order is set here, independently of the order the definitions were added: Depth comes
    /// first, then DarcyWeisbachE, HazenWilliamsC, KuttersN and ManningsN, each 15 wide. Each
    /// column finds its definition by name, so these names must match those in
    /// InitializeFieldDefinitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessDepthCurve_Depth" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessDepthCurve_DarcyWeisbachE" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessDepthCurve_HazenWilliamsC" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessDepthCurve_KuttersN" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessDepthCurve_ManningsN" ) , 15 ) );
    }

    #endregion
  }
}
