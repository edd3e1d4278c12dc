/*
 * Builds a table editor model over an IDF collection that only shows its data, because new rows,
 * edits and removals are all refused. Each supported field of the collection that matches one of
 * three field types becomes one field definition. Each field definition then becomes one column of
 * width 15, so the columns reflect whatever the field pass added, in the same order.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;



namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public class GenericIDFTableEditorModel : CollectionElementTableEditorModelBase
    {
        /// <summary>
        /// The model name passed to the base is fixed, so every instance carries the same name.
        /// </summary>
        public GenericIDFTableEditorModel
        (
            ICollectionFieldListManager    		aicflm,
            NumericPresentationManager			anpm
        )
            : base ( aicflm, "GenericIDFTableEditorModel", anpm )
        {
        }

        /// <summary>
        /// With AllowNew, AllowEdit and AllowRemove all false, the table can only be displayed.
        /// </summary>
        public override bool AllowNew
        {
            // gets
            get { return false; }
        }

        public override bool AllowEdit
        {
            // gets
            get { return false; }
        }

        public override bool AllowRemove
        {
            // gets
            get { return false; }
        }

        /// <summary>
        /// Walks the manager's supported fields in order and adds at most one definition per field.
        /// </summary>
        protected override void InitializeFieldDefinitions( )
        {
            FieldCollection supportedFields = CollectionFieldListManager.SupportedFields();
            for ( int i = 0; i < supportedFields.Count; i++ )
            {
                // The type tests run in order and the first match wins. A field that is both
                // IIDFUnitizedCollectionField and ObjectAttributeModelBase gets the unitized
                // domain definition. A field matching none of the three types is skipped and gets
                // no column.
                if ( supportedFields[i] is IIDFUnitizedCollectionField )
                {
                    IIDFUnitizedCollectionField fieldUnitized       = (IIDFUnitizedCollectionField)supportedFields[i];
                    FieldDefinitions.Add(
                        new UnitizedDomainFieldDefinition(
                            this,
                            fieldUnitized,
                            fieldUnitized.Name,
                            fieldUnitized.DefaultValue,
                            NumericPresentationManager[fieldUnitized.NumericFormatterName] ) );
                }
                else if ( supportedFields[i] is ObjectAttributeModelBase )
                {
                    ObjectAttributeModelBase field      = (ObjectAttributeModelBase)supportedFields[i];
                    // Real-valued attribute fields use the presentation formatter keyed by their
                    // TypeCategory. Fields of any other data type get a plain definition without
                    // units.
                    if ( field.FieldDataType == FieldDataType.Real )
                    {
                        FieldDefinitions.Add( new UnitizedFieldDefinition( this, field, field.Name, NumericPresentationManager[field.TypeCategory] ) );
                    }
                    else
                    {
                        FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );
                    }
                }
                else if ( supportedFields[i] is IIDFCollectionField )
                {
                    IIDFCollectionField field           = supportedFields[i] as IIDFCollectionField;
                    FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );
                }
            }
        }

        protected override void InitializeColumnDefinitions( )
        {
            for ( int i = 0; i < FieldDefinitions.Count; i++ )
            {
                IFieldDefinition fd         = (IFieldDefinition)FieldDefinitions[i];
                // Adds one column per field definition, in the same order, each 15 wide.
                ColumnDefinitions.Add( new ColumnDefinition( fd, 15 ) );
            }
        }
    }
}
