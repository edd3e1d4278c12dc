/*
 * Builds a grid over one collection field of a worksheet. It creates one field definition for each
 * field the collection manager supports, then one column for each definition, all of the same
 * width. Real-valued domain fields get unit-aware formatting from the same formatter lookup the
 * worksheet editor uses.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// A grid over a worksheet's collection field (an irregular section's points or segments):
	/// one column each of the collection's fields.
	/// </summary>
	public class WorksheetCollectionTableEditorModel : CollectionElementTableEditorModelBase
	{
		public WorksheetCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			foreach (IField field in CollectionFieldListManager.SupportedFields())
			{
				// Only fields that are both Real and IDomainField get a unitized definition, with
				// a default of 0.0 and a formatter chosen from the field's name and its storage
				// unit. Every other field gets a plain definition, with null passed for its last
				// argument.
				if (field.FieldDataType == FieldDataType.Real && field is IDomainField)
					FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
						FlowMasterElementEditorModel.FormatterFor(NumericPresentationManager, field.Name, ((IDomainField)field).FieldType.StorageUnit())));
				else
					FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, null));
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
			{
				// Columns follow the order of FieldDefinitions, and each one is given width 12.
				ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 12));
			}
		}
	}
}
