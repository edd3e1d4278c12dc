/*
 * Table editor model for a roughness curve keyed by flow. Each row holds a RoughnessFlowCurve_Flow
 * value plus four roughness values: ManningsN, KuttersN, DarcyWeisbachE and HazenWilliamsC. Field
 * definitions and columns are built separately, and the columns are ordered differently from the
 * definitions. No layout or edit flags are overridden here, so they come from
 * SelectableCollectionElementTableEditorModelBase.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class RoughnessFlowCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
  {
    public RoughnessFlowCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    #region Abstract Method Implementation
    protected override void InitializeFieldDefinitions()
    {
      IField editField = null;

      editField = CollectionFieldListManager.Field( "RoughnessFlowCurve_ManningsN" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedSeven ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessFlowCurve_KuttersN" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedSix ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessFlowCurve_DarcyWeisbachE" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.LengthInches ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessFlowCurve_HazenWilliamsC" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FixedTen ) ] ) );

      editField = CollectionFieldListManager.Field( "RoughnessFlowCurve_Flow" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.VolumeUnit ) ] ) );
    }

    /// <summary>
    /// Column order is set here, independently of the order the definitions were added: Flow comes
    /// first, then DarcyWeisbachE, HazenWilliamsC, KuttersN and ManningsN, each 15 wide. Each
    /// column finds its definition by name, so these names must match those in
    /// InitializeFieldDefinitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessFlowCurve_Flow" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessFlowCurve_DarcyWeisbachE" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessFlowCurve_HazenWilliamsC" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessFlowCurve_KuttersN" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RoughnessFlowCurve_ManningsN" ) , 15 ) );
    }
    #endregion
  }
}
