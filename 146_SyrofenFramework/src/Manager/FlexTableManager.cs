/*
 * Keeps a tree of flex tables and folders in step with the rows of a FlexTableManagerCache.
 * LoadManager wraps every cached element row when the manager is constructed, and each add,
 * duplicate or delete then changes both the cache tables and the element collection. Rows whose
 * ElementType is 1 become FlexTableManagerFolder objects; all others become
 * FlexTableManagerElement tables, whose table type comes from their first definition row. A second
 * manager, the factory manager, supplies reference tables: ProcessTables merges its top-level
 * tables into this one and records it, and Reset later copies column sets back from it. The domain
 * data set is shared with the table elements and supplies fields, scenarios and the ordering of
 * element types.
 */
namespace Syrofen.Framework.Manager
{
    using Syrofen.Support.Support;
    using System;
    using Syrofen.Framework.Support;
    using Syrofen.Domain;
    using System.Data;
    using System.Globalization;

    public class FlexTableManager : FlexTableElementListManagerBase, ITreeElementListManager, IElementListManager, IListManager
    {
        private Version m_versionLastModified;
        private IDomainDataSet domainDataSet;
        private FlexTableManagerCache flexTableManagerCache;
        private bool isPredefined;
        private bool isEditable;
        private FlexTableManager m_factoryFlexTableManager;

        public FlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache, bool isPredefined, bool isEditable, Version versionLastModified)
            : base(0x10)
        {
            this.m_versionLastModified = versionLastModified;
            this.domainDataSet = domainDataSet;
            this.flexTableManagerCache = flexTableManagerCache;
            this.isPredefined = isPredefined;
            this.isEditable = isEditable;
            // LoadManager is virtual, so an override runs here, before the body of any derived
            // constructor has set its own fields.
            this.LoadManager();
        }

        public int GetOrderIndex(int domainElementTypeId)
        {
            return DomainElementTypeLibrary.GetOrderIndex(this.DomainDataSet.DomainDataSetType(), domainElementTypeId);
        }

        /// <summary>
        /// The expanded state lives in the first current row of the root-element table; when that
        /// table has no current row, the node counts as collapsed.
        /// </summary>
        public bool GetRootNodeExpanded()
        {
            DataView view = new DataView(this.FlexTableManagerCache.FlexTableRootElement, string.Empty, string.Empty, DataViewRowState.CurrentRows);
            if (view.Count == 0)
            {
                return false;
            }
            return ((FlexTableManagerCache.FlexTableRootElementRow)view[0].Row).Expanded;
        }

        public void SetRootNodeExpanded(bool value)
        {
            // Only the first current row is updated; later rows in the root-element table are
            // ignored, matching the read in GetRootNodeExpanded.
            DataView view = new DataView(this.FlexTableManagerCache.FlexTableRootElement, string.Empty, string.Empty, DataViewRowState.CurrentRows);
            if (view.Count > 0)
            {
                ((FlexTableManagerCache.FlexTableRootElementRow)view[0].Row).Expanded = value;
            }
            else
            {
                this.FlexTableManagerCache.FlexTableRootElement.AddFlexTableRootElementRow(true);
            }
        }

        /// <summary>
        /// Creates the folder's cache row, wraps it, appends it and gives it the next free untitled
        /// folder name; the returned value is its index in the element collection.
        /// </summary>
        public int AddFolder()
        {
            FlexTableManagerCache.FlexTableElementRow row = this.FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(string.Empty, 1, 0, true);
            IElementListManagerElement element = new FlexTableManagerFolder(this, row, this.DomainDataSet, this.IsEditable);
            this.m_elementCollection.Add(element);
            this.InitializeNewElement(this.Count - 1);
            return (this.Count - 1);
        }

        /// <summary>
        /// Builds new wrapper objects for the rows whose ParentId is 0, in the order of the
        /// current-rows view, so the results are separate instances from those held in the element
        /// collection.
        /// </summary>
        public ElementListManagerElementCollection BaseElements()
        {
            DataView view = new DataView(this.FlexTableManagerCache.FlexTableElement, "ParentId = 0", string.Empty, DataViewRowState.CurrentRows);
            ElementListManagerElementCollection elements = new ElementListManagerElementCollection(view.Count);
            for (int i = 0; i < view.Count; i++)
            {
                elements.Add(this.NewElementListManagerElement((FlexTableManagerCache.FlexTableElementRow)view[i].Row));
            }
            return elements;
        }

