/*
 * Adds two fields to the base import editor model for an initial-settings import: a boolean that
 * switches on creating a selection set, and a label for that set. InitializeFieldDefinitions
 * appends them after the base fields. The label field becomes read-only for any row where the
 * boolean is false. ElementProperties lists the four element properties the model exposes.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
    public class InitialSettingsImportEditorModel : ImportEditorModelBase
    {
        public InitialSettingsImportEditorModel(string name, InitialSettingsImportElement element)
            : base(name, element)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            // Calling the base first keeps its fields ahead of the two added here.
            base.InitializeFieldDefinitions();

            IField field = null;
            field = new ObjectAttributeModel(NewCreateSelectionSetAttributeDefinition(), base.Element, CREATE_SELECTION_SET);
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewSelectionSetLabelAttributeDefinition(), base.Element, SELECTION_SET_LABEL);
            // The read-only delegate is attached through the last list entry, so it must be set
            // right after this Add and before any other field is appended.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = SelectionSetLabelReadOnlyDelegate;
        }

        /// <summary>
        /// Finds the CREATE_SELECTION_SET field by name and reads its value for the same row id.
        /// For example, false there returns true, which locks the label.
        /// </summary>
        private bool SelectionSetLabelReadOnlyDelegate(IFieldDefinition fd, int id)
        {
            IPositioningFieldDefinition createSelectionSetFd = BindingFieldDefinitionNamed(CREATE_SELECTION_SET) as IPositioningFieldDefinition;
            return !(bool)createSelectionSetFd.GetValueAt(id);
        }

        private IAttributeDefinition NewIgnoreActiveElementsAttributeDefinition()
        {
            return
                new DisconnectedAttributeDefinition(
                    IGNORE_INACTIVE_ELEMENTS
                    , typeof(bool)
                    , string.Empty
                    , Unit.None
                    , ChoiceValidaterFactory.Current.None()
                    , string.Empty
                    , TextManager.Current["domainStandardFieldsCategory"]
                    , null
                    , false);
        }

        /// <summary>
        /// A boolean with no unit and no choice validation, shown under the domain standard fields
        /// category text.
        /// </summary>
        private IAttributeDefinition NewCreateSelectionSetAttributeDefinition()
        {
            return
                new DisconnectedAttributeDefinition(
                    CREATE_SELECTION_SET
                    , typeof(bool)
                    , string.Empty
                    , Unit.None
                    , ChoiceValidaterFactory.Current.None()
                    , string.Empty
                    , TextManager.Current["domainStandardFieldsCategory"]
                    , null
                    , false);
        }

        private IAttributeDefinition NewSelectionSetLabelAttributeDefinition()
        {
            return NewLabelAttributeDefinition(SELECTION_SET_LABEL);
        }

        /// <summary>
        /// A fresh array is built on each read.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { 
                    HISTORICAL_DATE_TIME
                    , IGNORE_INACTIVE_ELEMENTS
                    , CREATE_SELECTION_SET
                    , SELECTION_SET_LABEL };
            }
        }

        /// <summary>
        /// This name serves as the attribute name, the ObjectAttributeModel key and the lookup name
        /// in the read-only delegate, so all three stay in step.
        /// </summary>
        public const string CREATE_SELECTION_SET = "CreateSelectionSet";
        public const string SELECTION_SET_LABEL = "SelectionSetLabel";
    }
}
