/*
 * Holds a color coding definition editor model and creates color mapping table editor models.
 * NewColorMappingTableEditorModel picks the concrete table model from the field's data type. Most
 * cases go through a protected virtual method per type, so a subclass can substitute its own table
 * model for that type. Any type not listed falls back to the generic ColorMappingTableEditorModel.
 * ActiveNumericPresentationManager reads the numeric presentation manager of AssociatedProject.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Application
{
	public class ColorMappingUserControlModel: SyrofenUserControlModel
	{
		ElementSymbologyColorCodingDefinitionEditorModel m_editorModelColorCoding;

		public ColorMappingUserControlModel(IApplicationModel aapplicationModel, ElementSymbologyColorCodingDefinitionEditorModel colorCodingEditorModel)
			: base("ColorMappingUserControlModel", aapplicationModel)
		{
			m_editorModelColorCoding = colorCodingEditorModel;
		}

		public virtual ColorMappingTableEditorModel NewColorMappingTableEditorModel(FieldDataType fieldDataType, ColorMappingManager aManager, string name, 
			NumericPresentationManager npm, IField initialField)
		{
			// Example: a Text field goes to NewTextColorMappingTableEditorModel, and a field whose
			// type has no case here gets a plain ColorMappingTableEditorModel.
			switch (fieldDataType)
			{
				case FieldDataType.DateTime:
					return NewDateTimeColorMappingTableEditorModel(aManager, name, npm, initialField); 
				case FieldDataType.Enumerated:
					// This case constructs the enumeration model directly, so overriding
					// NewEnumerationColorMappingTableEditorModel does not change what this method
					// returns for enumerated fields.
					return new EnumerationColorMappingTableEditorModel(aManager, name, npm, initialField);
				case FieldDataType.Text:
					return NewTextColorMappingTableEditorModel(aManager, name, npm, initialField);
				case FieldDataType.Referenced:
					return NewReferenceColorMappingTableEditorModel(aManager, name, npm, initialField);

                case FieldDataType.Boolean:
                    // For Boolean fields the npm argument is not passed on;
                    // CurrentNumericPresentationManager is passed instead.
                    return NewBooleanColorMappingTableEditorModel(aManager, name, CurrentNumericPresentationManager, initialField);
				default:
					// Every data type without its own case, including any added later, ends up
					// here.
					return NewColorMappingTableEditorModel(aManager, name, npm, initialField);
			}
		}

		protected virtual ColorMappingTableEditorModel NewDateTimeColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
		{
			return new DateTimeColorMappingTableEditorModel(aManager, name, npm, initialField);
		}

		protected virtual ColorMappingTableEditorModel NewEnumerationColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
		{
			return new EnumerationColorMappingTableEditorModel(aManager, name, npm, initialField);
		}

		protected virtual ColorMappingTableEditorModel NewTextColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
		{
			return new TextColorMappingTableEditorModel(aManager, name, npm, initialField);
		}

		protected virtual ColorMappingTableEditorModel NewReferenceColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
		{
			return new ReferenceColorMappingTableEditorModel(aManager, name, npm, initialField);
		}

        protected virtual ColorMappingTableEditorModel NewBooleanColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
        {
            // Like the Boolean branch of the switch, this ignores its npm parameter and passes
            // CurrentNumericPresentationManager.
            return new BooleanColorMappingTableEditorModel(aManager, name, CurrentNumericPresentationManager, initialField);
        }

		protected virtual ColorMappingTableEditorModel NewColorMappingTableEditorModel(ColorMappingManager aManager, string name, NumericPresentationManager npm, IField initialField)
		{
			return new ColorMappingTableEditorModel(aManager, name, npm, initialField);
		}
		
		public NumericPresentationManager ActiveNumericPresentationManager
		{
			get
			{
				// Reads AssociatedProject on every access, so the result follows whatever project
				// that member returns at the time.
				return AssociatedProject.NumericPresentationManager;
			}
		}

		public ElementSymbologyColorCodingDefinitionEditorModel ElementSymbologyColorCodingDefinitionEditorModel
		{
			get
			{
				return m_editorModelColorCoding;
			}
		}
	}
}