        /// <summary>
        /// Deletes depth-first: each child of a tree element, and in turn its children, is removed
        /// before the element's own cache row and its entry in the element collection.
        /// </summary>
        public override void Delete(IElementListManagerElement element)
        {
            if (element is ITreeElementListManagerElement)
            {
                ElementListManagerElementCollection children = ((ITreeElementListManagerElement)element).Children();
                for (int i = 0; i < children.Count; i++)
                {
                    this.Delete(children[i]);
                }
            }
            this.FlexTableManagerCache.FlexTableElement.RemoveFlexTableElementRow(this.FlexTableManagerCache.FlexTableElement.FindById(element.ID));
            base.Elements().Remove(element);
        }

        /// <summary>
        /// Only table elements receive the new data set; folders in the collection keep whatever
        /// they were built with.
        /// </summary>
        public void SetDomainDataSet(IDomainDataSet domainDataSet)
        {
            this.domainDataSet = domainDataSet;
            for (int i = 0; i < base.Count; i++)
            {
                IElementListManagerElement element = base.Elements()[i];
                if (element is FlexTableManagerElement)
                {
                    FlexTableManagerElement flexTableElement = (FlexTableManagerElement)element;
                    flexTableElement.SetDomainDataSet(this.DomainDataSet);
                }
            }
        }

        /// <summary>
        /// The cast assumes Add creates a table element at the returned position, as NewElement
        /// does; the new element then copies its content from the source and is placed under the
        /// given parent.
        /// </summary>
        public void Duplicate(FlexTableManagerElement flexTableElement, IElementListManagerElement parent)
        {
            int position = this.Add();
            FlexTableManagerElement element = (FlexTableManagerElement)base.Elements()[position];
            element.Duplicate(flexTableElement, parent);
        }

        public void SetFactoryFlexTableManager(FlexTableManager flexTableManager)
        {
            this.m_factoryFlexTableManager = flexTableManager;
        }

        /// <summary>
        /// Merges the factory's top-level tables into this manager. A factory table with no match
        /// in Find is duplicated and given the factory label and FlexTableID. A matched table only
        /// takes the factory FlexTableID. Factory folders are skipped. The factory manager is
        /// recorded at the end for later Reset calls.
        /// </summary>
        public void ProcessTables(FlexTableManager factoryFlexTableManager)
        {
            ElementListManagerElementCollection elements = factoryFlexTableManager.BaseElements();
            ElementListManagerElementCollection ownElements = this.BaseElements();
            IElementListManagerElement parent = null;
            IElementListManagerElement ancestor = null;
            // New copies are attached to the parent of the first own base element. That parent is
            // null when the user set has no base elements or the first one is a folder.
            if ((ownElements.Count > 0) && (ownElements[0] is FlexTableManagerElement))
            {
                parent = ownElements[0];
                // Only the ancestor is used below; the first own base element serves just to
                // locate it.
                ancestor = ((FlexTableManagerElement)parent).Parent;
            }
            for (int i = 0; i < elements.Count; i++)
            {
                FlexTableManagerElement factoryElement = elements[i] as FlexTableManagerElement;
                if (factoryElement == null)
                {
                    continue;
                }
                FlexTableManagerElement match = this.Find(ownElements, factoryElement.GetTableType(), factoryElement.FlexTableID, factoryElement.Label);
                if (match == null)
                {
                    this.Duplicate(factoryElement, ancestor);
                    ((FlexTableManagerElement)base.Elements()[this.Count - 1]).Label = factoryElement.Label;
                    ((FlexTableManagerElement)base.Elements()[this.Count - 1]).FlexTableID = factoryElement.FlexTableID;
                    continue;
                }
                if (match.FlexTableID != factoryElement.FlexTableID)
                {
                    match.FlexTableID = factoryElement.FlexTableID;
                }
            }
            this.m_factoryFlexTableManager = factoryFlexTableManager;
        }

        /// <summary>
        /// Needs FactoryFlexTableManager to have been set through ProcessTables or
        /// SetFactoryFlexTableManager, because it is dereferenced here. The matching factory
        /// table's columns are copied with each label reset to its field's own label. The shared
        /// commit runs even when no match is found.
        /// </summary>
        public void Reset(FlexTableManagerElement flexTable)
        {
            FlexTableManagerElement element = this.Find(this.FactoryFlexTableManager.BaseElements(), flexTable.GetTableType(), flexTable.FlexTableID, flexTable.Label);
            if ((element != null) && (flexTable != null))
            {
                FlexTableColumnDefinitionCollection selectedFields = element.GetSelectedFields();
                for (int i = 0; i < selectedFields.Count; i++)
                {
                    FlexTableColumnDefinition definition = selectedFields[i];
                    definition.Label = definition.Field.Label;
                }
                flexTable.SetSelectedFields(selectedFields);
            }
            SharedFlexTableManager.Commit();
        }

