/*
 * Provides the grid editor model for alert messages, where each row pairs an element type, a
 * selection set and a hydraulic result field with a test criterion and a threshold value.
 * InitializeFieldDefinitions registers the fields, and InitializeColumnDefinitions then looks them
 * up by name for the columns. The choice lists are built on demand by delegates, and the
 * field-name list depends on the element type already stored in the row. When a result field is
 * picked, FieldName_ValueSet copies that field's storage unit into the row and commits. The
 * IsCommitting flag stops that handler from re-entering itself.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Adapting;

using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class AlertMessageEditorModel : Syrofen.Drawing.Control.EditorModel.Domain.GraphicalSupportElementEditorModelBase
    {
        public AlertMessageEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
			: base("AlertManager", 260, 
				manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        #region Overrides
        /// <summary>
        /// Four fields always return false here, whatever the base allows. Every other field keeps
        /// the base answer. The names are matched exactly, including case.
        /// </summary>
        public override bool IsSelectable(IFieldDefinition fd)
        {
            // Hard coded fields are fields that are bound to changes made elsewhere, so they should not be editable
            bool bReturn = base.IsSelectable(fd);
            string name = fd.Name;
            if (name == "AlertMessage_CriterionValueDisplayUnit" ||
                name == "AlertMessage_CriterionValueStorageUnit" ||
                name == "AlertMessage_ElementTypeID" ||
                name == "AlertMessage_FieldName")
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Labels each row with its numeric ElementID, so an element whose ID is 42 shows "42". The
        /// cast unboxes the value, so the field must hold a boxed int.
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            IField field = Manager.ModelingElementField("ElementID");
            return ((int)field.GetValue(ElementIdAt(aindex))).ToString();
        }

        public override void BeginBatch(Syrofen.Framework.Adapting.ItemChangeType itemChangeType, string label)
        {
        }

        public override void EndBatch()
        {
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }
        #endregion

        #region DomainElementEditorModelBase Overrides
        /// <summary>
        /// Each choice definition is set up through FieldDefinitions[Count - 1] right after its Add
        /// call, so any new Add placed between them would get the wrong settings. Display member
        /// "Key" and value member "Value" match the label and value that each DictionaryEntryEx
        /// choice is built with.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = Manager.ModelingElementField("ElementID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = Manager.ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = SupportElementField("AlertMessage_ElementTypeID");
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetElementTypes);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

            // The include-selection-set field is wrapped in a ReferenceField before its choice
            // definition is built.
            field = new ReferenceField((SupportElementField("AlertMessage_IncludeSelectionSetID") as IEditField));
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetSelectionSets);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

            field = SupportElementField("AlertPriority");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true, string.Empty));




            // The Enable field uses the field's own default value.
            field = SupportElementField("AlertMessage_Enable");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            // Picking a result field raises ValueSet, which runs FieldName_ValueSet to update the
            // stored unit. Its default is an empty string, which that handler treats as "no
            // field".
            field = SupportElementField("AlertMessage_FieldName");
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, string.Empty));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetFieldNames);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(FieldName_ValueSet);

            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = SupportElementField("AlertTestCriterion");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true, string.Empty));

            // The criterion value gets its own unitized definition, given the numeric presentation
            // manager and the domain data set.
            field = SupportElementField("AlertMessage_CriterionValue");
            FieldDefinitions.Add(new AlertCriterionValueUnitizedFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager, Manager.DomainDataSet));


            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsStatistics(false);

            // The storage unit has no column of its own. It is filled in by FieldName_ValueSet,
            // and IsSelectable blocks it.
            field = SupportElementField("AlertMessage_CriterionValueStorageUnit");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = SupportElementField("AlertMessage_CriterionValueDisplayUnit");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// Every name here must already be registered by InitializeFieldDefinitions, because
        /// FieldDefinitionNamed resolves it. ElementID, Notes and the storage unit get no column.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_Enable"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertPriority"), 17));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_ElementTypeID"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_IncludeSelectionSetID"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_FieldName"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertTestCriterion"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_CriterionValue"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlertMessage_CriterionValueDisplayUnit"), 12));
        }
        #endregion

        /// <summary>
        /// A new alert gets an untitled label built from the localized text for this model's name
        /// and starts at Moderate priority. Neither value touches the choice fields.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            IEditField field = Manager.ModelingElementField("Label") as IEditField;
            field.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current[this.Name], Manager));
            IEditField eField = (SupportElementField("AlertPriority") as IEditField);
            eField.SetValue(id, (int)AlertPriority.Moderate);
        }

        /// <summary>
        /// Keeps only unitized, time-variant result fields whose encoded descriptor contains
        /// "EpaNetEngine", so only hydraulic results are offered. Each choice stores the descriptor
        /// string, which GetFieldDescriptorFrom later parses back.
        /// </summary>
        private IList GetFieldNames(FieldCollection fields)
        {
            IList choices = new ArrayList();
            for (int i = 0; i < fields.Count; i++)
            {
                IField field = fields[i];
                if (field is IUnitizedField && field is IResultTimeVariantField)
                {
                    FieldDescriptor fieldDescriptor = FieldLibrary.GetPersistantDataForField(field);
                    string temp = GetFieldDescriptorAsString(fieldDescriptor);

                    if (temp.Contains("EpaNetEngine")) // Only for Hydraulic results
                    {
                        choices.Add(new DictionaryEntryEx(field.Label, temp, DictionaryEntryExStringType.None));
                    }
                }
            }
            return choices;
        }

        /// <summary>
        /// Joins four parts with commas, for example type, name, first descriptor and second
        /// descriptor. GetFieldDescriptorFrom reads them back by position.
        /// </summary>
        private string GetFieldDescriptorAsString(FieldDescriptor descriptor)
        {
            return descriptor.DomainFieldType.ToString() + "," + descriptor.FieldName + "," + descriptor.Descriptor1 + "," + descriptor.Descriptor2;
        }

        /// <summary>
        /// Inverse of GetFieldDescriptorAsString: tokens 0 to 3 become the type, the name and the
        /// two descriptors. The type is parsed without regard to case. The round trip holds only
        /// while none of the four parts contains a comma.
        /// </summary>
        private FieldDescriptor GetFieldDescriptorFrom(string field)
        {
            string[] tokens = StringLibrary.GetTokens(field, ',');
            return new FieldDescriptor((DomainFieldType)Enum.Parse(typeof(DomainFieldType), tokens[0], true), tokens[1], tokens[2], tokens[3]);
        }

        /// <summary>
        /// Guards FieldName_ValueSet against re-entry while it sets the unit and commits.
        /// </summary>
        private bool IsCommitting { get; set; }


        /// <summary>
        /// The listed type IDs are left out of the element-type choices, and every other ID is
        /// offered. For example, an ID of 23 gives false, so that type never appears in the list.
        /// </summary>
        private bool UseElementTypeForAlerts(int domainElementType)
        {
            switch (domainElementType)
            {
                case 23:
                case 24:
                case 26:
                case 70:
                case 700:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Lists the ordered domain element types, keeping those that UseElementTypeForAlerts
        /// accepts. Each entry shows the type's label and stores its Id.
        /// </summary>
        private IList GetElementTypes(IFieldDefinition fd, int id)
        {
            IList choices = new ArrayList();
            DictionaryEntryEx choice;
            DomainElementTypeCollection elementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypes(Manager.DomainDataSet);
            for (int i = 0; i < elementTypes.Count; i++)
            {
                if (UseElementTypeForAlerts(elementTypes[i].Id)) 
                {
                    choice = new DictionaryEntryEx(elementTypes[i].Label, elementTypes[i].Id, DictionaryEntryExStringType.None);
                    choices.Add(choice);
                }
            }
            return choices;
        }

        /// <summary>
        /// The wrapper's choices start with an "all elements" entry whose value is 0. For an
        /// existing row (id &gt; 0) whose stored selection-set ID is no longer among the manager's
        /// IDs, a "deleted element" entry carrying that ID is added. That way the stored value
        /// still has a matching choice.
        /// </summary>
        private IList GetSelectionSets(IFieldDefinition fd, int id)
        {
            IModelingElementManager selectionSetMgr = Manager.DomainDataSet.SelectionSetManager;
            ModelingElementManagerWrapper selectionSets = new ModelingElementManagerWrapper(selectionSetMgr, true, new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["allElementsWithBrackets"], 0, DictionaryEntryExStringType.None), Project.Options.ElementIdentifierFormat);
            IList choices = selectionSets.AvailableChoices(fd, id);
            if (id > 0)
            {
                IDomainFieldDefinition includeSelectionSetID = FieldDefinitionNamed("AlertMessage_IncludeSelectionSetID") as IDomainFieldDefinition;
                int elementId = (int)includeSelectionSetID.GetValue(id);
                if (elementId != 0 && !selectionSetMgr.ElementIDs().Contains(elementId))
                {
                    choices.Add(new DictionaryEntryEx(TextManager.Current["deletedElement"], elementId, DictionaryEntryExStringType.None));
                }
            }            
            return choices;
        }

        /// <summary>
        /// The result depends on the row's element type. A positive type ID gives that type's
        /// filtered result fields. A type of 0 or below gives a single "none" entry. With id of 0
        /// or below, a single "all elements" entry is returned. Both of those single entries store
        /// an empty string. The list is rebuilt on each call, so changing the element type changes
        /// the fields offered.
        /// </summary>
        private IList GetFieldNames(IFieldDefinition fd, int id)
        {
            IList choices = new ArrayList();
            if (id > 0)
            {
                IDomainFieldDefinition fieldDef = FieldDefinitionNamed("AlertMessage_ElementTypeID") as IDomainFieldDefinition;
                int elementTypeId = (int)fieldDef.GetValue(id);
                if (elementTypeId > 0)
                {
                    IDomainElementManager domainElement = Manager.DomainDataSet.DomainElementManager(elementTypeId);
                    FieldCollection fields = domainElement.SupportedResultFields();
                    choices = GetFieldNames(fields);
                }
                else
                {
                    choices.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.None));
                }
            }
            else
            {
                choices.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["allElementsWithBrackets"], string.Empty, DictionaryEntryExStringType.None));
            }

            return choices;
        }

        /// <summary>
        /// Runs when a result field is set on the current element (ElementId). It parses the stored
        /// descriptor string, resolves the field and writes its StorageUnitIndex as an int into the
        /// storage-unit field. An empty name skips the unit step but still commits. The finally
        /// block clears IsCommitting even if resolving or committing throws.
        /// </summary>
        private void FieldName_ValueSet(object sender, EventArgs e)
        {
            if (!IsCommitting)
            {
                try
                {
                    IsCommitting = true;
                    IDomainFieldDefinition fieldNameField = FieldDefinitionNamed("AlertMessage_FieldName") as IDomainFieldDefinition;
                    string fieldName = (string)fieldNameField.GetValue(ElementId);
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        IField field = FieldLibrary.GetFieldFromPersistantData(Manager.DomainDataSet, GetFieldDescriptorFrom(fieldName));
                        IDomainFieldDefinition alertStorageUnitField = FieldDefinitionNamed("AlertMessage_CriterionValueStorageUnit") as IDomainFieldDefinition;
                        alertStorageUnitField.SetValue(ElementId, (int)(field as IUnitizedField).StorageUnitIndex);
                    }

                    Commit();
                }
                finally
                {
                    IsCommitting = false;
                }
            }

        }

    }
}
