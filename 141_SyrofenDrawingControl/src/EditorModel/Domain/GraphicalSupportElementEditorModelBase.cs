/*
 * Shared editor model behind the support element tables and list views: it defines the ID, label
 * and notes fields, row labels, status images and reports, and it synchronizes a support element
 * with an engineering library entry. Both constructors call InitializeColumnDefinitions, so that
 * hook runs while the object is being built. Each library operation gets the element from Manager,
 * finds its library in EngineeringLibraryService by GUID and product, and copies data in one
 * direction. It then raises item-changed events for the affected row. While they work, the
 * operations set IsSynchronizing, and the two synchronize methods also park Position at -1 and
 * restore it afterwards.
 */
using System;

using System.Collections;

using Syrofen.Domain;

using Syrofen.Support.Support;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;


using Syrofen.Support.Library;
using Syrofen.Framework.Application;

using Syrofen.Framework.Adapting;


using Syrofen.LicensingFacade;



using WinForm = System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

using Syrofen.Framework.Windows.Forms.Grid;


using Syrofen.Domain.LibraryObjects;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Dialogs;





namespace Syrofen.Drawing.Control.EditorModel.Domain
{
	/// <summary>
	/// Orders DictionaryEntryEx items by their keys, for use with sorting APIs that take a
	/// non-generic IComparer.
	/// </summary>
	internal class StringKeyDictionaryEntryExComparer : IComparer
	{
	#region IComparer Members

		public int Compare(object x, object y)
		{
			// Both arguments must be DictionaryEntryEx with string keys, or the casts throw
			// InvalidCastException; a null key on x throws NullReferenceException, while a null
			// key on y sorts before any x key.
			return ((string)((DictionaryEntryEx)x).Key).CompareTo((string)((DictionaryEntryEx)y).Key);
		}
		#endregion
	}



