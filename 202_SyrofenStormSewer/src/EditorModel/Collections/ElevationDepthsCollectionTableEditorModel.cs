/*
 * Table editor model for elevation-depth rows. The first supported field becomes a plain column,
 * and every later field becomes a length column with three fraction digits and trailing zeros off.
 * Every column is 10 wide, in the order the definitions were added.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class ElevationDepthsCollectionTableEditorModel : CollectionElementTableEditorModelBase
  {
    public ElevationDepthsCollectionTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {      
    }

    protected override void InitializeFieldDefinitions()
    {
      FieldCollection fields = CollectionFieldListManager.SupportedFields();

      // Index 0 is read without a count check, so at least one supported field is required; this
      // first field gets no numeric formatter.
      IField field = fields[ 0 ];
      FieldDefinitions.Add( new FieldDefinition( this , field , field.Name ) );

      for ( int i = 1 ; i < fields.Count ; i++ )
      {
        field = fields[i];
        FieldDefinitions.Add( new UnitizedFieldDefinition( this , field , field.Name ,
                  NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.LengthThreeFractionDigitsZerosOff ) ] ) );
      }
    }

    protected override void InitializeColumnDefinitions()
    {
      for ( int i = 0 ; i < FieldDefinitions.Count ; i++ )
      {
        ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitions[i] as IFieldDefinition , 10 ) );
      }
    }
  }
}
