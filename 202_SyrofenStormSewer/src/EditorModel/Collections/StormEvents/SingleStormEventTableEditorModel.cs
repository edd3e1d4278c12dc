/*
 * Table editor for one storm event. AllowNew, AllowEdit and AllowRemove all return false. Every
 * field that the collection field list manager reports as supported becomes a unitized field
 * definition, and then a column 10 wide, in the same order.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{

	/// <summary>
	/// An editor model used to edit a single element.
	/// 
	/// Allows a user to edit a single, explicitely defined storm event without having to additionally
	/// edit a collection.
	/// </summary>
	public class SingleStormEventTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region public member functions.

		public SingleStormEventTableEditorModel( ICollectionFieldListManager aicflm,
									   string stringName,
									   NumericPresentationManager anpm ) :
			base( aicflm, stringName, anpm ) { }

		#endregion

		#region internal member functions implementing EditorModelBase.

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			get { return false; }
		}

		public override bool AllowRemove
		{
			get { return false; }
		}
		
		protected override void InitializeFieldDefinitions()
		{
			FieldCollection supportedFields = CollectionFieldListManager.SupportedFields();

			for (int i = 0; i < supportedFields.Count; i++)
			{
				// Each supported field is cast directly to IStormEventCollectionField, which
				// supplies the default value and formatter name itself. A field of any other type
				// makes this cast throw InvalidCastException.
				IStormEventCollectionField collectionField = (IStormEventCollectionField)supportedFields[i];
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
											this, collectionField, collectionField.Name,
											collectionField.DefaultValue,
											NumericPresentationManager[ collectionField.NumericFormatterName ] ) );
			}			
		}

		protected override void InitializeColumnDefinitions()
		{
			// Columns are built in FieldDefinitions order, so the column order matches the order
			// returned by SupportedFields.
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				IFieldDefinition fieldDefinition = (IFieldDefinition)FieldDefinitions[i];

                ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 10));
			}
		}

		#endregion
	}
}
