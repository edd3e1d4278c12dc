using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	/// <summary>
	/// Builds the field definition for one field of an engineering library entry (written for the
	/// pattern and pump definition library editor models, which the library explorer's property
	/// grids derive from): enumerated fields get a choice, real fields a unitized definition with
	/// the field type's formatter, collections a table of the given type, the rest a plain one.
	/// </summary>
	internal static class EngineeringLibraryEditorModelSupport
	{
		internal static IFieldDefinition NewLibraryFieldDefinition(IDomainElementEditorModel editorModel, IField field, NumericPresentationManager npm, Type collectionTableType)
		{
			if (field.FieldDataType == FieldDataType.Collection)
			{
				return new CollectionDomainFieldDefinition(field.Name, collectionTableType, editorModel, npm, field, field.Name);
			}
			if (field.FieldDataType == FieldDataType.Real && field is IDomainField)
			{
				return FieldDefinition.NewFieldDefinition(field, editorModel, npm[((IDomainField)field).FieldType.NumericFormatterName]);
			}
			if (field.FieldDataType == FieldDataType.Real)
			{
				return new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue);
			}
			return FieldDefinition.NewFieldDefinition(field, editorModel);
		}
	}
}