        /// <summary>
        /// Rebinds table columns after a schema update. A null result set does nothing. For each
        /// column reported as changed, a result field is looked up by new name, new source and the
        /// active scenario's engine type for HmiScenarioResultRecord, or a domain element field by
        /// new name, new source and the table's standard type name. The label is then reset to the
        /// new field's label.
        /// </summary>
        public void UpdateElementsThatWereReplacedDuringSchemaUpdate(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            if (schemaUpdateResults != null)
            {
                ElementListManagerElementCollection elements = base.Elements();
                int activeScenarioID = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
                IScenario activeScenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(activeScenarioID);
                // The active scenario and its engine type name are resolved once, before the loop,
                // and reused for every result field.
                string activeNumericalEngineTypeName = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i] is FlexTableManagerElement)
                    {
                        FlexTableManagerElement flexTable = (FlexTableManagerElement)elements[i];
                        FlexTableColumnDefinitionCollection selectedFields = flexTable.GetSelectedFields();
                        for (int j = 0; j < selectedFields.Count; j++)
                        {
                            FlexTableColumnDefinition fieldDefinition = selectedFields[j];
                            IUpdatedFieldInformation updatedDomainFieldInformation = schemaUpdateResults.GetUpdatedDomainFieldInformation(flexTable.GetTableType(), fieldDefinition.Field.Name);
                            if (updatedDomainFieldInformation.FieldUpdateType == FieldUpdateTypeEnum.Change)
                            {
                                if (updatedDomainFieldInformation.IsResultField)
                                {
                                    fieldDefinition.Field = this.DomainDataSet.FieldManager.ResultField(updatedDomainFieldInformation.NewFieldName, activeNumericalEngineTypeName, updatedDomainFieldInformation.NewSource);
                                }
                                else
                                {
                                    fieldDefinition.Field = this.DomainDataSet.FieldManager.DomainElementField(updatedDomainFieldInformation.NewFieldName, updatedDomainFieldInformation.NewSource, StandardDomainElementTypeName.GetStandardDomainElementTypeName(flexTable.GetTableType()));
                                }
                                fieldDefinition.Label = fieldDefinition.Field.Label;
                                continue;
                            }
                            // Unchanged columns whose field is a NullField and whose label is null
                            // or empty take the field's label, so they do not appear blank.
                            if ((fieldDefinition.Field is NullField) && string.IsNullOrEmpty(fieldDefinition.Label))
                            {
                                fieldDefinition.Label = fieldDefinition.Field.Label;
                            }
                        }
                        // The edited collection is written back, so changes made to its
                        // definitions take effect through SetSelectedFields.
                        flexTable.SetSelectedFields(selectedFields);
                    }
                }
            }
        }

        public void UpdateProductVersionLastModified(Version version)
        {
            this.m_versionLastModified = version;
        }

        public override bool IsPredefined
        {
            get
            {
                return this.isPredefined;
            }
        }

        public override bool IsEditable
        {
            get
            {
                return this.isEditable;
            }
        }

        public FlexTableManager FactoryFlexTableManager
        {
            get
            {
                return this.m_factoryFlexTableManager;
            }
        }

        public FlexTableManagerCache FlexTableManagerCache
        {
            get
            {
                return this.flexTableManagerCache;
            }
        }

        public Version ProductVersionLastModified
        {
            get
            {
                return this.m_versionLastModified;
            }
        }

        protected override void InitializeSupportedFields()
        {
        }

        protected override IElementListManagerElement NewElement()
        {
            // A new table gets an element row and a linked definition row.
            // NewElementListManagerElement indexes the first definition row for any non-folder
            // row, so a table row needs at least one.
            FlexTableManagerCache.FlexTableElementRow row = this.FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(string.Empty, 2, 0, true);
            this.FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(row, 400, 300, -1, -1, 0, 0, string.Empty);
            return new FlexTableManagerElement(this.DomainDataSet, this, row, null, this.IsEditable);
        }

        protected override void InitializeNewElement(int position)
        {
            // Table elements get an untitled table name and a single column bound to the Label
            // modeling field, headed with that field's label; anything else is named from the
            // untitled folder prefix.
            IElementListManagerElement element = this.ElementAt(position);
            if (element is FlexTableManagerElement)
            {
                FlexTableManagerElement flexTable = (FlexTableManagerElement)element;
                flexTable.Label = this.CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"]);
                FlexTableColumnDefinitionCollection fields = new FlexTableColumnDefinitionCollection(1);
                IField field = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
                fields.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                flexTable.SetSelectedFields(fields);
            }
            else
            {
                element.Label = this.CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"]);
            }
        }

        /// <summary>
        /// Scans from the first element, bounded by this manager's Count rather than the
        /// collection's own count, and returns true at the first exact label match. Reaching an
        /// element whose label is empty ends the scan with false, so labels after it are not
        /// compared.
        /// </summary>
        protected bool DoesNameExist(string aName, ElementListManagerElementCollection aElementCollection)
        {
            int index = 0;
            bool found = false;
            for (int count = base.Count; ((count > index) && !found) && (index < count); index++)
            {
                if (aElementCollection[index].Label == aName)
                {
                    found = true;
                }
                else if (aElementCollection[index].Label == string.Empty)
                {
                    return found;
                }
            }
            return found;
        }

        /// <summary>
        /// Appends 1, 2, 3 and so on to the prefix until DoesNameExist reports no clash. For
        /// example, with prefix P and existing labels P1 and P2, it tries P1 and P2 and returns P3.
        /// Digits are formatted with the invariant culture.
        /// </summary>
        protected string CalcNextUntitledName(string aStartName)
        {
            int num = 1;
            string name = aStartName + num.ToString(CultureInfo.InvariantCulture);
            ElementListManagerElementCollection aElementCollection = base.Elements();
            while (this.DoesNameExist(name, aElementCollection))
            {
                string prefix = aStartName;
                int next = ++num;
                name = prefix + next.ToString(CultureInfo.InvariantCulture);
            }
            return name;
        }

        protected virtual ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
        {
            ElementListManagerElementBase element;
            // ElementType 1 marks a folder; any other value produces a table.
            if (row.ElementType == 1)
            {
                element = new FlexTableManagerFolder(this, row, this.DomainDataSet, this.IsEditable);
            }
            else
            {
                element = new FlexTableManagerElement(this.DomainDataSet, this, row, null, this.IsEditable);
                ((FlexTableManagerElement)element).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);
            }
            return element;
        }

        protected virtual void LoadManager()
        {
            // Every row in the element table is wrapped, nested ones included, in the table's row
            // order; parent links are not used here.
            for (int i = 0; i < this.FlexTableManagerCache.FlexTableElement.Count; i++)
            {
                ElementListManagerElementBase element = this.NewElementListManagerElement(this.FlexTableManagerCache.FlexTableElement[i]);
                m_elementCollection.Add(element);
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return this.domainDataSet;
            }
        }

        /// <summary>
        /// Returns the first table in the collection that matches, in collection order. With no
        /// label, a table whose FlexTableID is -1 matches on type alone; any other table must match
        /// both type and ID. With a label, a table whose ID is -1 must match label and type. Any
        /// other table must match label, type and ID, or have an empty label and match type and ID.
        /// </summary>
        private FlexTableManagerElement Find(ElementListManagerElementCollection elements, int elementTypeID, int flexTableID, string label)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // Folders in the collection are skipped.
                FlexTableManagerElement element = elements[i] as FlexTableManagerElement;
                if (element == null)
                {
                    continue;
                }
                // With no label to compare, matching relies on the table type and FlexTableID
                // alone.
                if ((label == null) || (label == string.Empty))
                {
                    if (element.FlexTableID == -1)
                    {
                        if (element.GetTableType() == elementTypeID)
                        {
                            return element;
                        }
                        continue;
                    }
                    if ((element.GetTableType() == elementTypeID) && (element.FlexTableID == flexTableID))
                    {
                        return element;
                    }
                    continue;
                }
                if (element.FlexTableID == -1)
                {
                    if ((element.Label == label) && (element.GetTableType() == elementTypeID))
                    {
                        return element;
                    }
                    continue;
                }
                if (((element.Label == label) && (element.GetTableType() == elementTypeID)) && (element.FlexTableID == flexTableID))
                {
                    return element;
                }
                // A table left without a label can still match a labelled request, as long as its
                // type and FlexTableID agree.
                if (((element.Label == string.Empty) && (element.GetTableType() == elementTypeID)) && (element.FlexTableID == flexTableID))
                {
                    return element;
                }
            }
            return null;
        }
    }
}
