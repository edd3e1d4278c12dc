/*
 * Read-only table over element results. Every field the field list manager reports as supported
 * becomes a column, with its definition chosen by data type and its width taken from the field
 * itself. No rows can be added, edited or removed, and each definition is also marked ReadOnly.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class ElementResultsTableEditorModel : CollectionElementTableEditorModelBase
  {
    /// <summary>
    /// The event arguments are passed straight to the base constructor.
    /// </summary>
    public ElementResultsTableEditorModel( ICollectionFieldListManager cflm , string name , NumericPresentationManager npm , CollectionEventArgs arguments )
      : base( cflm, name , npm , arguments )
    {
    }

    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Walks the supported fields in order and picks a definition kind for each data type. Booleans
    /// default to false, integers to 0, reals to 0.0 with the field type's formatter, and text and
    /// object references to an empty string. Enumerated and referenced fields get choice
    /// definitions, and referenced ones show labels only. Any other data type throws
    /// NotSupportedException, which stops initialization.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      FieldCollection fields = CollectionFieldListManager.SupportedFields();
      for ( int i = 0 ; i < fields.Count ; i++ )
      {
        IField field = fields[ i ];
        IFieldDefinition def = null;

        switch ( field.FieldDataType )
        {
          case Syrofen.Support.Support.FieldDataType.Boolean:
            def = new DomainFieldDefinition( this , field , field.Name , false ); 
            break;

          case FieldDataType.Enumerated:
            def = ChoiceFieldDefinitionFactory.New( field.Name , this , field as IEnumeratedField , true );
            break;

          case FieldDataType.Integer:
            def = new DomainFieldDefinition( this , field , field.Name , 0 );
            break;

          case FieldDataType.Referenced:
            def = ChoiceFieldDefinitionFactory.New( field.Name , this , field , (field as IReferenceField).ReferencedElementManager , ElementIdentifierFormat.LabelOnly );
            break;

          case FieldDataType.Real:
            def = new UnitizedDomainFieldDefinition( this , field , field.Name ,
                                          0.0d , NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
            break;

          case FieldDataType.Text:
          case FieldDataType.ObjectReference:
            def = new DomainFieldDefinition( this , field , field.Name , string.Empty );
            break;

          default:
            throw new NotSupportedException( "Invalid fieldDataType" );
        }

        // Setting ReadOnly needs the concrete FieldDefinitionBase type; a definition of any other
        // type would throw InvalidCastException here.
        if ( def != null )
        {
          ((FieldDefinitionBase)def).ReadOnly = true;
          FieldDefinitions.Add( def );
        }
      }
    }

    /// <summary>
    /// Column order follows FieldDefinitions. Each width comes from the matching field, which must
    /// implement IElementResultsCollectionField or the cast throws.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      for ( int i = 0 ; i < FieldDefinitions.Count ; i++ )
      {
        IFieldDefinition fieldDefinition =  (IFieldDefinition) FieldDefinitions[i];
        IElementResultsCollectionField elementResultsField = (IElementResultsCollectionField) CollectionFieldListManager.Field( fieldDefinition.Name );
        ColumnDefinitions.Add( new ColumnDefinition( fieldDefinition , elementResultsField.ColumnWidth ) );
      }
    }
  }
}
