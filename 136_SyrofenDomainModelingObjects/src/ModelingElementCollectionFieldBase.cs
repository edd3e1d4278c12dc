/*
 * Stores a collection attribute either as serialized bytes in the element's ordinary field value
 * or through the data broker's own collection storage, depending on whether the field type is
 * serialized as binary. Reads wrap a DataTable in a list manager built from the domain data set
 * and field type, and writes take the DataTable back out of that manager. In binary mode each
 * write also stores the row count in a companion count field that is looked up by name.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Common base class for managing collection attributes.
	/// </summary>
	public abstract class ModelingElementCollectionFieldBase : ModelingElementEditFieldBase, ICollectionField
	{
		#region ModelingElementEditFieldBase Overrides

		public override object GetValue( int elementID )
		{
			// The stored bytes are deserialized into an empty table shaped for this field, so the
			// result has the field's columns.
			if ( FieldType.IsSerializedAsBinary )
			{
				return NewCollectionFieldListManager( 
					DataLibrary.DeserializeCollectionValue( 
						( byte[] )base.GetValue( elementID ), 
						ModelingElementManagerDataBroker.GetEmptyCollectionTable( Id ) ) );
			}

			return NewCollectionFieldListManager( 
				ModelingElementManagerDataBroker.GetCollectionValue( elementID, Id ) );
		}

		public override void SetValue( int elementID, object value )
		{
			if ( FieldType.IsSerializedAsBinary )
			{
				// The value must be an InMemoryCollectionFieldListManagerBase, or the cast throws.
				DataTable dataTable = ( ( InMemoryCollectionFieldListManagerBase )value ).DataTable;

				base.SetValue( elementID, DataLibrary.SerializeCollectionValue( dataTable ) );
				// Keeps the companion count field in step with the serialized rows; a table of 3
				// rows stores 3.
				ModelingElementManagerDataBroker.SetValue( elementID, CountFieldTypeId, dataTable.Rows.Count );
				return;
			}

			ModelingElementManagerDataBroker.SetCollectionValue( elementID, Id, ( ( InMemoryCollectionFieldListManagerBase )value ).DataTable );
		}

		public override IDictionary GetValues()
		{
			// Reading all values at once works only for binary fields, where each element's bytes
			// become a separate list manager keyed by element ID.
			if ( FieldType.IsSerializedAsBinary )
			{
				IHmIDToObjectDictionary sourceValues = ( IHmIDToObjectDictionary )base.GetValues();

				IHmIDToObjectDictionary values = DictionaryLibrary.NewHmIDToObjectDictionary( sourceValues.Count );

				IHmIDToObjectDictionaryEnumerator enumer = sourceValues.GetEnumerator();

				while ( enumer.MoveNext() )
				{
					values[enumer.Int32Key] = NewCollectionFieldListManager( 
						DataLibrary.DeserializeCollectionValue( 
							( byte[] )enumer.Value, 
							ModelingElementManagerDataBroker.GetEmptyCollectionTable( Id ) ) );
				}

				return values;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public override void SetValues( SetValuesOperation operation, object value )
		{
			// Bulk writes are rejected for collection fields.
			throw new NotSupportedException();
		}

		public override object DefaultValue
		{
			get
			{
				// The default is a list manager over an empty table, not a null value.
				return NewCollectionFieldListManager( 
					ModelingElementManagerDataBroker.GetEmptyCollectionTable( FieldType.Id ) );
			}
		}
		#endregion

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return NewCollectionFieldListManager( ModelingElementManagerDataBroker.GetEmptyCollectionTable( Id ) );
		}

		public ModelingElementCollectionFieldBase( IDomainDataSet domainDataSet,
								 IFieldType					attributeType,
								 IModelingElementManagerDataBroker	modelingElementManagerDataBroker )
			: base( domainDataSet, attributeType, modelingElementManagerDataBroker )
		{
		}

		protected ICollectionFieldListManager NewCollectionFieldListManager( DataTable dataTable )
		{
			return new ModelingElementCollectionFieldListManager( DomainDataSet, FieldType, dataTable );
		}

		protected int CountFieldTypeId
		{
			get
			{
				// Zero means the ID has not been looked up yet, so the lookup runs once and is
				// then cached; if the lookup itself returns 0, it repeats on every call.
				if ( countFieldTypeId == 0 )
				{
					ModelingElementType modelingElementType = ( ( IModelingElementFieldType )FieldType ).ModelingElementType;

                    // The count field's name is this field's name plus "Count", so a field named
                    // Items uses ItemsCount.
                    countFieldTypeId = ModelingElementManagerDataBroker.Connection
                        .ModelingElementFieldTypeDataBroker( modelingElementType ).GetId( Name + "Count", ElementTypeID, modelingElementType );
				}

				return countFieldTypeId;
			}
		}

		private int countFieldTypeId;
	}
}
