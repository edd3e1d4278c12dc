/*
 * Keeps an in-memory set of workspaces, each a tree node that holds property-grid customizations
 * made of categories, fields and visibility rules, and saves and loads that whole tree as nested
 * XML attributes and elements. Workspaces live in two parallel stores: an id-to-object map used
 * for lookup, and an id list that fixes enumeration and save order. Every add, copy, read and
 * delete updates both stores. Read rebuilds the tree by stepping through nodes in exactly the
 * order Write emits them, so the two methods must change together. After loading,
 * UpdatedPersistedFieldInformation and then Update reconcile the stored fields with the current
 * domain schema. Both stop doing work once Update has set the one-time updated flag, so the
 * schema-results pass has to run first to have any effect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Implements IWorkspaceManager interface.
    /// </summary>
    public class WorkspaceManager : IWorkspaceManager, ILabeled
    {

        #region Class attributes

        /// <summary>
        /// Selects which of the three root groups this manager serves. The constructor and Read
        /// overwrite this default. The value picks the root parent id in BaseElements and supplies
        /// the suffix in Name.
        /// </summary>
        private WorkspaceManagerType m_managerType = WorkspaceManagerType.Shared;
        /// <summary>
        /// Invoked on every DomainDataSet access, so the data set is fetched each time instead of
        /// being held here. It is also passed to every Workspace this manager creates.
        /// </summary>
        private GetDomainDataSetDelegate m_domainDataSetDelegate;
        /// <summary>
        /// Holds the last id issued by GetNextElementID. The constructor seeds it, but each call
        /// draws a fresh value before returning, so the seed itself is never handed out.
        /// </summary>
        private int m_intNextElementID;
        /// <summary>
        /// Lookup store from workspace id to workspace object. It is created lazily through
        /// ElementIdMap and must stay in step with m_elementIds.
        /// </summary>
        private IHmIDToObjectDictionary m_elementIdsMap;
        /// <summary>
        /// Delete writes the most recently removed id and workspace into this field and the next
        /// one. Children are deleted first, so after a cascading delete both hold the topmost
        /// element of the removed subtree.
        /// </summary>
        private int m_intLastDeletedID;
        private IWorkspaceElement m_deletedWorkspace;
        /// <summary>
        /// Manager-level expansion flag. Write persists it and Read restores it, defaulting to
        /// false.
        /// </summary>
        private bool m_boolExpanded;
        /// <summary>
        /// Persisted active workspace id. Read resets it to -1 whenever the stored active manager
        /// type is anything other than Project.
        /// </summary>
        private int m_intActiveWorkspaceID;
        private WorkspaceManagerType m_activeWorkspaceManagerType;
        /// <summary>
        /// Set only at construction. Nothing in this class changes it afterwards.
        /// </summary>
        private bool m_boolIsEditable = true;

        /// <summary>
        /// Created lazily by RandomIDGenerator and shared by every id draw of this manager.
        /// </summary>
        private Random m_randomIDGenerator;
        /// <summary>
        /// Ordered id list. Its order drives Elements, ChildrenOfElement and the Workspace_N
        /// numbering in Write.
        /// </summary>
        private HmIDCollection m_elementIds;
        /// <summary>
        /// One-time guard set by Update's finally block. Once it is true, both Update and
        /// UpdatedPersistedFieldInformation return without doing anything.
        /// </summary>
        private bool m_boolWorkspaceUpdated;

        #endregion

        /// <summary>
        /// Counts map entries, not list entries. Write loops up to this count while indexing the id
        /// list, so the two stores have to stay the same size.
        /// </summary>
        public int Count
        {
            get { return ElementIdMap.Count; }
        }

        public GetDomainDataSetDelegate DomainDataSetDelegate
        {
            get { return m_domainDataSetDelegate; }
        }

        /// <summary>
        /// Each access invokes the delegate again. A null delegate passed to the constructor makes
        /// this throw NullReferenceException, because the constructor does not check it.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return DomainDataSetDelegate.Invoke(); }
        }

        /// <summary>
        /// Stores the caller's type, delegate and editable flag. Drawing the first random id here
        /// also creates the Random instance.
        /// </summary>
        public WorkspaceManager(WorkspaceManagerType managerType, GetDomainDataSetDelegate domainDataSetDelegate, bool isEditable)
		{
            m_managerType = managerType;
            m_domainDataSetDelegate = domainDataSetDelegate;
            m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            m_boolIsEditable = isEditable;
		}

        #region IStorageElement Members

        /// <summary>
        /// Returns identifier for a specific user interface text string that describes the WorkspaceManager. Use Label when displaying to the user.
        /// </summary>
        public String Name
        {
            // Built from the manager type; for example, Project gives "WorkspaceManager_Project".
            // Label uses this string as the key for the display text.
            get { return "WorkspaceManager_" + WorkspaceManagerType.ToString(); }
        }

        /// <summary>
        /// Returns the user interface text that describes the WorkspaceManager. Use Name when saving to object storage.
        /// </summary>
        public String Label
        {
            // Looks up display text through TextManager.Current using Name as the key, so the
            // result depends on whichever text table is current at the time of the call.
            get { return TextManager.Current[Name]; }
        }

        /// <summary>
        /// Returns a unique identifier for the WorkspaceManager storage type
        /// </summary>
        public Int32 Id
        {
            get { return 32; }
        }

        /// <summary>
        /// Returns the version for the WorkspaceManager storage type
        /// </summary>
        public Int32 Version
        {
            // Read compares the version it receives against this value and ignores data written
            // under any other version.
            get { return 1; }
        }

        /// <summary>
        /// Returns false value
        /// </summary>
        public Boolean LazyRead
        {
            get { return false; }
        }

        #endregion

        #region IListManager Members

        /// <summary>
        /// Not supported; use Add(WorkspaceType, String) instead.
        /// </summary>
        public Int32 Add()
        {
            // Always throws. Workspaces here are created only with a type and a label, which this
            // overload cannot supply.
            throw new InvalidOperationException("Use Add(WorkspaceType workspaceType, String label)");
        }

        /// <summary>
        /// Creates a workspace with a fresh random id and the given type and label, then registers
        /// it in both the map and the id list. ParentID is left as the Workspace constructor sets
        /// it. The new id is returned.
        /// </summary>
        public Int32 Add(WorkspaceType workspaceType, String label)
        {
            Int32 intElementId = GetNextElementID();
            IWorkspaceElement workspace = new Workspace(intElementId, "Workspace", workspaceType, this, DomainDataSetDelegate);
            workspace.Label = label;

            ElementIdMap[intElementId] = workspace;
            ElementIds.Add(intElementId);

            return intElementId;
        }

        /// <summary>
        /// Works like the two-argument Add but also sets ParentID, so the new workspace appears in
        /// ChildrenOfElement(parentID). parentID is not checked against existing workspaces or
        /// against the root markers -1, -2 and -3.
        /// </summary>
        public Int32 Add(Int32 parentID, WorkspaceType workspaceType, String label)
        {
            Int32 intElementId = GetNextElementID();
            IWorkspaceElement workspace = new Workspace(intElementId, "Workspace", workspaceType, this, DomainDataSetDelegate);
            workspace.Label = label;
            workspace.ParentID = parentID;

            ElementIdMap[intElementId] = workspace;
            ElementIds.Add(intElementId);

            return intElementId;
        }

        /// <summary>
        /// Registers a ready-made workspace under its own Id, with no id generation and no
        /// existence check. If that Id is already in the map, the map entry is replaced.
        /// </summary>
        public Int32 Add(IWorkspaceElement workspace)
        {
            ElementIdMap[workspace.Id] = workspace;
            ElementIds.Add(workspace.Id);

            return workspace.Id;
        }

        /// <summary>
        /// Removes all Elements.  This method only removes existing Elements without creating any new Elements.
        /// </summary>
        public void Clear()
        {
            // ElementIDs returns the live list that Delete shrinks, so it is walked from the end
            // and indices past the current end are skipped.
            HmIDCollection ids = this.ElementIDs();
            for (Int32 i = ids.Count - 1; i >= 0; i--)
            {
                if (i < ids.Count) Delete(ids[i]);
            }

            // Empties the id list once the loop has finished. The map is emptied only through the
            // Delete calls above.
            ElementIds.Clear();
        }

        /// <summary>
        /// Deletes the modeling Element with the specified identifier. Does not throw an exception if there is no modeling Element with the specified identifier.
        /// </summary>
        /// <param name="id">Identifier of the modeling Element to delete</param>
        public void Delete(Int32 id)
        {
            // An unknown id does nothing. This also ends the recursion quietly when a child has
            // already been removed.
            if (this.Exists(id))
            {
                // Children are found by scanning every id for ParentID == id. They are removed
                // depth-first before the parent, so the whole subtree goes. Example: deleting A
                // with child B and grandchild C removes C, then B, then A.
                ModelingElementCollection children = this.ChildrenOfElement(id);
                for (Int32 i = 0; i < children.Count; i++)
                {
                    Delete(children[i].Id);
                }

                // Runs after the children's deletes, so the recorded workspace ends up being the
                // parent itself rather than one of its descendants.
                m_deletedWorkspace = (IWorkspaceElement)ElementIdMap[id];
                m_intLastDeletedID = id;

                ElementIdMap.Remove(id);
                ElementIds.Remove(id);
            }
        }

        /// <summary>
        /// Copies the modeling Element with the specified identifier and creates a new modeling Element. The caller is responsible for updating the returned identifier for the
        ///  newly-created modeling Element state with the state of the copied modeling Element.
        /// </summary>
        /// <param name="id">Identifier of the modeling Element to copy</param>
        /// <returns>Identifier for the newly-created modeling Element</returns>
        public Int32 Copy(Int32 id)
        {
            // An id that does not exist makes Element return null, and the Clone call below then
            // throws NullReferenceException.
            IWorkspaceElement workspace = (IWorkspaceElement)Element(id);
            IWorkspaceElement workspaceCopy = (IWorkspaceElement)workspace.Clone();

            // The copy is registered under whatever Id Clone gives it. The copy is added to both
            // stores without checking whether that Id is already present.
            ElementIdMap[workspaceCopy.Id] = workspaceCopy;
            ElementIds.Add(workspaceCopy.Id);

            return workspaceCopy.Id;
        }

        #endregion

        #region IModelingElementManager Members

        /// <summary>
        /// Returns  modeling Element associated with the given identifier 
        /// </summary>
        /// <param name="id">The identifier of the modeling Element you are trying to retrieve.</param>
        /// <returns>A modeling Element associated with given identifier. If the identifier does not represent a valid modeling Element, null is returned.</returns>
        public IModelingElement Element(Int32 id)
        {
            // The existence check makes an unknown id return null.
            if (this.Exists(id))
            {
                return (IModelingElement)ElementIdMap[id];
            }

            return null;
        }

        /// <summary>
        /// Returns a collection of all modeling Elements being managed.
        /// </summary>
        /// <returns>A collection of all modeling Elements</returns>
        public ModelingElementCollection Elements()
        {
            // Capacity is set from the map size. Items are added in id-list order, so the result
            // follows the order of adds and loads.
            ModelingElementCollection elements = new ModelingElementCollection(this.Count);

            for (Int32 i = 0; i < ElementIds.Count; i++)
            {
                elements.Add(this.Element(ElementIds[i]));
            }

            return elements;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="id"></param>
        public void Restore(Int32 id)
        {
        }

        /// <summary>
        /// Replaces the stored object for an id that is already present. An unknown id is ignored
        /// rather than added, and the id list is never touched here.
        /// </summary>
        public void UpdateWorkspace(IWorkspaceElement workspace)
        {
            if (Exists(workspace.Id))
            {
                ElementIdMap[workspace.Id] = workspace;
            }
        }

        /// <summary>
        /// Returns a value indicating if the manager is aware of a modeling Element with the specified identifier.
        /// </summary>
        /// <param name="id">Identifier of the modeling Element</param>
        /// <returns>A value indicating the existence of a modeling Element.</returns>
        public Boolean Exists(Int32 id)
        {
            // Only the map is consulted, so an id that appears only in the id list counts as
            // absent.
            return ElementIdMap.Contains(id);
        }

        /// <summary>
        /// Returns a collection of modeling Elements that are children of a modeling Element with parent identifier of the specified ID.
        /// </summary>
        /// <param name="parentID">Identifier of the parent modeling Element</param>
        /// <returns>Collection of modeling Elements</returns>
        public ModelingElementCollection ChildrenOfElement(Int32 parentID)
        {
            // Linear scan over every workspace, and Delete calls it once for each node it removes.
            // Each stored object is cast to ITreeElement, so every entry must implement that
            // interface.
            ModelingElementCollection children = new ModelingElementCollection(Count);

            for (Int32 i = 0; i < ElementIds.Count; i++)
            {
                ITreeElement workspace = (ITreeElement)Element(ElementIds[i]);
                if (workspace.ParentID == parentID) children.Add(workspace);
            }

            return children;
        }

        public ModelingElementCollection BaseElements()
        {
            // Each manager type has its own root marker, used as ParentID by top-level workspaces:
            // Project uses -1, Shared -2 and FactoryDefined -3. Any other type yields an empty
            // collection.
            switch (WorkspaceManagerType)
            {
                case WorkspaceManagerType.Project:
                    return this.ChildrenOfElement(-1);

                case WorkspaceManagerType.Shared:
                    return this.ChildrenOfElement(-2);

                case WorkspaceManagerType.FactoryDefined:
                    return this.ChildrenOfElement(-3);

                default:
                    return new ModelingElementCollection();
            }
        }

        public HmIDCollection ElementIDs()
        {
            // Returns the live list, not a copy. Callers that delete while iterating it must allow
            // for the list shrinking.
            return this.ElementIds;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="fieldName">Name of the modeling Element field</param>
        public IField ModelingElementField(String fieldName)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// Writes out the object's state. Each manager must persist all information required so that it can completely recreate all of its Elements.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            // Switches the thread to the invariant culture for the whole write so that numbers and
            // booleans are formatted the same way on every machine. The finally block restores
            // both previous cultures even if writing throws.
            var prevThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var prevThreadUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

            try
            {
                // The cast accepts only an XML write stream. Any other stream type throws
                // InvalidCastException here.
                IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

                stream.WriteAttribute("WorkspaceManagerType", (Int32)this.WorkspaceManagerType);
                stream.WriteAttribute("Expanded", this.Expanded);
                stream.WriteAttribute("ActiveWorkspaceID", this.ActiveWorkspaceID);
                stream.WriteAttribute("ActiveWorkspaceManagerType", (Int32)this.ActiveWorkspaceManagerType);
                // Read uses this attribute to know how many Workspace_N children to walk.
                stream.WriteAttribute("Count", this.Count);

                // Layout: Workspaces > Workspace_i > PropertyGridCustomizations >
                // PropertyGridCustomization_id > Categories > Category_k > Fields > Field_l >
                // optional FieldVisibilityRules > VisibilityRule_o. Each level's item count is
                // written as an attribute on the parent before that level's container element
                // opens.
                stream.WriteStartElement("Workspaces");
                for (Int32 i = 0; i < this.Count; i++)
                {
                    // Workspace elements are named by position, while the workspace's real id goes
                    // into the ID attribute.
                    stream.WriteStartElement("Workspace_" + i.ToString(CultureInfo.InvariantCulture));

                    IWorkspaceElement workspace = (IWorkspaceElement)Element(ElementIds[i]);
                    stream.WriteAttribute("WorkspaceType", (Int32)workspace.WorkspaceType);
                    stream.WriteAttribute("ID", workspace.Id);
                    stream.WriteAttribute("ParentID", workspace.ParentID);
                    stream.WriteAttribute("Expanded", workspace.Expanded);
                    stream.WriteAttribute("Label", workspace.Label);

                    // The count comes from the customization manager's Count, but the loop below
                    // walks its ElementIDs list. Read steps through exactly this count of
                    // customization nodes.
                    stream.WriteAttribute("PropertyGridCustomizationCount", workspace.PropertyGridCustomizations.Count);
                    stream.WriteStartElement("PropertyGridCustomizations");
                    HmIDCollection workspacePropertyGridCusomizationIDs = workspace.PropertyGridCustomizations.ElementIDs();
                    for (Int32 j = 0; j < workspacePropertyGridCusomizationIDs.Count; j++)
                    {
                        // Unlike the other levels, customization elements are named by their id
                        // rather than by their position.
                        stream.WriteStartElement("PropertyGridCustomization_" + workspacePropertyGridCusomizationIDs[j].ToString(CultureInfo.InvariantCulture));
                        IWorkspacePropertyGridCustomization workspacePropertyGridCustomizations = (IWorkspacePropertyGridCustomization)workspace.PropertyGridCustomizations.Element(workspacePropertyGridCusomizationIDs[j]);
                        
                        stream.WriteAttribute("ElementTypeID", workspacePropertyGridCustomizations.ElementTypeID);
                        stream.WriteAttribute("Expanded", workspacePropertyGridCustomizations.Expanded);
                        stream.WriteAttribute("On", workspacePropertyGridCustomizations.On);

                        // Read creates each category through AddCategory using the CategoryName
                        // attribute. CategoryLabel serves only to build a placeholder name when
                        // CategoryName is missing.
                        stream.WriteAttribute("CategoryCount", workspacePropertyGridCustomizations.CategoryManager.Count);
                        stream.WriteStartElement("Categories");
                        HmIDCollection categoryIDs = workspacePropertyGridCustomizations.CategoryManager.ElementIDs();
                        for (Int32 k = 0; k < categoryIDs.Count; k++)
                        {
                            stream.WriteStartElement("Category_" + k.ToString(CultureInfo.InvariantCulture));
                            IWorkspaceCategory workspaceCategory = (IWorkspaceCategory)workspacePropertyGridCustomizations.CategoryManager.Element(categoryIDs[k]);

                            String strLabel = workspaceCategory.Label;
                            stream.WriteAttribute("CategoryLabel", strLabel);
                            stream.WriteAttribute("CategoryName", workspaceCategory.Name);
                            stream.WriteAttribute("CategoryExpanded", workspaceCategory.Expanded);
                            stream.WriteAttribute("On", workspaceCategory.On);
                            stream.WriteAttribute("FieldCount", workspaceCategory.Fields.Count);

                            stream.WriteStartElement("Fields");
                            for (Int32 l = 0; l < workspaceCategory.Fields.Count; l++)
                            {
                                stream.WriteStartElement("Field_" + l.ToString(CultureInfo.InvariantCulture));
                                IWorkspaceField workspaceField = (IWorkspaceField)workspaceCategory.Fields[l];
                                stream.WriteAttribute("Id", workspaceField.Id);
                                stream.WriteAttribute("FieldName", workspaceField.Name);
                                stream.WriteAttribute("FieldLabel", workspaceField.Label);
                                stream.WriteAttribute("On", workspaceField.On);
                                stream.WriteAttribute("IsResultField", workspaceField.IsResultField);
                                stream.WriteAttribute("DomainElementTypeName", workspaceField.DomainElementTypeName);
                                stream.WriteAttribute("AlternativeTypeName", workspaceField.AlternativeTypeName);
                                stream.WriteAttribute("ResultRecordTypeName", workspaceField.ResultRecordTypeName);
                                stream.WriteAttribute("NumericalEngineTypeName", workspaceField.NumericalEngineTypeName);
                                stream.WriteAttribute("HasVisibilityDefinition", workspaceField.HasVisibilityDefinition);
                                stream.WriteAttribute("OrderIndex", workspaceField.OrderIndex);

                                // Rules are written only when this flag is set. Read checks the
                                // same flag before stepping into a FieldVisibilityRules node, so
                                // the flag and the node must always agree.
                                if (workspaceField.HasVisibilityDefinition)
                                {
                                    stream.WriteStartElement("FieldVisibilityRules");
                                    stream.WriteAttribute("RuleCount", workspaceField.FieldVisibilityRules.Count);
                                    
                                    for (Int32 o = 0; o < workspaceField.FieldVisibilityRules.Count; o++)
                                    {
                                        stream.WriteStartElement("VisibilityRule_" + o.ToString(CultureInfo.InvariantCulture));
                                        IWorkspaceFieldVisiblityRule workspaceFieldVisiblityRule = workspaceField.FieldVisibilityRules[o];
                                        // Null names and type names are written as the literal
                                        // text "null", and Read turns that text back into null. A
                                        // real value spelled "null" would therefore also come back
                                        // as null.
                                        stream.WriteAttribute("FieldName", workspaceFieldVisiblityRule.Name == null ? "null" : workspaceFieldVisiblityRule.Name);
                                        stream.WriteAttribute("IsResultField", workspaceFieldVisiblityRule.IsResultField);
                                        stream.WriteAttribute("DomainElementTypeName", workspaceFieldVisiblityRule.DomainElementTypeName == null ? "null" : workspaceFieldVisiblityRule.DomainElementTypeName);
                                        stream.WriteAttribute("AlternativeTypeName", workspaceFieldVisiblityRule.AlternativeTypeName == null ? "null" : workspaceFieldVisiblityRule.AlternativeTypeName);
                                        stream.WriteAttribute("ResultRecordTypeName", workspaceFieldVisiblityRule.ResultRecordTypeName == null ? "null" : workspaceFieldVisiblityRule.ResultRecordTypeName);
                                        stream.WriteAttribute("NumericalEngineTypeName", workspaceFieldVisiblityRule.NumericalEngineTypeName == null ? "null" : workspaceFieldVisiblityRule.NumericalEngineTypeName);
                                        stream.WriteAttribute("FieldDataType", (Int32)workspaceFieldVisiblityRule.FieldDataType);
                                        stream.WriteAttribute("BoolValue", workspaceFieldVisiblityRule.BoolValue);
                                        stream.WriteAttribute("StringValue", workspaceFieldVisiblityRule.StringValue);
                                        stream.WriteAttribute("DoubleValue", workspaceFieldVisiblityRule.DoubleValue);
                                        // The rule stores a unit index, but the file holds the
                                        // Unit looked up by UnitConversionManager; Read maps it
                                        // back to an index. The attribute name must match the one
                                        // Read uses exactly.
                                        stream.WriteAttribute("StroageUnit", UnitConversionManager.Current.UnitAt(workspaceFieldVisiblityRule.StorageUnitIndex));
                                        stream.WriteAttribute("IntValue", workspaceFieldVisiblityRule.IntValue);
                                        stream.WriteEndElement();
                                    }
                                    stream.WriteEndElement();
                                }
                                stream.WriteEndElement();
                            }
                            // The first end closes Fields and the second closes Category_k.
                            stream.WriteEndElement();
                            stream.WriteEndElement();
                        }
                        // Closes Categories, then PropertyGridCustomization_id.
                        stream.WriteEndElement();
                        stream.WriteEndElement();
                    }
                    // Closes PropertyGridCustomizations, then Workspace_i.
                    stream.WriteEndElement();
                    stream.WriteEndElement();
                }
                // Closes Workspaces.
                stream.WriteEndElement();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = prevThreadCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = prevThreadUICulture;
            }
        }

        public void Read(IStorageReadStream astream, Int32 aiVersion)
        {
            // Uses the same invariant-culture switch as Write, so values are parsed with the
            // formats they were written in. The finally block restores the previous cultures.
            var prevThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var prevThreadUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            try
            {
                IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

                // Data from any other version is ignored entirely. The manager keeps its current
                // state, and the early return still runs the finally block.
                if (aiVersion != this.Version)
                {
                    return;
                }

                // Throughout this method, an absent attribute falls back to the default given as
                // the second argument, such as 2 here.
                m_managerType = (WorkspaceManagerType)stream.ReadIntAttribute(
                    "WorkspaceManagerType",
                    2);

                this.Expanded = stream.ReadBooleanAttribute("Expanded", false);
                this.ActiveWorkspaceID = stream.ReadIntAttribute("ActiveWorkspaceID", -1);
                this.ActiveWorkspaceManagerType = (WorkspaceManagerType)stream.ReadIntAttribute(
                    "ActiveWorkspaceManagerType",
                    2);

                //Avoid throwing Exception in production clients, during Opening Project files created with incorrect values, due to File Corruption.
                //Initialize to valid values.
                if (this.ActiveWorkspaceManagerType != WorkspaceManagerType.Project)
                {
                    // An active type of Project keeps its stored id. Any other value, including
                    // one outside the enum, resets to Project with id -1.
                    this.ActiveWorkspaceID = -1;
                    this.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                }

                // Read without a default value, unlike the other attributes in this method.
                Int32 intCount = stream.ReadIntAttribute("Count");

                // Each NextContentNode call advances the reader by one node. The calls in this
                // method mirror the nesting that Write produces, so adding or removing an element
                // in Write means adjusting the calls here. This call steps into Workspaces.
                stream.NextContentNode();
                for (Int32 i = 0; i < intCount; i++)
                {
                    // Moves onto Workspace_i, whose attributes are read next.
                    stream.NextContentNode();
                    WorkspaceType lobjWorkspaceType = (WorkspaceType)stream.ReadIntAttribute(
                        "WorkspaceType",
                        1);
                    // The stored id is reused as-is rather than drawn from GetNextElementID, so
                    // ParentID links saved in the file still point at the right workspaces after
                    // loading. A missing ID attribute gives 0.
                    Int32 liElementID = stream.ReadIntAttribute("ID", 0);
                    Int32 liParentElementID = stream.ReadIntAttribute(
                        "ParentID",
                        -1);
                    Boolean lboolExpanded = stream.ReadBooleanAttribute("Expanded", false);
                    String lstrLabel = stream.ReadStringAttribute("Label", String.Empty);

                    IWorkspaceElement lobjWorkspace = new Workspace(liElementID, "Workspace", lobjWorkspaceType, this, DomainDataSetDelegate);
                    lobjWorkspace.Label = lstrLabel;
                    lobjWorkspace.Expanded = lboolExpanded;
                    lobjWorkspace.ParentID = liParentElementID;

                    Int32 liCount = stream.ReadIntAttribute("PropertyGridCustomizationCount", 0);
                    // Steps into PropertyGridCustomizations.
                    stream.NextContentNode();
                    for (Int32 j = 0; j < liCount; j++)
                    {
                        stream.NextContentNode();
                        // The stored element type id goes through UpdateElementTypeID before it is
                        // used to create the customization.
                        Int32 liElementTypeID = DomainElementTypeLibrary.UpdateElementTypeID(stream.ReadIntAttribute("ElementTypeID", 0));
                        Boolean lboolExpanded1 = stream.ReadBooleanAttribute("Expanded", false);
                        Boolean lboolOn = stream.ReadBooleanAttribute("On", true);
                        Int32 liCategoryCount = stream.ReadIntAttribute("CategoryCount", 0);
                        
                        // The id returned by AddPropertyGridCustomization is used to fetch the new
                        // customization so that its flags can be set.
                        Int32 liLocalID1 = lobjWorkspace.PropertyGridCustomizations.AddPropertyGridCustomization(liElementTypeID, false);

                        IWorkspacePropertyGridCustomization lobjPropertyGridCustomization = lobjWorkspace.PropertyGridCustomizations.CustomizationFor(liLocalID1);
                        lobjPropertyGridCustomization.Expanded = lboolExpanded1;
                        lobjPropertyGridCustomization.On = lboolOn;

                        // Steps into Categories.
                        stream.NextContentNode();
                        for (Int32 k = 0; k < liCategoryCount; k++)
                        {
                            stream.NextContentNode();
                            String lstrLabel1 = stream.ReadStringAttribute("CategoryLabel", String.Empty);
                            // A missing CategoryName becomes a placeholder built from the label;
                            // for example, the label "Physical" gives "[[Physical]]". Update later
                            // replaces names wrapped in [[ ]] with the schema category or deletes
                            // such categories.
                            String lstrName2 = stream.ReadStringAttribute("CategoryName", "[[" + lstrLabel1 + "]]");
                            Boolean lboolExpanded2 = stream.ReadBooleanAttribute("CategoryExpanded", true);
                            Boolean lboolOn2 = stream.ReadBooleanAttribute("On", true);
                            Int32 liFieldCount = stream.ReadIntAttribute("FieldCount", 0);

                            // The category is created by name, and its manager-assigned id is
                            // reused below, both in the field's constructor and in AddField.
                            Int32 liLocalID2 = lobjPropertyGridCustomization.CategoryManager.AddCategory(lstrName2);
                            IWorkspaceCategory lobjCategory = (IWorkspaceCategory)lobjPropertyGridCustomization.CategoryManager.Element(liLocalID2);
                            lobjCategory.Expanded = lboolExpanded2;
                            lobjCategory.On = lboolOn2;

                            // Steps into Fields.
                            stream.NextContentNode();
                            for (Int32 l = 0; l < liFieldCount; l++)
                            {
                                stream.NextContentNode();
                                Boolean lboolIsResultField = stream.ReadBooleanAttribute("IsResultField", false);
                                Int32 liID = stream.ReadIntAttribute("Id", 0);
                                Boolean lboolOn1 = stream.ReadBooleanAttribute("On", true);
                                String lstrName = stream.ReadStringAttribute("FieldName", String.Empty);
                                String lstrLabel2 = stream.ReadStringAttribute("FieldLabel", String.Empty);
                                String lstrDomainElementTypeName = stream.ReadStringAttribute("DomainElementTypeName", String.Empty);
                                String lstrAltTypeName = stream.ReadStringAttribute("AlternativeTypeName", String.Empty);
                                String lstrResultRuleTypeName = stream.ReadStringAttribute("ResultRecordTypeName", String.Empty);
                                String lstrEngineName = stream.ReadStringAttribute("NumericalEngineTypeName", String.Empty);
                                Boolean lboolHasVisibilityDefinition = stream.ReadBooleanAttribute("HasVisibilityDefinition", false);
                                Int32 liOrderIndex = stream.ReadIntAttribute("OrderIndex", -1);

                                // The field receives the enclosing category's local id, label and
                                // name from Category_k rather than from its own attributes. The
                                // last constructor argument is null.
                                IWorkspaceField lobjField = new WorkspaceField(liLocalID2, liID, lstrName, lstrLabel2, lstrDomainElementTypeName, lstrLabel1, lstrAltTypeName, lstrResultRuleTypeName, lstrEngineName, lstrName2, liOrderIndex, null);
                                lobjField.On = lboolOn1;

                                if (lboolHasVisibilityDefinition)
                                {
                                    // Steps into FieldVisibilityRules, which carries the rule
                                    // count.
                                    stream.NextContentNode();
                                    Int32 liRuleCount = stream.ReadIntAttribute("RuleCount", 0);
                                    for (Int32 m = 0; m < liRuleCount; m++)
                                    {
                                        stream.NextContentNode();
                                        String lstrRuleFieldName = stream.ReadStringAttribute("FieldName", "null");
                                        if (lstrRuleFieldName == "null") lstrRuleFieldName = null;
                                        Int32 liRuleFieldID = stream.ReadIntAttribute("FieldID", -1);
                                        Boolean lboolRuleIsResultField = stream.ReadBooleanAttribute("IsResultField", false);
                                        String lstrRuleDomainElementTypeName = stream.ReadStringAttribute("DomainElementTypeName", "null");
                                        if (lstrRuleDomainElementTypeName == "null") lstrRuleDomainElementTypeName = null;
                                        String lstrRuleAltTypeName = stream.ReadStringAttribute("AlternativeTypeName", "null");
                                        if (lstrRuleAltTypeName == "null") lstrRuleAltTypeName = null;
                                        String lstrRuleResultRuleTypeName = stream.ReadStringAttribute("ResultRecordTypeName", "null");
                                        if (lstrRuleResultRuleTypeName == "null") lstrRuleResultRuleTypeName = null;
                                        String lstrRuleEngineName = stream.ReadStringAttribute("NumericalEngineTypeName", "null");
                                        if (lstrRuleEngineName == "null") lstrRuleEngineName = null;
                                        // Absent attributes give FieldDataType 7, an empty string
                                        // value, 0.0, Unit.None and 0 respectively.
                                        Syrofen.Support.Support.FieldDataType lFieldDataType = (Syrofen.Support.Support.FieldDataType)stream.ReadIntAttribute("FieldDataType", 7);
                                        Boolean lboolValue = stream.ReadBooleanAttribute("BoolValue", false);
                                        String lstrValue = stream.ReadStringAttribute("StringValue", String.Empty);
                                        Double ldblValue = stream.ReadDoubleAttribute("DoubleValue", 0.0);
                                        Unit lstrStorageUnit = stream.ReadUnitAttribute("StroageUnit", Unit.None);
                                        Int32 liValue = stream.ReadIntAttribute("IntValue", 0);

                                        // Each rule is appended to the field and then filled in
                                        // through Rule using the id that AddRule returned.
                                        Int32 liLocalRuleID = lobjField.AddRule();

                                        IWorkspaceFieldVisiblityRule lobjRule = lobjField.Rule(liLocalRuleID);
                                        // The rule's name, type names and data values come from
                                        // the rule's own attributes.
                                        lobjRule.Name = lstrRuleFieldName;
                                        lobjRule.AlternativeTypeName = lstrRuleAltTypeName;
                                        lobjRule.DomainElementTypeName = lstrRuleDomainElementTypeName;
                                        lobjRule.ResultRecordTypeName = lstrRuleResultRuleTypeName;
                                        lobjRule.NumericalEngineTypeName = lstrRuleEngineName;
                                        lobjRule.FieldDataType = lFieldDataType;
                                        lobjRule.BoolValue = lboolValue;
                                        lobjRule.StringValue = lstrValue;
                                        lobjRule.DoubleValue = ldblValue;
                                        // Converts the unit read from the file back into the index
                                        // the rule stores.
                                        lobjRule.StorageUnitIndex = UnitConversionManager.Current.UnitIndexFor(lstrStorageUnit);
                                        lobjRule.IntValue = liValue;
                                    }
                                    // The extra step runs only if the loop visited at least one
                                    // node, followed by one unconditional step. The fields,
                                    // categories and customizations levels below use the same
                                    // pattern, and all four must keep matching Write's element
                                    // structure.
                                    if (liRuleCount > 0) stream.NextContentNode();
                                    stream.NextContentNode();
                                }

                                // The field is added only after its rules are attached, so it is
                                // stored with them.
                                lobjPropertyGridCustomization.CategoryManager.AddField(liLocalID2, lobjField);
                            }
                            if (liFieldCount > 0) stream.NextContentNode();
                            stream.NextContentNode();
                        }
                        if (liCategoryCount > 0) stream.NextContentNode();
                        stream.NextContentNode();
                    }
                    if (liCount > 0) stream.NextContentNode();
                    // The workspace is registered in both stores only after its whole subtree has
                    // been read. If reading throws partway, the partial workspace is left out,
                    // while workspaces read earlier stay registered.
                    this.ElementIdMap[lobjWorkspace.Id] = lobjWorkspace;
                    this.ElementIds.Add(lobjWorkspace.Id);

                    stream.NextContentNode();
                }
                stream.NextContentNode();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = prevThreadCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = prevThreadUICulture;
            }
        }

        /// <summary>
        /// Nothing is left to do after reading, because Read registers every workspace itself.
        /// </summary>
        public void PostRead()
        {
        }
        #endregion

        /// <summary>
        /// Runs only once per manager. For every workspace and every domain element type, it
        /// reconciles that type's customization with the current schema: fields are renamed, moved
        /// or removed, missing schema fields are added, and placeholder or empty categories are
        /// deleted.
        /// </summary>
        public void Update(IDomainDataSet domainDataSet)
        {
            // If User is opening an older version of the model please make sure
            // we have the correct fields in the workspace manager based on the new type.
            if (!this.WorkspaceManagerUpdated)
            {
                // Capture the active product then disable it.
                String activeProduct = domainDataSet.DomainDataSetType().ActiveProductFilter;

                try
                {
                    // The filter is cleared for the whole pass and restored in the finally block
                    // from the value captured above, even if the pass throws.
                    domainDataSet.DomainDataSetType().ActiveProductFilter = null;
                    DomainElementTypeCollection domainElementTypeCollection = domainDataSet.DomainDataSetType().DomainElementTypes(false);
                   
                    // Elements returns a new collection, so this loop does not depend on the live
                    // id list.
                    ModelingElementCollection workspaces = this.Elements();
                    for (Int32 i = 0; i < workspaces.Count; i++)
                    {
                        IWorkspaceElement workspace = (IWorkspaceElement)workspaces[i];

                        // Every workspace is matched against every element type, so the work grows
                        // as workspaces times types times fields.
                        for (Int32 j = 0; j < domainElementTypeCollection.Count; j++)
                        {
                            Int32 liElementTypeID = domainElementTypeCollection[j].Id;

                            IDomainElementManager elementManager = domainDataSet.DomainElementManager(liElementTypeID);
                            // Supported fields plus result fields form the full schema field set
                            // for this type. CreateCategoryMap then groups them by category to
                            // show which schema fields each category should hold.
                            FieldCollection myFields = elementManager.SupportedFields();
                            myFields.AddRange(elementManager.SupportedResultFields());
 
                            //This is used to determine where new fields get inserted
                            IDictionary<String, FieldCollection> categoryMap = CreateCategoryMap(myFields);

                            // Only element types for which the workspace already has a
                            // customization are reconciled. Other types are skipped, and no
                            // customization is created for them. The cast requires the concrete
                            // WorkspacePropertyGridCustomizationManager.
                            if (((WorkspacePropertyGridCustomizationManager)workspace.PropertyGridCustomizations).ElementTypeDefined(liElementTypeID))
                            {
                                // Get the workspace we will be updating based on the existing element manager.
                                // The workspace is specific to the Domain element type being managed.
                                //
                                // i.e.  Storm Drain Workspaces, Node FL Workspaces...
                                IWorkspacePropertyGridCustomization propertyGridCustomization = workspace.PropertyGridCustomizations.CustomizationFor(liElementTypeID);
                                IWorkspaceCategoryManager categoryManager = propertyGridCustomization.CategoryManager;
                                HmIDCollection categoryIDCollection = categoryManager.ElementIDs();

                                // Used to remove empty categories. i.e. used only for placeholders. 
                                List<Int32> categoriesToClean = new List<Int32>(categoryIDCollection.Count);

                                for (Int32 iCat = 0; iCat < categoryIDCollection.Count; iCat++)
                                {
                                    IWorkspaceCategory category = (IWorkspaceCategory)categoryManager.Element(categoryIDCollection[iCat]);

                                    // Changes are collected in these maps and applied after the
                                    // field loop, because removing fields while indexing
                                    // category.Fields would shift the indices and skip entries.
                                    // Keys are field objects and values are the owning category
                                    // id.
                                    IDictionary<IWorkspaceField, Int32> updatedFields = new Dictionary<IWorkspaceField, Int32>();
                                    IDictionary<IWorkspaceField, Int32> fieldsToRemove = new Dictionary<IWorkspaceField, Int32>();
                                    for (Int32 jField = 0; jField < category.Fields.Count; jField++)
                                    {
                                        IWorkspaceField field = (IWorkspaceField)category.Fields[jField];
                                        String catName = field.Category;
                                        // A stored category name marked with '#' is stripped
                                        // before use; for example, "#Physical" becomes "Physical".
                                        // Replace removes every '#', not only the leading one. The
                                        // result is passed to UpdateLabel as the old label.
                                        if (catName.Trim().StartsWith("#")) catName = catName.Replace("#","");

                                        // Update result fields
                                        if (field.IsResultField)
                                        {
                                            // A result field whose record type no longer exists is
                                            // left untouched. A field whose record type exists but
                                            // no longer defines the field is queued for removal.
                                            if (domainDataSet.DomainDataSetType().ResultRecordTypeExists(field.ResultRecordTypeName))
                                            {
                                                IResultRecordType recordType = domainDataSet.DomainDataSetType().ResultRecordType(field.ResultRecordTypeName);
                                                if (recordType.FieldTypeExists(field.Name))
                                                {
                                                    IField elementField = elementManager.ResultField(field.Name, field.NumericalEngineTypeName, field.ResultRecordTypeName);
                                                    // The schema category comes from the field type,
                                                    // except for non-standard types, where the field's
                                                    // own Category is used and copied onto the workspace
                                                    // field. All three branches and CreateCategoryMap
                                                    // apply the same rule.
                                                    String elementCatName = ((IDomainField)elementField).FieldType.Category;
                                                    if (!((IDomainField)elementField).FieldType.IsStandardType)
                                                    {
                                                        elementCatName = elementField.Category;
                                                        field.SetCategoryName(elementCatName);
                                                    }

                                                    // A "[[...]]" placeholder, such as Read produces for
                                                    // a missing CategoryName, is replaced with the
                                                    // schema category.
                                                    if (field.CategoryName.StartsWith("[[") && field.CategoryName.EndsWith("]]")) field.SetCategoryName(elementCatName);

                                                    field.SetOrderIndex(((IDomainField)elementField).FieldType.OrderIndex);
                                                    field.SetFilteringByProduct(((IDomainField)elementField).FieldType.GetFilteringByProduct());

                                                    // The enclosing category is renamed to the schema
                                                    // category, and its label is updated from the
                                                    // '#'-stripped name.
                                                    category.SetCategoryName(elementCatName);
                                                    categoryManager.UpdateLabel(category.Id, catName, elementCatName);

                                                    // A field whose category name still differs from the
                                                    // schema category has to move, so it is queued in
                                                    // updatedFields. A field already in the right
                                                    // category is removed only if IsFieldSupported
                                                    // rejects it.
                                                    if (elementCatName != field.CategoryName)
                                                    {
                                                        if (!updatedFields.ContainsKey(field)) updatedFields.Add(field, category.Id);
                                                    }
                                                    else
                                                    {
                                                        if (!fieldsToRemove.ContainsKey(field) && !IsFieldSupported(elementField as IDomainField)) fieldsToRemove.Add(field, category.Id);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!fieldsToRemove.ContainsKey(field)) fieldsToRemove.Add(field, category.Id);
                                                }
                                            }
                                        }
                                        // Update modeling element fields
                                        else if ((field.AlternativeTypeName == null) || (field.AlternativeTypeName == String.Empty))
                                        {
                                            // A lookup that throws, or a name missing from the All
                                            // modeling element type, leaves elementField null, and
                                            // the workspace field is then left unchanged.
                                            IField elementField = null;
                                            try
                                            {
                                                if (domainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.All).FieldTypeExists(field.Name))
                                                {
                                                    elementField = elementManager.ModelingElementField(field.Name);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }

                                            if (elementField != null)
                                            {
                                                String elementCatName = ((IDomainField)elementField).FieldType.Category;
                                                if (!((IDomainField)elementField).FieldType.IsStandardType)
                                                {
                                                    elementCatName = elementField.Category;
                                                    field.SetCategoryName(elementCatName);
                                                }

                                                if (field.CategoryName.StartsWith("[[") && field.CategoryName.EndsWith("]]")) field.SetCategoryName(elementCatName);

                                                field.SetFilteringByProduct(((IDomainField)elementField).FieldType.GetFilteringByProduct());
                                                field.SetOrderIndex(((IDomainField)elementField).FieldType.OrderIndex);

                                                category.SetCategoryName(elementCatName);
                                                categoryManager.UpdateLabel(category.Id, catName, elementCatName);

                                                // This branch never queues a move: an unsupported
                                                // field is removed, and every other field stays
                                                // where it is.
                                                if (!IsFieldSupported(elementField as IDomainField))
                                                {
                                                    fieldsToRemove.Add(field, category.Id);
                                                }
                                            }
                                        }
                                        // Update domain element fields
                                        else
                                        {
                                            // If the alternative type is gone, the field is kept.
                                            // If the type exists but lacks the field, the field is
                                            // removed. If the lookup throws, the field is left
                                            // unchanged.
                                            if (domainDataSet.DomainDataSetType().AlternativeTypeExists(field.AlternativeTypeName))
                                            {
                                                IAlternativeType alt = domainDataSet.DomainDataSetType().AlternativeType(field.AlternativeTypeName);
                                                if (alt.FieldTypeExists(field.Name))
                                                {
                                                    IField elementField = null;
                                                    try
                                                    {
                                                        elementField = elementManager.DomainElementField(field.Name, field.AlternativeTypeName);
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }

                                                    if (elementField != null)
                                                    {
                                                        String elementCatName = ((IDomainField)elementField).FieldType.Category;
                                                        if (!((IDomainField)elementField).FieldType.IsStandardType)
                                                        {
                                                            elementCatName = elementField.Category;
                                                            field.SetCategoryName(elementCatName);
                                                        }

                                                        if (field.CategoryName.StartsWith("[[") && field.CategoryName.EndsWith("]]")) field.SetCategoryName(elementCatName);

                                                        field.SetFilteringByProduct(((IDomainField)elementField).FieldType.GetFilteringByProduct());
                                                        field.SetOrderIndex(((IDomainField)elementField).FieldType.OrderIndex);

                                                        category.SetCategoryName(elementCatName);
                                                        categoryManager.UpdateLabel(category.Id, catName, elementCatName);

                                                        if (elementCatName != field.CategoryName)
                                                        {
                                                            if (!updatedFields.ContainsKey(field)) updatedFields.Add(field, category.Id);
                                                        }
                                                        else
                                                        {
                                                            if (!fieldsToRemove.ContainsKey(field) && !IsFieldSupported(elementField as IDomainField))
                                                            {
                                                                fieldsToRemove.Add(field, category.Id);
                                                            }
                                                            else if (elementField.Name == "HMIGeometry" && !fieldsToRemove.ContainsKey(field) && !IsGeometrySupported(elementField as IDomainElementField))
                                                            {
                                                                fieldsToRemove.Add(field, category.Id);
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (!fieldsToRemove.ContainsKey(field)) fieldsToRemove.Add(field, category.Id);
                                                }
                                            }
                                        }
                                    }

                                    // Use the updatedFields collection to record the fields that were updated and will need to be moved to the correct location
                                    if (updatedFields.Count > 0)
                                    {
                                        // Each moved field is handed to the customization's
                                        // UpdatedFields together with its old category id, then
                                        // taken out of that category. The cast assumes the
                                        // concrete WorkspacePropertyGridCustomization.
                                        foreach (KeyValuePair<IWorkspaceField, Int32> currUpdatedField in updatedFields)
                                        {
                                            (propertyGridCustomization as WorkspacePropertyGridCustomization).UpdatedFields.Add(currUpdatedField.Key, currUpdatedField.Value);
                                            categoryManager.RemoveField(currUpdatedField.Value, currUpdatedField.Key);
                                        }
                                    }

                                    // Simply remove fields that are missing from updated schema.
                                    if (fieldsToRemove.Count > 0)
                                    {
                                        foreach (KeyValuePair<IWorkspaceField, Int32> currRemoveField in fieldsToRemove)
                                        {
                                            categoryManager.RemoveField(currRemoveField.Value, currRemoveField.Key);
                                        }
                                    }

                                    updatedFields.Clear();
                                    fieldsToRemove.Clear();

                                    // Used to fix undefined categories that may come from the enum file.  i.e. get a normal category name.
                                    if (categoryMap.ContainsKey(category.Name))
                                    {
                                        // If missing fields add them
                                        FieldCollection matchedFields = categoryMap[category.Name];

                                        // HasField prevents duplicates. Removing the map entry
                                        // afterwards keeps the leftover loop below from processing
                                        // this category a second time.
                                        for (Int32 u = 0; u < matchedFields.Count; u++)
                                        {
                                            if (!categoryManager.HasField(categoryIDCollection[iCat], matchedFields[u]))
                                            {
                                                categoryManager.AddField(categoryIDCollection[iCat], matchedFields[u]);
                                            }
                                        }

                                        categoryMap.Remove(category.Name);
                                    }

                                    // A category left empty by the moves and removals is queued
                                    // here. Deletion waits until after the loops because
                                    // categoryIDCollection is still being indexed.
                                    if (category.Fields.Count == 0)
                                    {
                                        categoriesToClean.Add(category.Id);
                                    }
                                }

                                // Whatever remains in categoryMap is a schema category with no
                                // matching existing category name. Each one is found or created by
                                // name, and then every field that ExcludeField does not reject is
                                // placed into the category named by that field's own category
                                // label.
                                foreach (var item in categoryMap)
                                {
                                    Int32 categoryId = 0;
                                    if (!propertyGridCustomization.CategoryManager.CategoryExists(item.Key))
                                    {
                                        categoryId = propertyGridCustomization.CategoryManager.AddCategory(item.Key);
                                    }
                                    else
                                    {
                                        categoryId = propertyGridCustomization.CategoryManager.CategoryID(item.Key);
                                    }

                                    for (Int32 u = 0; u < item.Value.Count; u++)
                                    {
                                        // Ignore the fields we do not want anyone to be able to add to the property grid.
                                        if (!ExcludeField(item.Value[u].Name))
                                        {
                                            // Get the correct category name.  This may be from project resource file...
                                            String categoryLabel = item.Value[u].Category;
                                            if (item.Value[u] is IDomainField)
                                            {
                                                categoryLabel = (item.Value[u] as IDomainField).FieldType.Category;
                                                if (!(item.Value[u] as IDomainField).FieldType.IsStandardType)
                                                {
                                                    categoryLabel = item.Value[u].Category;
                                                }
                                            }

                                            // Verify on the concrete category manager may replace
                                            // the target category id before the label check below.
                                            // The cast assumes a WorkspaceCategoryManager.
                                            categoryId = (propertyGridCustomization.CategoryManager as WorkspaceCategoryManager).Verify(categoryLabel, categoryId);

                                            // See if category has been added.
                                            if (!propertyGridCustomization.CategoryManager.CategoryExists(categoryLabel))
                                            {
                                                Int32 catID = propertyGridCustomization.CategoryManager.AddCategory(categoryLabel);
                                                IWorkspaceCategory workspaceCategory = (IWorkspaceCategory)propertyGridCustomization.CategoryManager.Element(catID);
                                                (workspaceCategory as WorkspaceCategory).SetID(categoryId);
                                            }
                                            else
                                            {
                                                categoryId = propertyGridCustomization.CategoryManager.CategoryID(categoryLabel);
                                            }

                                            if (!propertyGridCustomization.CategoryManager.HasField(categoryId, item.Value[u]))
                                            {
                                                propertyGridCustomization.CategoryManager.AddField(categoryId, item.Value[u]);
                                            }
                                        }
                                    }
                                }

                                // Final sweep over all categories, including those just added.
                                // Names starting with "#[[", "[[" or "#" are queued, as are
                                // categories whose label with every '#' removed equals the name;
                                // for example, label "#Pipes" with name "Pipes".
                                ModelingElementCollection categories = propertyGridCustomization.CategoryManager.Elements();
                                for (Int32 u = 0; u < categories.Count; u++)
                                {
                                    if ((categories[u] as IWorkspaceCategory).Name.Trim().StartsWith("#[[") ||
                                        (categories[u] as IWorkspaceCategory).Name.Trim().StartsWith("[[") ||
                                        (categories[u] as IWorkspaceCategory).Name.Trim().StartsWith("#"))
                                    {
                                        categoriesToClean.Add(categories[u].Id);
                                    }
                                    else if ((categories[u] as IWorkspaceCategory).Label.Trim().StartsWith("#"))
                                    {
                                        String unTranlatedLabel = (categories[u] as IWorkspaceCategory).Label.Replace("#", "");
                                        if (unTranlatedLabel == (categories[u] as IWorkspaceCategory).Name)
                                        {
                                            categoriesToClean.Add(categories[u].Id);
                                        }
                                    }
                                }

                                // The existence check matters because the same id can be queued
                                // twice, once as empty and once as a placeholder.
                                for (Int32 iCat = 0; iCat < categoriesToClean.Count; iCat++)
                                {
                                    if (categoryManager.Exists(categoriesToClean[iCat]))
                                    {
                                        categoryManager.Delete(categoriesToClean[iCat]);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs whether or not the pass succeeded. A failed update is therefore not
                    // retried, and UpdatedPersistedFieldInformation stops doing work from then on.
                    domainDataSet.DomainDataSetType().ActiveProductFilter = activeProduct;
                    this.WorkspaceManagerUpdated = true;
                }
            }
        }

        /// <summary>
        /// A null field counts as supported. Otherwise the shape type of the field's domain element
        /// type decides: Undefined, Polygon and None are rejected, and every other shape is
        /// accepted.
        /// </summary>
        private Boolean IsGeometrySupported(IDomainElementField domainField)
        {
            if (domainField == null) return true;

            DomainElementShapeType shapeType = domainField.DomainElementType.DomainElementShapeType();
            switch (shapeType)
            {
                case DomainElementShapeType.Undefined:
                case DomainElementShapeType.Polygon:
                case DomainElementShapeType.None:
                    return false;

                default:
                    return true;
            }
        }

        // Some fields belong to a type for properties view only.
        // i.e  HydraulicShapeSetting.OpenChannelWidth  :  We don't want anyone to add the field to the property grid.
        private Boolean ExcludeField(String fieldName)
        {
            // Rejects names ending in "Count", such as "PumpCount", along with the two geometry
            // names; matching is case-sensitive. This is stricter than IsFieldSupported, which
            // lets "HMIGeometry" through.
            if (fieldName.EndsWith("Count")) return true;
            if (fieldName == "HMIGeometry" || fieldName == "HMIGeometryOpenNumberModified") return true;

            // Do not want users adding these geometry values to custom property workspace.  i.e. HydraulicShapeSetting
            return false;
        }

        /// <summary>
        /// Groups supported fields by category in input order, using the field type's category for
        /// standard types and the field's own Category otherwise. Example: A and B in "Physical"
        /// and C in "Results" give {"Physical": [A, B], "Results": [C]}. Fields that are not
        /// IDomainField pass the check and use their own Category.
        /// </summary>
        private IDictionary<String, FieldCollection> CreateCategoryMap(FieldCollection fields)
        {
            IDictionary<String, FieldCollection> fieldMap = new Dictionary<String, FieldCollection>();

            for (Int32 i = 0; i < fields.Count; i++)
            {
                IField field = fields[i];

                if (IsFieldSupported((field as IDomainField)))
                {
                    String catName = field.Category;
                    if (field is IDomainField)
                    {
                        catName = (field as IDomainField).FieldType.Category;
                        if (!(field as IDomainField).FieldType.IsStandardType)
                        {
                            catName = field.Category;
                        }
                    }

                    if (!fieldMap.ContainsKey(catName))
                    {
                        fieldMap.Add(catName, new FieldCollection());
                    }

                    fieldMap[catName].Add(field);
                }
            }

            return fieldMap;
        }

        /// <summary>
        /// Null counts as supported. The name tests run before the product filters, so a field
        /// ending in "Count" is rejected even when it has no filters. Filters that contain "HIDE"
        /// reject the field.
        /// </summary>
        private Boolean IsFieldSupported(IDomainField @field)
        {
            if (@field == null) return true;

            // Exclude counting fields. They just say how many of an element is in the model.  E.g.
            // 3 pumps in the model.
            if (@field.Name.EndsWith("Count")) return false;

            // Hide replacement geometry fields
            if (@field.Name == "HMIGeometryOpenNumberModified") return false;

            // Hide disabled fields.  i.e. GeneralElement doesn't filter this field.
            IList<String> productFilters = @field.FieldType.GetFilteringByProduct();
            // Null filters mean the field is not filtered, so it counts as supported.
            if (productFilters == null) return true;

            if (productFilters.Contains("HIDE"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so draws fall in 1 to Int32.MaxValue - 1. Ids are
        /// therefore always positive and never equal the negative root markers used by
        /// BaseElements.
        /// </summary>
        public int GetNextElementID()
        {
            //this is used to set the element ids to some really large random number, instead of starting at 1.  This is
            //a problem where we get a drop down where an item of one type uses relationship property that was set as an
            //item of a different type.  Since both the first ids were 1, the drop down actually showed its relationship
            //to a ModelingElementConstants.UndefinedElementID.  Since we actually have 2 of them in that drop down, it would fail
            //since it wont get through the dictionary of relationships that match on ID and look to match on Name since it
            //assumes it wont have more that 1 match on the ID, but because fromelements and toelements are in diff. rels, each
            //from element may have the same ID.

            m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            // Redraws only when the value collides with an id in the map. With about two billion
            // possible values, the loop usually ends on the first draw.
            while (ElementIdMap.Contains(m_intNextElementID)) 
            { 
                m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            }

            return m_intNextElementID;
        }

        /// <summary>
        /// Returns the last id drawn, without drawing a new one.
        /// </summary>
        private Int32 NextElementID { get { return m_intNextElementID; } }

        private IHmIDToObjectDictionary ElementIdMap
        {
            get
            {
                // Created on first use. Every member reaches the map through this property rather
                // than through the field directly.
                if (m_elementIdsMap == null)
                {
                    m_elementIdsMap = new HmIDToObjectHashtable();
                }
                return m_elementIdsMap;
            }
        }

        /// <summary>
        /// Read-only views of what the latest Delete recorded. They hold null and 0 until something
        /// has been deleted.
        /// </summary>
        private IWorkspaceElement DeletedWorkspace { get { return m_deletedWorkspace; } }
        private Int32 DeletedWorkspaceID { get { return m_intLastDeletedID; } }

        #region IListManager Members

        public Boolean Expanded
        {
            get
            {
                return m_boolExpanded;
            }
            set
            {
                m_boolExpanded = value;
            }
        }

        #endregion

        /// <summary>
        /// Plain setter with no check that the id exists. Read may reset this value to -1.
        /// </summary>
        public Int32 ActiveWorkspaceID
        {
            get
            {
                return m_intActiveWorkspaceID;
            }
            set
            {
                m_intActiveWorkspaceID = value;
            }
        }

        public WorkspaceManagerType ActiveWorkspaceManagerType
        {
            get
            {
                return m_activeWorkspaceManagerType;
            }
            set
            {
                m_activeWorkspaceManagerType = value;
            }
        }

        public WorkspaceManagerType WorkspaceManagerType
        {
            get
            {
                return m_managerType;
            }
        }

        public Boolean IsEditable
        {
            get
            {
                return m_boolIsEditable;
            }
        }

        private Random RandomIDGenerator
        {
            get
            {
                // One Random per manager, created on first use with the parameterless
                // constructor's default seed.
                if (m_randomIDGenerator == null)
                {
                    m_randomIDGenerator = new Random();
                }

                return m_randomIDGenerator;
            }
        }
        private HmIDCollection ElementIds
        {
            get
            {
                if (m_elementIds == null)
                {
                    m_elementIds = new HmIDCollection();
                }

                return m_elementIds;
            }
        }

        /// <summary>
        /// Applies schema update results to every customization's category manager and then
        /// refreshes each customization. Call this before Update, because Update sets the guard
        /// that makes this method return early.
        /// </summary>
        public void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            // If you already updated once bail out.
            if (this.WorkspaceManagerUpdated) return;

            foreach (Int32 elementId in ElementIds)
            {
                // Entries that are not Workspace instances are skipped.
                Workspace workspace = Element(elementId) as Workspace;

                if (workspace != null)
                {
                    foreach (Int32 propertyGridCusomizationID in workspace.PropertyGridCustomizations.ElementIDs())
                    {
                        // The casts require the concrete manager and customization types. The
                        // customization's ElementTypeID tells the category manager which element
                        // type the results apply to.
                        WorkspacePropertyGridCustomization propertyGridCustomizationWorkspace = (WorkspacePropertyGridCustomization)((WorkspacePropertyGridCustomizationManager)workspace.PropertyGridCustomizations).Element(propertyGridCusomizationID);
                        propertyGridCustomizationWorkspace.CategoryManager.UpdatedPersistedFieldInformation(propertyGridCustomizationWorkspace.ElementTypeID, schemaUpdateResults);
                        propertyGridCustomizationWorkspace.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Private, and set only by Update's finally block.
        /// </summary>
        private Boolean WorkspaceManagerUpdated
        {
            get
            {
                return m_boolWorkspaceUpdated;
            }
            set
            {
                m_boolWorkspaceUpdated = value;
            }
        }
    }
}
