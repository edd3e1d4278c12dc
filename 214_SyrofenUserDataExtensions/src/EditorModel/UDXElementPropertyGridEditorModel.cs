/*
 * Builds the list of field definitions that a property grid shows for the one user-data-extension
 * element at Position, chosen by that element's data type. Every member reads the element and its
 * field values through the inherited ElementAt and FieldDefinitionNamed, using the Position fixed
 * at construction. FilteredFieldDefinitions has a side effect. When the data type has changed on a
 * new, non-imported element, it overwrites the type's default value with a neutral value. It then
 * records the current type as PreviousDataType, so the reset happens once per type change rather
 * than on every refresh.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
	public class UDXElementPropertyGridEditorModel : UDXElementEditorModel, IPropertyGridEditorModel
	{
        #region Constructors

        /// <summary>
        /// Position is stored once, and FilteredFieldDefinitions, AssociatedElement and every value
        /// read or write index the element set with it.
        /// </summary>
        public UDXElementPropertyGridEditorModel(int aintPosition, IDisconnectedElementManager amanager, NumericPresentationManager anpm, ChoicesDelegate adelegateAlternativeType, ICommandItem acommentCategories, ICommandItem acommandEnumeratedField, ICommandItem acommandExpression)
            : base(amanager, anpm, adelegateAlternativeType, acommentCategories, acommandEnumeratedField, acommandExpression)
        {
			Position = aintPosition;			
		}

        #endregion

        public void UpdateElementID(int id)
        {
        }

        public IList FilteredFieldDefinitions()
        {
            // When Position lies past the last element, the grid gets an empty list instead of a
            // failing ElementAt call.
            if (Position >= Count)
            {
                return new ArrayList();
            }
            
            // The list is built in a fixed order: six common fields, then the data type, then the
            // type-specific default fields, then (except for FormulaReal) the alternative and
            // references fields.
            IList filteredFields = new ArrayList(FieldDefinitions.Count);

            filteredFields.Add(FieldDefinitionNamed(FieldNames.NameFieldName));
            filteredFields.Add(FieldDefinitionNamed(FieldNames.LabelFieldName));
            filteredFields.Add(FieldDefinitionNamed(FieldNames.CategoryFieldName));
            filteredFields.Add(FieldDefinitionNamed(FieldNames.FieldOrderFieldName));
            filteredFields.Add(FieldDefinitionNamed(FieldNames.DescriptionFieldName));
            filteredFields.Add(FieldDefinitionNamed(FieldNames.NotesFieldName));

            // Data Type Field
            UDXElement udxElement = (UDXElement)ElementAt(Position);
            filteredFields.Add(FieldDefinitionNamed(FieldNames.DataTypeFieldName));
            FieldDefinition dataTypeElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DataTypeFieldName);
            // A change is detected by comparing the element's remembered PreviousDataType with its
            // current DataType; the remembered value is refreshed further down in this method.
            bool dataTypeChanged = (udxElement.PreviousDataType == udxElement.DataType) ? false : true;

            // Default Value Fields
            FieldDefinition defaultValueElement = null;
            // The type that selects the fields is read from the DataType field definition at
            // Position, not from udxElement.DataType.
            UDXFieldDataType dataType = (UDXFieldDataType)dataTypeElement.GetValueAt(Position);
            // Each case adds the one default-value field matching the type. A data type missing
            // from this switch adds no default field at all.
            switch(dataType)
            {
                case UDXFieldDataType.Boolean:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueBooleanFieldName);
                    filteredFields.Add(defaultValueElement);
                    // The default is overwritten only when all three hold: the type just changed,
                    // the element is new, and it was not imported. Existing or imported elements
                    // keep their stored defaults.
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, false);
                    }
                    break;

                case UDXFieldDataType.DateTime:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueDateTimeFieldName);
                    filteredFields.Add(defaultValueElement);
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        // The default is today's date at midnight; for example, a current time of
                        // 14:30 gives 00:00 on the same day.
                        defaultValueElement.SetValueAt(Position, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0));
                    }
                    break;

                case UDXFieldDataType.Enumerated:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueEnumeratedFieldName);
                    filteredFields.Add(defaultValueElement);
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, 0);
                    }
                    break;

                case UDXFieldDataType.Integer:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueIntegerFieldName);
                    filteredFields.Add(defaultValueElement);
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, 0);
                    }
                    break;

                case UDXFieldDataType.LongText:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueLongTextFieldName);
                    filteredFields.Add(defaultValueElement);
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, string.Empty);
                    }
                    break;

                // Real values also get dimension, storage unit and formatter fields, so the grid
                // can show the unit and format for the number.
                case UDXFieldDataType.Real:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueRealFieldName);
                    filteredFields.Add(defaultValueElement);
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.DimensionFieldName));
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.StorageUnitIndexFieldName));
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.FormatterFieldName));
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, 0.0);
                    }
                    break;

                case UDXFieldDataType.Text:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.DefaultValueTextFieldName);
                    filteredFields.Add(defaultValueElement);
                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported)
                    {
                        defaultValueElement.SetValueAt(Position, string.Empty);
                    }
                    break;

                // A formula type has no plain default value; its expression field takes that slot,
                // and that field is cleared only if the element is also formula-based.
                case UDXFieldDataType.FormulaReal:
                    defaultValueElement = (FieldDefinition)FieldDefinitionNamed(FieldNames.ExpressionFieldName);
                    filteredFields.Add(defaultValueElement);
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.DimensionFieldName));
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.StorageUnitIndexFieldName));
                    filteredFields.Add(FieldDefinitionNamed(FieldNames.FormatterFieldName));

                    if (dataTypeChanged && AssociatedElement.IsNew && !AssociatedElement.IsImported && AssociatedElement.IsFormulaBased)
                    {
                        defaultValueElement.SetValueAt(Position, string.Empty);
                    }
                    break;
            }

            // Recording the type here means the next call sees no change. Without this step, every
            // refresh would overwrite the default again.
            udxElement.PreviousDataType = udxElement.DataType;

            // Expression Fields disappear if you are FormulaReal
            UDXFieldDataType returnDataType = (UDXFieldDataType)dataTypeElement.GetValueAt(Position);
            // The type is read again after the switch; formula fields get no alternative or
            // references fields.
            if (returnDataType != UDXFieldDataType.FormulaReal)
            {
                filteredFields.Add(FieldDefinitionNamed(FieldNames.AlternativeFieldName));
                filteredFields.Add(FieldDefinitionNamed(FieldNames.ReferencesFieldName));
            }            

            return filteredFields;
        }

        #region Properties

        /// <summary>
        /// The element is read again on each access, so it follows any change to the list behind
        /// ElementAt.
        /// </summary>
        public UDXElement AssociatedElement
        {
            get
            {
                return (UDXElement)ElementAt(Position);
            }
        }

        public IDisconnectedElementManager AssociatedManager
        {
            get
            {
                return ElementManager;
            }
        }

        #endregion
    }
}