	/// <summary>
	/// Abstract base that adds library synchronization and list view row behaviour to the table
	/// editor model; derived models can override InitializeColumnDefinitions,
	/// InitializeFieldDefinitions and the virtual report and list members.
	/// </summary>
	public abstract class GraphicalSupportElementEditorModelBase : 
		                                 SelectableDomainElementTableEditorModelBase,
																		 ISynchronizableElementEditorModel,
																		 // The list members below (check boxes, row labels, images) serve the support element list views, which take these models as list view editor models.
																		 IListViewEditorModel
	{
		#region Fields

		/// <summary>
		/// Cache for LabelField, filled on the first read; ResetLabelField clears it so the next
		/// read fetches it from Manager again.
		/// </summary>
		private IEditField m_fieldLabel;

		/// <summary>
		/// Filled lazily by the map property from SupportedAttributeMap and then kept for the life
		/// of the model.
		/// </summary>
		private Hashtable attributemap = null;
    private bool displayattributelist = false;

		/// <summary>
		/// Gives the notes dialog, reports, the product lookup and message box captions access to
		/// the application description and owner window.
		/// </summary>
		private IApplicationModel m_applicationmodel = null;

		private bool m_boolSynchronizing = false;

		private bool m_IsCopying;

		/// <summary>
		/// Starts empty with capacity one; ColumnDefinitions hands out this same instance, so
		/// callers see any change made to it.
		/// </summary>
		private IList m_listColumnDefinitions = new ArrayList(1);
		#endregion

		#region Constructors

		/// <summary>
		/// The project comes from the application model's current project, so aapplicationmodel
		/// must implement IDomainApplicationModel or the cast throws before the body runs.
		/// </summary>
		public GraphicalSupportElementEditorModelBase(	string name,
													  								int elementTypeID,
													  								IModelingElementManager manager,
													  								NumericPresentationManager npm,
																						SupportElementEventChannel channel,
																						UndoManager undomanager,
																 						IApplicationModel aapplicationmodel)
															: base(name, elementTypeID, manager, npm, channel, undomanager, (IDomainProject)((IDomainApplicationModel)aapplicationmodel).ProjectManager.CurrentProject)
		{
			m_applicationmodel = aapplicationmodel;
			// Virtual call from the constructor: an override runs before the derived constructor's
			// body, so it cannot rely on fields that body sets.
			InitializeColumnDefinitions();
    }

    /// <summary>
    /// Same as the first constructor, but the project is passed in instead of being read from the
    /// application model.
    /// </summary>
    public GraphicalSupportElementEditorModelBase(string name,
                                                  int elementTypeID,
                                                  IModelingElementManager manager,
                                                  NumericPresentationManager npm,
                                                  SupportElementEventChannel channel,
                                                  UndoManager undomanager,
                                                  IApplicationModel aapplicationmodel,
                                                  IDomainProject project)
      : base(name, elementTypeID, manager, npm, channel, undomanager, project)
    {
      m_applicationmodel = aapplicationmodel;
      InitializeColumnDefinitions();
    }

		#endregion

    #region Copy
    /// <summary>
    /// Delegates unchanged to the base copy and returns whatever it returns.
    /// </summary>
    public override int Copy(int aintOriginalId)
    {
      return base.Copy(aintOriginalId);
    }
    #endregion

    #region Dispose

    public override void Dispose()
    {
      //
      // necessary to break the indirect circular reference from a 
      // choices delegate having a reference to the editormodel
      // and the editormodel having indirect references to the
      // choices delegate through the fieldefinitions.
      //

      foreach (IFieldDefinition fielddefinition in this.FieldDefinitions)
      {
        // Only choice field definitions hold a choices delegate; all other definitions are left
        // untouched.
        if (fielddefinition is ChoiceDomainFieldDefinition)
                ((ChoiceDomainFieldDefinition)fielddefinition).ChoicesDelegate = null;
      }


      // Base disposal runs last, so FieldDefinitions is still intact for the loop above.
      base.Dispose();
    }
    #endregion

		/// <summary>
		/// Zero-based row of the element, or -1 when the id is not among ElementIds.
		/// </summary>
		public int GetPositionFromId(int id)
		{
			return(base.ElementIds.IndexOf(id));
		}

		/// <summary>
		/// Clears Position and picks a start row without setting it. For ids [7, 9], id 9 gives 1
		/// and an unknown id gives 0. An empty list gives -1 whatever the id.
		/// </summary>
		public int InitializePositionFromID(int id)
		{
			Position = -1;

			int position = base.ElementIds.IndexOf(id);

			if (position == -1 && Count > 0)
				return 0;
			else if (Count == 0)
				return -1;
			else
				return position;
		}


		public void Refresh()		
		{
			// Raises a Sort change whose item list is empty, so it names no particular rows.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Sort, new ArrayList()));
		}

		#region GetIndexOfImageAt
		public virtual int GetIndexOfImageAt(int aposition)
		{
			// Negative positions map to the unused-element image; any other position is resolved
			// to an element and its status image is computed for the application's product.
			if(aposition<0) 
				return((int)EngineeringLibraryLibrary.ImageIndex.UnusedElement);
			else
			{
				ISupportElement asupportelement = (ISupportElement)Manager.Element(ElementIdAt(aposition));
				// ApplicationModel.Description must be an ApplicationDescriptionBase, or the cast
				// throws.
				return Syrofen.Framework.Support.EngineeringLibraryLibrary.GetStatusImageIndex(asupportelement, (HmiProductBeta)((ApplicationDescriptionBase)ApplicationModel.Description).HmiProduct);
			}
		}

		#endregion

		#region NewReportGenerator
		public virtual IReportGenerator NewReportGenerator(int elementId)
		{   

			// The title combines the localized type name for ElementTypeID with ElementLabel, the
			// active scenario is passed through, and ReportFieldDefinitions decides which fields
			// appear.
			return XtraReportGenerator.NewReportGenerator(
				Name,
				TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel],
				this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID,
				elementId, 
				this.ReportFieldDefinitions(),
				true);
		}
		#endregion

