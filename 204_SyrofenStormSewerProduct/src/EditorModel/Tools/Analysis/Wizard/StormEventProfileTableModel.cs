/*
 * Edits the grid of storm event profiles for one storm event group, where each row pairs an
 * engineering library with a dimensionless rainfall curve in that library. The group's type
 * decides three things: whether a Profile column is shown, which curves are offered, and how
 * IsValid checks rows. CreateLibraryAndReferenceLists fills two shared caches from the libraries
 * and their curves. Libraries holds the library choices, and ReferenceMap maps a library GUID
 * string to its allowed curves. The choice delegates, the read-only rule and validation all read
 * these caches. RefreshAvailableStormEventProfiles clears the rows and rebuilds the caches for
 * another group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    public class StormEventProfileTableModel : SelectableDisconnectedObjectEditorModelBase, IFlexGridTableEditorModel, IGlobalEditTableEditorModel, IDomainElementEditorModel
    {
        #region Factory Methods

        public StormEventProfileTableModel(IApplicationModel applicationModel, IObjectListManager amanager, NumericPresentationManager anpm, int stormEventGroupID)
            : base("StormEventProfileTableModel", amanager, anpm)
        {
            this.ApplicationModel = applicationModel;
            // Group id 0 only sets up empty caches, so no choices exist until
            // RefreshAvailableStormEventProfiles is called with a real group.
            CreateLibraryAndReferenceLists(0);

            // The columns are fixed here for the group passed in; a later refresh for another
            // group rebuilds the caches but not the columns.
            InitializeColumnDefinitions(stormEventGroupID);

            AllowNew = true;
            this.AllowEdit = true;
            this.AllowRemove = true;
        }

        #endregion Factory Methods

        #region Methods

        public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
        {
            // The filter context is limited to the element manager's filtered IDs, so a global
            // edit only touches rows that pass the current filter.
            FilterContextCollection fcc = NewFilterContextCollection();

            fcc.IdsToFilter = StormEventProfileElementManager.GetFilteredIDs();

            field.SetValues(operation, newValue, fcc);

            // If we don't do this, the DataGridView doesn't refresh
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        public Syrofen.Framework.Adapting.GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
        {
            return new Syrofen.Framework.Adapting.GlobalEditEditorModel(this.NumericPresentationManager, (IDomainFieldDefinition)fieldDefinition, this, this.UndoManager, ((IDomainApplicationModel)this.ApplicationModel).DomainElementEventChannel, ((IDomainProject)((IDomainApplicationModel)this.ApplicationModel).ProjectManager.CurrentProject));
        }

        #region IFlexGridTableEditorModel Members

        /// <summary>
        /// Rows have no labels.
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        #endregion IFlexGridTableEditorModel Members

        #region IEditorModelGrid Members


        public void FullRefresh()
        {
            // An empty index list is passed straight to the base by OnItemsChanged, so the whole
            // grid refreshes.
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Returns false as soon as a row has a missing or unparsable reference, or when curves
        /// measured in minutes are mixed with curves of other time types. isMixed is true only in
        /// the mixing case. For AEP groups only the library is checked, because profileRef stays
        /// empty and the time-type comparison is skipped.
        /// </summary>
        public virtual bool IsValid(int stormEventGroupID, out bool isMixed)
        {
            // The group type is read again from the project's storm event group support data; it
            // is not cached.
            isMixed = false;
            var project = ((IDomainProject)((IDomainApplicationModel)this.ApplicationModel).ProjectManager.CurrentProject);
            var domainDataSet = project.DomainDataSet;
            var dataSet = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            var goupTypeSup = dataSet.SupportElementField("StormEventGroupType");
            var eventGroupType = (StormEventGroupTypeEnum)goupTypeSup.GetValue(stormEventGroupID);
            // These counters record which time type came first. Example: a Minutes row followed by
            // an Hours row finds minutesCount 1 on the second row, so isMixed is set and false is
            // returned.
            int minutesCount = 0;
            int otherCount = 0;
            for (int i = 0; i < StormEventProfileElementManager.Count; i++)
            {
                StormEventProfileElement element = StormEventProfileElementManager.Elements()[i] as StormEventProfileElement;
                Guid libraryRef = Guid.Empty;
                Guid profileRef = Guid.Empty;
                // The library must be non-empty. The curve must be too, except for AEP groups,
                // where only the library is checked as a GUID afterwards.
                if (string.IsNullOrEmpty(element.ProfileLibrary) == false && (eventGroupType == StormEventGroupTypeEnum.AEP || string.IsNullOrEmpty(element.Profile) == false))
                {
                    try
                    {
                        // A string that is not a GUID leaves libraryRef as Guid.Empty, and the
                        // checks below then reject the row.
                        libraryRef = new Guid(element.ProfileLibrary);
                    }
                    catch
                    {
                    }
                    if (eventGroupType != StormEventGroupTypeEnum.AEP)
                    {
                        try
                        {
                            profileRef = new Guid(element.Profile);
                        }
                        catch
                        {
                        }

                        if(libraryRef == Guid.Empty || profileRef == Guid.Empty)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (libraryRef == Guid.Empty)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                if (libraryRef != Guid.Empty)
                {
                    IEngineeringLibrary selectedEngineeringLibrary = EngineeringLibraryService.EngineeringLibrary(libraryRef, (HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
                    // A curve that is missing from its library is neither counted nor rejected.
                    if (profileRef != Guid.Empty && selectedEngineeringLibrary.Exists(profileRef))
                    {
                        var selectedEngineeringElement = selectedEngineeringLibrary.GetEngineeringObject(profileRef);

                        var dataSetTimeTypeField = (selectedEngineeringElement).EngineeringReferenceField("TimeDataType");


                        var dataObjectTimeType = (DimensionlessRainfallCurveType)dataSetTimeTypeField.GetValue(selectedEngineeringElement.Id);

                        if(dataObjectTimeType == DimensionlessRainfallCurveType.Minutes)
                        {
                            if (otherCount > 0)
                            {
                                isMixed = true;
                                return false;
                            }
                            minutesCount++;
                        }
                        else
                        {
                            if (minutesCount > 0)
                            {
                                isMixed = true;
                                return false;
                            }
                            otherCount++;
                        }
                    }
                }
            }

            return true;

        }

        public virtual void RefreshAvailableStormEventProfiles(int stormEventGroupID)
        {
            // Every current index is collected and removed in one call, which empties the grid.
            IList positions = new ArrayList();

            //remove all rows
            for (int i = 0; i < Count; i++)
            {
                positions.Add(i);
            }
            this.RemoveIndices(positions);

            // Both caches are set to null on purpose: CreateLibraryAndReferenceLists rebuilds them
            // only when ReferenceMap is null.
            Libraries = null;
            ReferenceMap = null;
            CreateLibraryAndReferenceLists(stormEventGroupID);

        }

        #endregion
        #endregion

        #region IDataTable Members

        #region IHistoricalModel Members

        #region IElementBaseModel Members

        public int ElementId
        {
            get
            {
                return this.ElementIdAt(this.Position);
            }
        }

        public int ElementTypeID
        {
            get
            {
                return 0;
            }
        }

        #endregion

        #region IEditorModelGrid Members

        public override bool SupportsSorting
        {
            get { return false; }
        }

        public override bool SupportsColumnReordering
        {
            get { return true; }
        }

        public override bool SupportsRowReordering
        {
            get { return true; }
        }

        public override bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 3; }
        }

        #endregion

        protected override void InitializeFieldDefinitions()
        {
            #region Library
            IField ilcField = this.StormEventProfileElementManager.Field("ProfileLibrary");
            ScenarioCreatorChoiceFieldDefinition libraryCcfd =
                new ScenarioCreatorChoiceFieldDefinition(this, ilcField, ilcField.Name);
            // Choices are DictionaryEntryEx items; the grid shows the Key (the library file name)
            // and stores the Value (the library GUID string).
            libraryCcfd.ChoiceDisplayMember = "Key";
            libraryCcfd.ChoiceValueMember = "Value";
            libraryCcfd.PickOnly = true;
            libraryCcfd.ChoicesDelegate =
                new ChoicesDelegate(this.GetLibraries);
            // GetLibraries ignores the position, so the same list serves every row and the case
            // with no current row.
            libraryCcfd.SupportsNoPositionChoicesDelegate = true;

            libraryCcfd.ExtraEditCommands.Add(
                new CommandItem(
                    "GetLibrary",
                    new SimpleCommand(BrowseLibrary)));

            // Stored values are kept as they are rather than mapped through the choices, so
            // library values that are not in the current list stay usable.
            libraryCcfd.DoMapping = false;  // Used to turn off mapping with old libraries
            // Choosing a library commits the row right away through ProfileLibrary_ValueSet.
            libraryCcfd.ValueSet += new EventHandler(ProfileLibrary_ValueSet);

            libraryCcfd.SetSupportsSetValues(false);  //Doesn't make sense

            this.FieldDefinitions.Add(libraryCcfd);
            #endregion

            #region Profile
            // The profile column lists the curves of the library chosen in the same row, as
            // GetProfiles returns them.
            IField ipField = this.StormEventProfileElementManager.Field("Profile");
            ScenarioCreatorChoiceFieldDefinition profileCcfd =
                new ScenarioCreatorChoiceFieldDefinition(this, ipField, ipField.Name);
            profileCcfd.ChoiceDisplayMember = "Key";
            profileCcfd.ChoiceValueMember = "Value";
            profileCcfd.PickOnly = true;
            profileCcfd.ChoicesDelegate =
                new ChoicesDelegate(this.GetProfiles);
            profileCcfd.SupportsNoPositionChoicesDelegate = false;

            profileCcfd.ExtraEditCommands.Add(
                new CommandItem(
                    "GetProfile",
                    new SimpleCommand(BrowseLibrary)));

            profileCcfd.DoMapping = false;  //Allow for the old name (<Library Name><Guid>) to be used
            // The profile cell is locked while the row's library equals the empty-GUID string.
            profileCcfd.ReadOnlyDelegate = new ReadOnlyDelegate(this.GetProfileReadOnly);

            profileCcfd.SetSupportsSetValues(false);  //Doesn't make sense

            this.FieldDefinitions.Add(profileCcfd);
            #endregion

        }

        protected override void InitializeColumnDefinitions()
        {
            //Don't call base.InitializeColumnDefinitions
        }

        protected virtual void InitializeColumnDefinitions(int stormEventGroupID)
        {
            var project = ((IDomainProject)((IDomainApplicationModel)this.ApplicationModel).ProjectManager.CurrentProject);
            var domainDataSet = project.DomainDataSet;
            var dataSet = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            var goupTypeSup = dataSet.SupportElementField("StormEventGroupType");
            var eventGroupType = (StormEventGroupTypeEnum)goupTypeSup.GetValue(stormEventGroupID);
            // Non-AEP groups get two columns of width 49 each. AEP groups get one library column
            // of width 98, the same total width.
            if(eventGroupType != StormEventGroupTypeEnum.AEP)
            {
                ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ProfileLibrary"), 49));
                ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Profile"), 49));
            }
            else
            {
                ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ProfileLibrary"), 98));
            }
        }

        protected void CreateLibraryAndReferenceLists(int stormEventGroupID)
        {
            // An empty map here means GetProfiles returns no curves, and the library choice list
            // is empty.
            if (stormEventGroupID == 0)
            {
                Libraries = new ArrayList();
                ReferenceMap = DictionaryLibrary.NewDictionary<string, IList>(0);
                return;
            }
            var dataSet = ((IDomainProject)((IDomainApplicationModel)this.ApplicationModel).ProjectManager.CurrentProject).DomainDataSet;

            var domainDataSet = dataSet;
            var supportManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            var goupTypeSup = supportManager.SupportElementField("StormEventGroupType");
            var eventGroupType = (StormEventGroupTypeEnum)goupTypeSup.GetValue(stormEventGroupID);

            EngineeringLibraryCollection libraries = EngineeringLibraryService.EngineeringLibraries("DimensionlessRainfallCurve", (HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
            // When ReferenceMap is not null the caches are kept as they are, so a rebuild needs
            // RefreshAvailableStormEventProfiles to clear them first.
            if (ReferenceMap == null)
            {
                ReferenceMap = DictionaryLibrary.NewDictionary<string, IList>(libraries.Count);
                // The empty-GUID key maps to an empty list, so a row whose library is the empty
                // GUID gets no profile choices.
                ReferenceMap.Add(Guid.Empty.ToString(), new ArrayList());
                var librariesToDelete = ProcessEngineeringLibraries(eventGroupType, libraries);

                // Indices are removed from highest to lowest so that each removal leaves the lower
                // indices valid. Example: [1, 3] removes 3, then 1.
                librariesToDelete.Sort();
                librariesToDelete.Reverse();
                for (int i = 0; i < librariesToDelete.Count; i++)
                {
                    libraries.RemoveAt(librariesToDelete[i]);
                }

                Libraries = new ArrayList();
                for (int i = 0; i < libraries.Count; i++)
                {
                    IEngineeringLibrary library = libraries[i];
                    // Libraries whose source is not available stay in ReferenceMap but are not
                    // offered as a choice.
                    if (library.IsSourceAvailable())
                    {
                        Libraries.Add(new DictionaryEntryEx(Path.GetFileName(library.Source), library.Guid.ToString(), DictionaryEntryExStringType.Key));
                    }
                }

            }
        }

        #region The Methods

        /// <summary>
        /// Fills ReferenceMap with each library's curves allowed for the group type. It returns the
        /// indices, in ascending order, of libraries left with no allowed curves, and removes those
        /// libraries from the map.
        /// </summary>
        protected virtual List<int> ProcessEngineeringLibraries(StormEventGroupTypeEnum stormEventGroupType, EngineeringLibraryCollection libraries)
        {
            List<int> librariesToDelete = new List<int>();
            for (int i = 0; i < libraries.Count; i++)
            {
                IEngineeringLibrary library = libraries[i];

                if (!ReferenceMap.ContainsKey(library.Guid.ToString()))
                {
                    ReferenceMap.Add(library.Guid.ToString(), new ArrayList());
                }

                ModelingElementCollection references = library.Elements();
                for (int j = 0; j < references.Count; j++)
                {
                    IEngineeringReference reference = references[j] as IEngineeringReference;
                    if (reference != null)
                    {
                        IField tst = reference.EngineeringReferenceField("TimeDataType");
                        DimensionlessRainfallCurveType value =
                        (DimensionlessRainfallCurveType)tst.GetValue(reference.Id);

                        bool shouldAdd = true;
                        // Historical and Frequency groups drop curves in minutes, and AEP groups
                        // drop curves in hours. Any other group type keeps every curve.
                        if (stormEventGroupType == StormEventGroupTypeEnum.Historical || stormEventGroupType == StormEventGroupTypeEnum.Frequency)
                        {
                            if (value == DimensionlessRainfallCurveType.Minutes)
                            {
                                shouldAdd = false;
                            }
                        }
                        else if (stormEventGroupType == StormEventGroupTypeEnum.AEP)
                        {
                            if (value == DimensionlessRainfallCurveType.Hours)
                            {
                                shouldAdd = false;
                            }
                        }
                        
                        if (shouldAdd)
                        {
                            // Each entry's Key is the curve label and its Value is the curve GUID
                            // string, matching the Key/Value display settings of the profile
                            // field.
                            ReferenceMap[library.Guid.ToString()].Add(new DictionaryEntryEx(((IEngineeringReference)references[j]).Label, ((IEngineeringReference)references[j]).Guid.ToString(), DictionaryEntryExStringType.Key));
                        }

                    }
                }

                // A library with no allowed curves is removed from the map and marked for removal
                // from the collection by the caller.
                if (ReferenceMap[library.Guid.ToString()].Count == 0)
                {
                    ReferenceMap.Remove(library.Guid.ToString());
                    librariesToDelete.Add(i);
                }

            }
            return librariesToDelete;
        }

        #endregion

        #endregion

        #endregion

        #region Properties

        #region The Element Manager
        /// <summary>
        /// The cast gives null if the base element manager is of another type, and most members
        /// below then fail.
        /// </summary>
        protected StormEventProfileElementManager StormEventProfileElementManager
        {
            get { return ElementManager as StormEventProfileElementManager; }
        }
        #endregion

        protected IApplicationModel ApplicationModel
        {
            get;
            set;
        }

        protected IList Libraries
        {
            get;
            set;
        }

        protected IDictionary<string, IList> ReferenceMap
        {
            get;
            set;
        }

        /// <summary>
        /// Guards ProfileLibrary_ValueSet against running again while its own Commit is in
        /// progress.
        /// </summary>
        protected bool Committing
        {
            get;
            set;
        }

        #endregion

        #region Commands

        protected virtual void BrowseLibrary()
        {
            EngineeringLibrariesForm elf = new EngineeringLibrariesForm(this.ApplicationModel, true, "DimensionlessRainfallCurve", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.DimensionlessRainfallCurve }, false);
            elf.RefreshLibraries = false;
            elf.SupportsBatchLibraryImport = false;
            elf.UseCheckboxes = false;
            try
            {
                // Values are written only when the dialog returns OK and a curve is selected;
                // choosing just a library changes nothing.
                if (FormLibrary.ShowDialog(elf, this.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK && elf.SelectedEngineeringElement != null)
                {
                    IPositioningFieldDefinition libFieldDef = this.FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
                    IPositioningFieldDefinition profFieldDef = this.FieldDefinitionNamed("Profile") as IPositioningFieldDefinition;
                    // The library is written before the profile, so the profile goes into the row
                    // that already holds its library.
                    libFieldDef.SetValueAt(this.Position, elf.SelectedEngineeringLibrary.Guid.ToString());
                    profFieldDef.SetValueAt(this.Position, ((IEngineeringReference)elf.SelectedEngineeringElement).Guid.ToString());

                }
            }
            finally
            {
                // The form is disposed whether or not the dialog succeeds or throws.
                elf.Dispose();
            }

        }

        #region The Event Handlers

        private IList GetLibraries(IFieldDefinition aifd, int aintIdOrPosition)
        {
            return Libraries;
        }

        protected virtual IList GetProfiles(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // A position of -1 means there is no row, so the curves of all libraries, including
            // the empty-GUID entry, are returned in one list.
            if (aintIdOrPosition == -1)
            {
                ArrayList listToReturn = new ArrayList();
                foreach (KeyValuePair<string, IList> kvp in ReferenceMap)
                {
                    listToReturn.AddRange(kvp.Value);
                }
                return listToReturn;
            }

            IPositioningFieldDefinition libraryIpfd = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
            // A null library value becomes an empty string, which is not a key in the map, so no
            // curves are offered.
            string libraryGuid = (string)libraryIpfd.GetValueAt(aintIdOrPosition)
                                   ?? string.Empty;

            //If nothing that is in the list, we should be good to return the list
            if (ReferenceMap.ContainsKey(libraryGuid))
            {
                return ReferenceMap[libraryGuid];
            }
            return new ArrayList();
        }

        private void ProfileLibrary_ValueSet(object sender, EventArgs e)
        {
            if (Committing == false)
            {
                // The flag is set before Commit and cleared in finally, so an exception during
                // Commit still leaves later value changes able to commit.
                Committing = true;
                try
                {
                    this.Commit();
                    // Only the current row is reported as changed, which marks the element
                    // manager's settings as changed in OnItemsChanged.
                    this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { this.Position })));
                }
                finally
                {
                    Committing = false;
                }
            }
        }

        protected bool GetProfileReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IPositioningFieldDefinition libraryIfd = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
            string libraryGuid = (string)libraryIfd.GetValueAt(aintIdOrPosition);

            // Only the exact empty-GUID string locks the profile cell; any other library value
            // leaves it editable.
            return libraryGuid == Guid.Empty.ToString();
        }

        #endregion

        #endregion

        /// <summary>
        /// Events with no indices pass straight through. An event naming one valid row also marks
        /// the element manager's settings as changed before passing through. An event naming a row
        /// at or below NO_POSITION, or naming two or more rows, is not forwarded.
        /// </summary>
        protected override void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (e.ItemIndices == null || e.ItemIndices.Count == 0)
            {
                base.OnItemsChanged(e);
            }
            else if (e.ItemIndices.Count == 1)
            {
                int index = (int)e.ItemIndices[0];
                if (index > ElementEditorModelBase.NO_POSITION)
                {
                    StormEventProfileElementManager.SettingsChanged = true;
                    base.OnItemsChanged(e);
                }
            }
        }
    }
}
