using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	/// <summary>
	/// Builds the field definition for one field of an engineering library entry (written for the
	/// pattern and pump definition library editor models, which the library explorer's property
	/// grids derive from): enumerated fields get a choice, real fields a unitized definition with
	/// the field type's formatter where it names one, collections a table of the given type, the
	/// rest a plain one.
	/// </summary>
	internal static class EngineeringLibraryEditorModelSupport
	{
		/// <summary>
		/// The library's field of that name, or null when its definition holds none (the
		/// library's own lookup throws for an unknown name).
		/// </summary>
		internal static IField SupportedField(IEngineeringLibrary library, string name)
		{
			foreach (IField field in library.SupportedFields())
			{
				if (field.Name == name)
					return field;
			}
			return null;
		}

		internal static IFieldDefinition NewLibraryFieldDefinition(IDomainElementEditorModel editorModel, IField field, NumericPresentationManager npm, Type collectionTableType)
		{
			if (field.FieldDataType == FieldDataType.Collection)
			{
				return new CollectionDomainFieldDefinition(field.Name, collectionTableType, editorModel, npm, field, field.Name);
			}
			if (field.FieldDataType == FieldDataType.Real)
			{
				// A library field type that names no formatter (or one the project does not hold)
				// shows its stored value as it is.
				string formatterName = field is IDomainField ? ((IDomainField)field).FieldType.NumericFormatterName : null;
				NumericFormatter formatter = string.IsNullOrEmpty(formatterName) ? null : npm[formatterName];
				if (formatter != null)
				{
					return FieldDefinition.NewFieldDefinition(field, editorModel, formatter);
				}
				return new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue);
			}
			return FieldDefinition.NewFieldDefinition(field, editorModel);
		}
	}
}
