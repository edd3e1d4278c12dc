/*
 * Shared base for symbology definition editors that let the user pick a domain field and a
 * selection set. InitializeFieldDefinitions appends the FieldName and SelectionSet choice
 * definitions, and the constructor then binds SelectionSet choices and turns a non-int value into
 * -1, the id of the all-elements entry. Field choices start from AvailableFieldsCore (supported
 * plus result fields of the current element type's domain manager), are filtered by the subclass's
 * FilterAvailableFields, wrapped as FieldNameProperties and cached in m_AvailableFields.
 * Selection-set choices are rebuilt from the project's SelectionSetManager on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Adapting
{
    public abstract partial class ElementSymbologyDefinitionEditorModel : ElementSymbologyChildEditorModel
    {
        #region Member Variables
        /// <summary>
        /// Cache of FieldNameProperties choices built on the first AvailableFields call; nothing in
        /// this class clears it, so later changes to the available fields are not picked up unless
        /// a subclass resets it to null.
        /// </summary>
        protected IList m_AvailableFields;
        /// <summary>
        /// Backing field for InitialSelectedDomainElementField; this class only stores and returns
        /// it.
        /// </summary>
        private FieldNameProperties m_initialSelectedDomainElementField;
        #endregion Member Variables

        #region Construction
        public ElementSymbologyDefinitionEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
            : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {

            // The as-cast with a null check skips all selection-set setup when the definition is
            // missing or of another type.
            ChoiceDomainFieldDefinition fielddef = FieldDefinitionNamed("SelectionSet") as ChoiceDomainFieldDefinition;
            if (fielddef != null)
            {
                // Selection-set choices are DictionaryEntryEx items whose Value is the set id and
                // whose Key is the display label.
                fielddef.ChoiceValueMember = "Value";
                fielddef.ChoiceDisplayMember = "Key";

                // retrieving the available selection sets ensures the current selection set present in the element is included if its selection set has been deleted.
                IList choices = AvailableSelectionSets(null, 0);

                // A value that is not an int, such as null, becomes -1, which matches the
                // all-elements entry that AvailableSelectionSets always puts first.
                object value = fielddef.Value;
                if (!(value is int))
                {
                    fielddef.Value = -1;
                }
            }
        }
        #endregion Construction

        #region Public Properties
        /// <summary>
        /// Sets or contains the position within the collection of the item being edited.
        /// </summary>
        public virtual void SetPosition(int position)
        {
            // Keeps editId equal to the new position so both refer to the same item.
            this.position = position;
            editId = position;
        }

        #endregion Public Properties

        #region Public Properties
        /// <summary> 
        /// Gets the filtered collection of available fields.
        /// </summary>
        public FieldCollection AvailableFieldCollection
        {
            // Unlike AvailableFields this is not cached: each read rebuilds and refilters the
            // field collection.
            get
            {
                return FilterAvailableFields(AvailableFieldsCore());
            }
        }

        /// <summary>
        /// Gets the currently selected DomainElementField.
        /// </summary>
        public IField SelectedDomainElementField
        {
            get
            {
                // A Position of -1 means no item is selected; a NullField with empty name and
                // label is returned instead of null, but DomainElementFieldNamed can still return
                // null when the stored name is not found.
                if (Position > -1)
                {
                    ChoiceDomainFieldDefinition fieldDef = (ChoiceDomainFieldDefinition)FieldDefinitionNamed("FieldName");
                    // Assumes the definition's value is a FieldNameProperties; a null value makes
                    // the Name access throw.
                    string fieldName = ((FieldNameProperties)fieldDef.Value).Name;
                    IField val = DomainElementFieldNamed(fieldName);
                    return val;
                }
                else
                {
                    return new NullField(string.Empty, string.Empty);
                }
            }
        }

        public string SelectedDomainElementFieldName
        {
            get
            {
                // Turns the stored field name into its display label by scanning the choices for a
                // matching Name; for example a stored name "X" with a choice whose Name is "X" and
                // Label is "Length" gives "Length", and no match gives an empty string.
                IBindingFieldDefinition fieldDef = (IBindingFieldDefinition)FieldDefinitionNamed("FieldName");
                string id = ((FieldNameProperties)fieldDef.Value).Name;

                IList choiceValues = ((ChoiceDomainFieldDefinition)fieldDef).Choices;

                for (int i = 0; i < choiceValues.Count; i++)
                {
                    if (((FieldNameProperties)choiceValues[i]).Name == id)
                    {
                        return ((FieldNameProperties)choiceValues[i]).Label;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Repopulates the current ElementSymbologyDefinition's selected list with items chosen from the SelectionSet field.
        /// </summary>
        public void RepopulateSelectedIDs()
        {
            // CurrentElementSymbology is null when Position is past the end of the list, which
            // makes the following call throw.
            ElementSymbologyDefinition elementSymbologyDefinition = (ElementSymbologyDefinition)CurrentElementSymbology;
            elementSymbologyDefinition.RepopulateSelectedIDs(DomainApplicationModel);
        }

        /// <summary>
        /// Sets the selection set ID of the SelectionSet field and of the current element symbology.
        /// Negative IDs are ignored.
        /// </summary>
        public void SetSelectionSetID(int selectionSetID)
        {
            // Besides other negatives, this rejects -1, so the all-elements choice can't be set
            // through this method.
            if (selectionSetID < 0)
            {
                return;
            }
            ChoiceDomainFieldDefinition fieldDef = FieldDefinitionNamed("SelectionSet") as ChoiceDomainFieldDefinition;
            if (fieldDef != null)
            {
                // Both the editor field and the stored element are updated so they stay in
                // agreement.
                fieldDef.Value = selectionSetID;
                ElementSymbologyDefinition elementSymbologyDefinition = (ElementSymbologyDefinition)CurrentElementSymbology;
                elementSymbologyDefinition.SelectionSet = selectionSetID;
            }
        }
        #endregion Public Properties

        #region Protected Methods
        /// <summary>
        /// Returns the domain element field corresponding to the given name.
        /// </summary>
        protected IField DomainElementFieldNamed(string name)
        {
            // Searches the unfiltered, uncached collection, so it can find fields that the
            // subclass filter hides; null means no match.
            foreach (IField field in AvailableFieldsCore(null, Position))
            {
                if (field.Name == name)
                {
                    return field;
                }
            }
            return null;
        }

        protected bool FieldNameExists(string name)
        {
            // Uses the cached, filtered list, so a name the subclass filters out reports false
            // even if the domain manager supports it.
            IList availableFields = AvailableFields(null, Position);
            foreach (FieldNameProperties field in availableFields)
            {
                if (field.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Initializes the field definitions for this EditorModel
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first, so FieldName and SelectionSet come after them
            // in FieldDefinitions.
            base.InitializeFieldDefinitions();

            FieldDefinitions.Add(NewFieldNameFieldDefinition());
            FieldDefinitions.Add(NewSelectionSetFieldDefinition());
        }

        /// <summary>
        /// Matches the ChoicesDelegate signature so it can feed the SelectionSet definition; the
        /// parameters are not used.
        /// </summary>
        protected IList AvailableSelectionSets(IFieldDefinition fielddef, int position)
        {
            // This lookup is outside the try block, so a missing project or manager throws to the
            // caller instead of yielding an empty list.
            ISelectionSetManager manager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).SelectionSetManager;
            try
            {
                ModelingElementCollection selectionsets = manager.Elements();
                // One extra slot for the all-elements entry.
                ArrayList choices = new ArrayList(selectionsets.Count + 1);
                choices.Add(new DictionaryEntryEx(TextManager.Current["hma.ElementSymbologyDefinitionEditorModelAvailableSelectionSetsAllElements"], -1));
                for (int c = 0; c < selectionsets.Count; c++)
                {
                    choices.Add(new DictionaryEntryEx(selectionsets[c].Label, selectionsets[c].Id));
                }

                ChoiceDomainFieldDefinition selectionSetsfielddef = (ChoiceDomainFieldDefinition)FieldDefinitionNamed("SelectionSet");
                object value = selectionSetsfielddef.Value;

                // Keeps the current value selectable after its set was deleted: for example, with
                // sets 3 and 5 present and a stored value of 7, a subset entry carrying 7 is
                // appended.
                if (value is int && (int)value >= 0 && !ContainsValue(choices, value))
                {
                    choices.Add(new DictionaryEntryEx(TextManager.Current["hma.ElementSymbologyDefinitionEditorModelAvailableSelectionSetsSubset"], selectionSetsfielddef.Value));
                }

                // Sorting starts at index 1, so with two sets the range covers indices 1 to 2 (or
                // 1 to 3 with a subset entry); with no sets there is at most the all-elements
                // entry and one subset entry, so nothing is sorted.
                if (selectionsets.Count > 0)
                {
                    // Leave first item ("All elements in project.") at the top of the list.
                    choices.Sort(1, choices.Count - 1, new StringKeyDictionaryEntryExComparer());
                }

                return choices;
            }
            catch
            {
                return new ArrayList();
            }
        }

        /// <summary>
        /// Both parameters are ignored; the cast assumes the current item is an
        /// ElementSymbologyDefinition, and an ElementTypeID of -1 means no element type, giving an
        /// empty collection.
        /// </summary>
        protected virtual FieldCollection AvailableFieldsCore(IFieldDefinition fielddef, int position)
        {
            FieldCollection fields = new FieldCollection();
            IElementListManagerElement element = CurrentElementSymbology;
            int elementTypeID = ((ElementSymbologyDefinition)element).ElementTypeID;
            if (elementTypeID == -1)
            {
                return new FieldCollection();
            }
            fields = DomainElementManager(elementTypeID).SupportedFields();
            // Result fields are appended after the supported fields before any filtering or
            // sorting.
            fields.AddRange(DomainElementManager(elementTypeID).SupportedResultFields());
            return fields;
        }

        protected FieldCollection AvailableFieldsCore()
        {
            return AvailableFieldsCore(null, 0);
        }

        protected virtual IList AvailableFields(IFieldDefinition fielddef, int position)
        {
            // The parameters only matter on the first call; later calls return the cache whatever
            // is passed.
            if (m_AvailableFields == null)
            {
                FieldCollection fields = FilterAvailableFields(AvailableFieldsCore(fielddef, position));
                ArrayList choices = new ArrayList(fields.Count);
                for (int c = 0; c < fields.Count; c++)
                {
                    IField field = fields[c];
                    // The wrapper type follows the first interface that matches in this order, so
                    // a field implementing several interfaces gets the earlier wrapper.
                    if (field is IDomainElementField)
                    {
                        choices.Add(new DomainElementFieldNameProperties((IDomainElementField)field));
                    }
                    else if (field is IResultField)
                    {
                        choices.Add(new ResultFieldNameProperties((IResultField)field));
                    }
                    else if (field is IModelingElementField)
                    {
                        choices.Add(new ModelingElementFieldNameProperties(field));
                    }
                    else
                    {
                        // An unknown field type aborts the whole build and leaves the cache null,
                        // so the next call tries again.
                        throw new InvalidCastException(field.Name + ":  class type '" + field.GetType().ToString() + "' not understood.");
                    }
                }
                // Orders the choices by Label.
                choices.Sort(new StringKeyFieldNamePropertiesComparer());
                m_AvailableFields = choices;
            }
            return m_AvailableFields;
        }
        #endregion Protected Methods

        #region Protected Properties
        protected FieldNameProperties InitialSelectedDomainElementField
        {
            get
            {
                return m_initialSelectedDomainElementField;
            }
            set
            {
                m_initialSelectedDomainElementField = value;
            }
        }
        #endregion Protected Properties

        #region Helper Methods
        /// <summary>
        /// Linear scan that compares only int values; entries whose Value is not an int never
        /// match.
        /// </summary>
        private bool ContainsValue(IList list, object entryValue)
        {
            for (int c = 0; c < list.Count; c++)
            {
                DictionaryEntryEx choice = (DictionaryEntryEx)list[c];
                if (choice.Value is int && entryValue is int && (int)choice.Value == (int)entryValue)
                {
                    return true;
                }
            }
            return false;
        }

        private void EditFieldName()
        {
        }
        #endregion Helper Methods

        #region Abstract Methods/Properties
        /// <summary>
        /// Subclasses choose which fields are offered; both AvailableFieldCollection and
        /// AvailableFields pass their collections through it.
        /// </summary>
        protected abstract FieldCollection FilterAvailableFields(FieldCollection afields);
        #endregion Abstract Methods/Properties
    }
}