		public void SetElementPosition(int id)
		{
			// Gives Position -1 both when there are no element ids and when id is absent.
			if(ElementIds == null)
				Position = -1;
			else
				Position = ElementIds.IndexOf(id);
		}

		#region NewResultsReport
		public virtual ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			// Default has no sections; derived models override this to add element results.
			return new ReportSectionCollection();
		}
		#endregion

		/// <summary>
		/// Set by the synchronize, import and export methods for the duration of their copying; the
		/// setter only stores the value.
		/// </summary>
		public bool IsSynchronizing
		{
			get
			{
				return m_boolSynchronizing;
			}
			set
			{
				m_boolSynchronizing = value;
			}
		}

		#region Implementation of IEditorModel

		/// <summary>
		/// Adding, editing and removing rows are always allowed for these models.
		/// </summary>
		public override bool AllowNew 
		{
			get
			{
				return true;
			}
		}

		public override bool AllowEdit 
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove 
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Label
		public override string Label 
		{
			get
			{
				// Uses the lowercase form of Name as the text key, e.g. a Name of "Pumps" looks up
				// "pumps".
				return TextManager.Current[Name.ToLowerInvariant()];
			}
		}
		#endregion

		#region NewLabelFieldDefinition
		protected IFieldDefinition NewLabelFieldDefinition(DomainElementEditorModelBase editormodel)
		{
			// Builds the label definition for another editor model, with the label field's default
			// value as the initial value.
			return NewFieldDefinitionFor("Label", editormodel);
		}
		#endregion

		#region NewNotesFieldDefinition
		protected virtual IFieldDefinition NewNotesFieldDefinition(DomainElementEditorModelBase editormodel)
		{
      // An editable notes field gets an extra EditNotes command that opens the notes dialog; a
      // non-editable one gets a plain definition with an empty-string default.
      IField field = Manager.ModelingElementField("Notes");
      
      if (field is IEditField)
			{
        IEditField editfield = (IEditField)Manager.ModelingElementField("Notes");
				IDomainFieldDefinition fielddefinition = new DomainFieldDefinition(editormodel, editfield, editfield.Name, editfield.DefaultValue);
				
        fielddefinition.ExtraEditCommands.Add(new CommandItem("EditNotes", new SimpleCommand(new CommandDelegate(EditNotes))));

        return fielddefinition;
			}
      else
        return new DomainFieldDefinition(editormodel, field, field.Name, string.Empty);
		}
		#endregion

		protected override void InitializeFieldDefinitions()
		{
			// Adds ID, Label and Notes in that order; Label and Notes must be edit fields or the
			// casts throw.
			IEditField efield = null;

			// Id
			IField field = Manager.ModelingElementField("ElementID");
			// The ID entry is made read-only right after it is added, by indexing the last entry
			// in the list.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			efield = (IEditField)Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue));

			efield = (IEditField)Manager.ModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue));
		}

		protected IFieldDefinition NewIDFieldDefinition(DomainElementEditorModelBase editormodel)
		{
			// Same construction as the label helper, for the element ID field.
			return NewFieldDefinitionFor("ElementID", editormodel);
		}

		protected IField IdAttribute()
		{
			return Manager.ModelingElementField("ElementID");
		}

		protected IEditField AttributeNamed(string name)
		{
			// Manager must be an ISupportElementManager and the field an edit field, or one of the
			// casts throws; SupportElementField and EditableSupportElementField follow the same
			// rule.
			IEditField field = (IEditField) ((ISupportElementManager)Manager).SupportElementField(name);
			return field;
		}

		protected IField SupportElementField(string fieldName)
		{
			return((ISupportElementManager)Manager).SupportElementField(fieldName);
		}

		protected IEditField EditableSupportElementField(string name)
		{
			return (IEditField)SupportElementField(name);
		}

		protected IField ModelingElementField(string fieldName)
		{
			// Modeling element fields come straight from the base manager, with no support-element
			// cast needed.
			return Manager.ModelingElementField(fieldName);
		}

		protected IEditField EditableModelingElementField(string fieldName)
		{
			return (IEditField)ModelingElementField(fieldName);


		}

		#region PRotected properties
		protected virtual IEditField LabelField
		{
			get
			{
				// Fetched only once; a derived override may return a different field.
				if(m_fieldLabel==null)
					m_fieldLabel = (IEditField)Manager.ModelingElementField("Label");
				return m_fieldLabel;
			}
		}

		protected Hashtable map
		{
			get
			{
				// A null result is not cached, so SupportedAttributeMap would be called again on
				// the next access.
				if (attributemap == null)
					attributemap = SupportedAttributeMap();

				return attributemap;
			}
		}


		/// <summary>
		/// Flag for derived classes, stored without checks.
		/// </summary>
		protected bool DisplayAttributeList
		{
			get 
			{ return displayattributelist; }
			set 
			{ displayattributelist = value; }
		}

		protected IApplicationModel ApplicationModel
		{
			get
			{
				return m_applicationmodel;
			}
		}

		#endregion

		#region Private Methods


		#region EditNotes
		private void EditNotes()
		{
			// Opens the notes dialog modally, centred on the application's owner window, and
			// disposes it afterwards whatever the result.
			NotesFieldEditorFormModel formmodel = new NotesFieldEditorFormModel(ApplicationModel, this);
			NotesFieldEditorForm form = new NotesFieldEditorForm(formmodel);
			form.StartPosition = WinForm.FormStartPosition.CenterParent;
			// The Disposed handler only writes a debug trace.
			form.Disposed += new EventHandler(notesEditorForm_Disposed);

			if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow) == WinForm.DialogResult.OK)
			{
				// need to insure that the notes are sync'ed to the notes field, but I'm not sure why this doesn't happen when OK is clicked or the notes editor is 
				// closed.  So I'll force a full commit which results in the proper events happening.

				EndEdit();
				// Reopens an edit straight after the commit, so the model is left in editing
				// state.
				BeginEdit();
			}

			// Disposing here also fires the Disposed handler attached above.
			form.Dispose();
		}
		#endregion

		#region NewFieldDefinitionFor
		private IFieldDefinition NewFieldDefinitionFor(string afieldName, DomainElementEditorModelBase editormodel)
		{
			IField field = Manager.ModelingElementField(afieldName);
			// Takes the default value from the edit field when there is one, and uses null for a
			// field that is not editable.
			IEditField editfield = field as IEditField;

			if (editfield != null)
				return new DomainFieldDefinition(editormodel, field, field.Name, editfield.DefaultValue);
			else
				return new DomainFieldDefinition(editormodel, field, field.Name, null);
		}
		#endregion

    public virtual HmiProductBeta Product
    {
      get
      {
        // Selects which product's libraries EngineeringLibraryService resolves; ApplicationModel
        // must implement IDomainApplicationModel.
        return (HmiProductBeta)((IDomainApplicationModel)ApplicationModel).Description.HmiProduct;
      }
    }

    /// <summary>
    /// True only when the element exists, both its library and reference GUIDs are set, the library
    /// is cached in the service, its source is reachable, and the reference is present in it.
    /// </summary>
    public bool IsSupportElementConnected(int aintElementId)
    {
      // Ids below 1 return false without asking the manager.
      if (aintElementId < 1)
        return false;

      if (Manager.Exists(aintElementId))
      {
        ISupportElement supportelement = (ISupportElement)Manager.Element(aintElementId);

        bool boolAvail = false;
        bool boolExists = false;

        if (supportelement.EngineeringLibraryGuid != Guid.Empty
            && supportelement.EngineeringReferenceGuid != Guid.Empty)
        { //In some ProjectWise setups, when referring to a library in a Network folder, the retrieval or saving process seems to take a long time. As a result, users are confused 
          //by software unresponsiveness for a prolonged time even though the code sometimes carries out right. As a fix, we are moving code operating the Library File outside this class. 
          if (EngineeringLibraryService.Exists(supportelement.EngineeringLibraryGuid, Product))
          {//The library exists in the  LibraryManager's cache.
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(supportelement.EngineeringLibraryGuid, Product);

            // Availability is checked first, so Exists is never called on an unreachable library.
            boolAvail = library.IsSourceAvailable();

            if (boolAvail)
            {
              boolExists = library.Exists(supportelement.EngineeringReferenceGuid);
            }
          }
        }

        // If either GUID is empty the flags are still false, so this test fails either way.
        return (supportelement.EngineeringLibraryGuid != Guid.Empty
                && supportelement.EngineeringReferenceGuid != Guid.Empty
                && boolAvail
                && boolExists);
      }
      else
        return false;
    }

		public virtual IListViewEditorModel SynchronizationDetails
		{
			get
			{
				return GetSynchronizationDetails();
			}
		}

		/// <summary>
		/// Copies the library entry onto the element. Position is saved, held at -1 during the copy
		/// and restored afterwards. With the fifth row current, index is 4 and both change events
		/// carry [4].
		/// </summary>
		public virtual void SynchronizeFromLibrary(int aintElementId)
		{
			int index = Position;
			Position = -1;
			IsSynchronizing = true;

			ISupportElement supportelement = (ISupportElement)Manager.Element(aintElementId);
		
		
		
			// When the library is not cached, nothing is copied and only a release trace is
			// written, with no message to the user.
			if (EngineeringLibraryService.Exists(supportelement.EngineeringLibraryGuid, Product))
			{
                IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(supportelement.EngineeringLibraryGuid, Product);
				
				if (library != null && library.IsSourceAvailable())
				{
					try
					{


            bool boolObjFound;
            if (library.IsInProjectWise)
            { //Safety check for config file mismatch, or Engineering Library being used in multiple projects.                   
              //Previously, various build configurations set up settings for PW not using PW profile.
              IProjectWiseEngineeringLibrary pwLibrary = (IProjectWiseEngineeringLibrary)library;
              // Whenever IsInProjectWise is true the library must be an
              // IProjectWiseEngineeringLibrary, or this cast throws.
              pwLibrary.Refresh();
            }

            boolObjFound = false;
            // When the reference is missing the element is left unchanged and the user is told the
            // source element is unavailable.
            if (library.Exists(supportelement.EngineeringReferenceGuid))
            {
              IEngineeringReference engRef = library.GetEngineeringObject(supportelement.EngineeringReferenceGuid);
              supportelement.SynchronizeFrom(engRef);
              boolObjFound = true;
            }
            else 
            {
              if (boolObjFound == false)
               MessageBox.Show(TextManager.Current["sourceElementNotAvailable"], ApplicationModel.Description.Label);
            }
					}
					catch (ProjectWiseException ex)
					{
						// Only ProjectWiseException is caught; any other exception leaves the
						// method before the flag and Position below are restored.
						MessageBox.Show(ex.FriendlyMessage, ApplicationModel.Description.Label);
					}
				}
				else
					MessageBox.Show(TextManager.Current["sourceNotAvailable", library.Source], ApplicationModel.Description.Label);
		
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SynchronizeFromLibrary", "Synchronization failed: " + supportelement.Label);
			}
            
			// The flag is cleared before Position is restored, so the events below are raised with
			// IsSynchronizing false.
			IsSynchronizing = false;
			Position = index;
			ArrayList items = new ArrayList(1);
			items.Add(Position);

			// A plain items-modified event and a list-view variant with change type Add are both
			// raised for the same row list.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, items));
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.Add));
		}

		/// <summary>
		/// Mirror of SynchronizeFromLibrary that writes the element into the library. Writing needs
		/// either an IsInProjectWise library or a source file that FileLibrary reports as writable.
		/// </summary>
		public virtual void SynchronizeToLibrary(int aintElementId)
		{
			int index = Position;
			Position = -1;
			IsSynchronizing = true;
			ISupportElement supportelement = (ISupportElement)Manager.Element(aintElementId);
		
			if (EngineeringLibraryService.Exists(supportelement.EngineeringLibraryGuid, Product))
			{
				IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(supportelement.EngineeringLibraryGuid, Product);

				if (library != null && library.IsSourceAvailable() && (library.IsInProjectWise || FileLibrary.IsAuthorizedForWrite(library.Source)))
				{
					try
					{
						if (library.IsInProjectWise)
						{
							IProjectWiseEngineeringLibrary pwlibrary = (IProjectWiseEngineeringLibrary)library;

							// Checks the library out only when it is not already checked out, and
							// does so before anything is written.
							if (!pwlibrary.IsCheckedOut())
								pwlibrary.CheckOut();
						}

						if (library.Exists(supportelement.EngineeringReferenceGuid))
						{
							IEngineeringReference engineeringReference = library.GetEngineeringObject(supportelement.EngineeringReferenceGuid);
							engineeringReference.SynchronizeFrom(supportelement);
							// Commits only when the reference was found; a missing reference shows
							// a failure message and commits nothing.
							library.Commit();
						}
						else
						{
							MessageBox.Show(TextManager.Current["synchronizeToLibraryFailed"], ApplicationModel.Description.Label);
						}

						// Disposes the library after the write or the failure message; a
						// ProjectWiseException thrown earlier skips this.
						library.Dispose();
					}
					catch (ProjectWiseException ex)
					{
						MessageBox.Show(ex.FriendlyMessage, ApplicationModel.Description.Label);
					}
				}
				else
					
					MessageBox.Show(TextManager.Current["sourceNotAvailable", library.Source], ApplicationModel.Description.Label);
		
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SynchronizeFromLibrary", "Synchronization failed: " + supportelement.Label);
			}
            
			IsSynchronizing = false;
			Position = index;
			ArrayList items = new ArrayList(1);
			items.Add(Position);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, items));
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.Add));
		}

		/// <summary>
		/// Adds a new row, fills its element from the reference and commits it through EndEdit
		/// followed by BeginEdit. The Sort event is raised while IsSynchronizing is still true and
		/// the Add event after it is cleared. Both carry the row index returned by AddNew.
		/// </summary>
		public virtual void ImportFromLibrary(IEngineeringReference aengineeringreference)
		{
			Position = -1;
			IsSynchronizing = true;
			int itemindex = AddNew();
			// AddNew returns a row index, which is turned into an element id before the element is
			// fetched.
			int id = ElementIdAt(itemindex);
			ISupportElement supportelement = (ISupportElement) Manager.Element(id);
			supportelement.SynchronizeFrom(aengineeringreference);
			EndEdit();
			BeginEdit();

			ArrayList items = new ArrayList(1);
			items.Add(itemindex);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Sort, items));

			IsSynchronizing = false;
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.Add));
		}

		/// <summary>
		/// Adds a new entry to the given library and fills it from the element, then copies the
		/// entry back onto the element. The library is committed after IsSynchronizing is cleared
		/// and before the change event.
		/// </summary>
		public virtual void ExportToLibrary(int aintElementId, IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringLibraryReferenceName)
		{
			IsSynchronizing = true;
			ISupportElement supportelement = (ISupportElement)Manager.Element(aintElementId);
			int itemID = aengineeringlibrary.Add();
			
			// A null folder leaves the new entry wherever Add placed it.
			if (folder != null)
				((ITreeElement)aengineeringlibrary.Element(itemID)).ParentID = folder.Id;
				
			IEngineeringReference engineeringReference = (IEngineeringReference)aengineeringlibrary.Element(itemID);
			engineeringReference.SynchronizeFrom(supportelement);

			supportelement.SynchronizeFrom(engineeringReference);

			IsSynchronizing = false;
 		
			ArrayList items = new ArrayList(1);
			items.Add(Position);
			aengineeringlibrary.Commit();

			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.Add));
		}

		/// <summary>
		/// Links the element through ConnectTo and reports the current Position row as modified;
		/// IsSynchronizing is not set here.
		/// </summary>
		public virtual void ConnectToLibrary(int aintElementId, IEngineeringReference aengineeringreference)
		{
			ISupportElement supportelement = (ISupportElement)Manager.Element(aintElementId);
			supportelement.ConnectTo(aengineeringreference);

			ArrayList items = new ArrayList(1);
			items.Add(Position);

			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.Add));
		}


		#region GetSynchronizationDetails
		private IListViewEditorModel GetSynchronizationDetails()
		{
			// Each read of SynchronizationDetails builds a fresh details model; Manager must be an
			// ISupportElementManager.
			return new SynchronizationDetailListViewEditorModel((ISupportElementManager)Manager, this, ApplicationModel);

		}
		#endregion

		#endregion

        #region IGridEditorModel and ISortingEditorModel properties

        /// <summary>
        /// Row labels can be edited through SetRowLabelAt and rows can be sorted, but check boxes
        /// are not offered.
        /// </summary>
        public virtual bool SupportsRowLabelEditing
        {
            get
            {
                return true;
            }
        }

        public virtual bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IGridEditorModel Properties
        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// Columns can be resized, while row heights, row order and column order are fixed.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public virtual bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }
        #endregion

		#region IGridEditorModel interface implementation

        /// <summary>
        /// Plain flag with no logic attached in this class.
        /// </summary>
        public bool IsCopying
        {
            get
            {
                return m_IsCopying;
            }
            set
            {
                m_IsCopying = value;
            }
        }

		/// <summary>
		/// With check boxes off, every row reads as unchecked and setting a check is refused by
		/// returning false.
		/// </summary>
		public virtual bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public virtual bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		/// <summary>
		/// Writes the label through the Label definition at that row, raises a LabelChanged event
		/// for it and always returns true. The Label definition must implement
		/// IPositioningFieldDefinition or the cast throws.
		/// </summary>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			((IPositioningFieldDefinition)FieldDefinitionNamed("Label")).SetValueAt(aposition, alabel);
			
			ArrayList items = new ArrayList(1);
			items.Add(aposition);
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, items, ListViewItemAttributeChangeType.LabelChanged));
			return true;
		}

		public virtual string GetRowLabelAt(int aindex)
		{
			// Reads the label from the element at the row, using the cached LabelField rather than
			// the field definitions.
			return (string)LabelField.GetValue(ElementIdAt(aindex));
		}
		#endregion

		#region ExportColumns Lists

		/// <summary>
		/// Empty hook that both constructors call.
		/// </summary>
		protected virtual void InitializeColumnDefinitions()
		{

		
		}

		#endregion
    #region ResetLabelField

    protected void ResetLabelField()
    {
      // Makes LabelField fetch the field from Manager again on its next read.
      m_fieldLabel = null;
    }
    #endregion

        #region ElementLabel
        public virtual string ElementLabel
        {
            get
            {
                // Label of the current ElementId, read from the manager on every access instead of
                // through the cached LabelField.
                IField labelField = Manager.ModelingElementField("Label");
                return (string)labelField.GetValue(ElementId);
            }
        }
        #endregion
        #region ReportTypeKey
        public virtual string ReportTypeKey
        {
            get
            {
                // The report key defaults to the model Name.
                return Name;
            }
        }
        #endregion

		#region ReportFieldDefinitions
		public virtual IList ReportFieldDefinitions()
		{
			// Returns every field definition by default; an override can narrow what
			// NewReportGenerator prints.
			return FieldDefinitions;
		}
		#endregion

		private void notesEditorForm_Disposed(object sender, EventArgs e)
		{
			// Only writes a debug trace tagged with the Form type.
			TraceLibrary.WriteLine(HmTraceLevel.Debug, typeof(WinForm.Form), "Dispose");
		}
	}
}
