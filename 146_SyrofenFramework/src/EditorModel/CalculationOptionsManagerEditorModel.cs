/*
 * Provides list-style editing of the calculation options that belong to one numerical engine type,
 * which is identified by the name passed to the constructor. The base model exposes two fields,
 * ElementID and Label. Both are resolved at read time through the current Manager, or through a
 * NullField when there is none. The list view subclass listens to project and scenario event
 * channels. It swaps the manager and undo manager as projects open, change and close, and raises
 * item change notifications so the list reloads. Its row images mark which options the active
 * scenario uses, and it blocks removal of options that any scenario references.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	#region CalculationOptionsManagerEditorModel

	public class CalculationOptionsManagerEditorModel : DomainElementEditorModelBase
	{

		#region Construction
		
		/// <summary>
		/// Constructs an instance of CalculationOptionsManagerEditorModel class
		/// </summary>
		/// <param name="engineTypeID">The engine type id</param>
		/// <param name="anpm">The number manager</param>
        /// <param name="achannel">The event channel</param>
        /// <param name="aundomanager">The undo manager</param>
        /// <param name="project">The current domain project</param>
        public CalculationOptionsManagerEditorModel(string numericalEngineTypeName, int engineTypeID, NumericPresentationManager anpm, 
			DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project)
			: base(numericalEngineTypeName, engineTypeID, null, anpm, achannel, aundomanager, project)
		{
            // Kept so that EngineTypeName can later pick this engine type's options manager and
            // each scenario's options id for it.
            this.numericalEngineTypeName = numericalEngineTypeName;
        }
	
		#endregion

		#region Public Properties

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowNew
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

        /// <summary>
        /// Name to label roll up tree
        /// </summary>
        public override string Label
        {
            get
            {
                // The localized text is looked up with the constant Name as its key, so every
                // instance shows the same label.
                return TextManager.Current[Name];
            }
        }

        public override string Name
        {
            get
            {
                return "CalculationOptionsManagerEditorModel";
            }
        }

        public string EngineTypeName
        {
            get
            {
                return numericalEngineTypeName;
            }
        }
		#endregion

		#region EditorModelBase Members

        /// <summary>
        /// The base initialization is used only when a manager exists; without one the id
        /// collection is emptied instead, which leaves the list with zero rows after a project is
        /// unloaded.
        /// </summary>
        protected override void InitializeElementIds()
		{
            if (base.Manager != null)
            {
                base.InitializeElementIds();
            }

            else
            {
                ResetElementIds();
            }
		}

        /// <summary>
        /// Both definitions share GetField, so the field behind them is looked up again on each
        /// access and follows whichever manager is current at that moment.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
            base.FieldDefinitions.Add(new DomainFieldDefinition(this, 
				new FieldDelegate(GetField), "ElementID"));

            base.FieldDefinitions.Add(new DomainFieldDefinition( this, 
				new FieldDelegate(GetField), "Label" ));
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// A new empty id collection replaces the old one, and the position is reinitialized so it
        /// cannot point past the now empty list.
        /// </summary>
        private void ResetElementIds()
		{
			ElementIds = new HmIDCollection();
			InitializePosition();
		}

        /// <summary>
        /// With no manager, a NullField built from the requested name stands in for both of its
        /// arguments, so callers always get a non-null field.
        /// </summary>
        private IField GetField(string name)
        {
            if (Manager != null)
            {
                return Manager.ModelingElementField(name);
            }

            return new NullField(name, name);
        }

        #endregion
        #region member variables
        private string numericalEngineTypeName = string.Empty;
        #endregion
    }

    #endregion

	#region CalculationOptionsManagerListViewModel

	public class CalculationOptionsManagerListViewModel : CalculationOptionsManagerEditorModel, IListViewEditorModel
	{
        #region member variables
        /// <summary>
        /// Cached Label field of the current manager; it is fetched lazily in GetRowLabelAt and
        /// cleared on every project event so a field from an earlier manager is not reused.
        /// </summary>
        private IField m_fieldLabel;
        private IProjectEventChannel projecteventchannel;
        private IScenarioEventChannel scenarioeventchannel;
        /// <summary>
        /// Image indices returned by GetIndexOfImageAt: 0 for ordinary rows, 1 for the options the
        /// active scenario uses.
        /// </summary>
        private const int LocalCalculationOptions = 0;
        private const int CurrentCalculationOptions = 1;
        /// <summary>
        /// Guard that makes the scenario handler skip one nested ScenarioChanged event raised by
        /// its own re-broadcast.
        /// </summary>
        private bool m_boolHandled = false;
        /// <summary>
        /// Filled with a single Label column during construction.
        /// </summary>
        IList columndefinitions = new ArrayList();
        #endregion

		#region Construction
		
		/// <summary>
		/// Constructs an instance of CalculationOptionsManagerListViewModel class.
		/// </summary>
		/// <param name="engineTypeID">The engine type id</param>
		/// <param name="eventchannels">The event channels</param>
        /// <param name="achannel">The event channel</param>
        /// <param name="aundomanager">The undo manager</param>
        /// <param name="project">The current domain project</param>
        public CalculationOptionsManagerListViewModel(string numericalEngineTypeName, int engineTypeID, IEventChannel[] eventchannels, 
			SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject project)
			: base(numericalEngineTypeName ,engineTypeID, null, achannel, aundomanager, project)
		{
			// The channels are cast and subscribed first, then the one Label column is added.
			InitializeEventChannels( eventchannels );
			InitializeColumnDefinitions();
		}
	
		#endregion

		#region Implementation of ICheckListViewModel

		public bool GetCheckedAt( int aposition )
		{
			return false;
		}

		#endregion

		#region Public Properties

		public override bool AllowRemove
		{
			get
			{
                // Removal is judged for the currently selected ElementId, not for a row position.
                return CanDelete();
			}
		}

		public override bool AllowEdit
		{
			get
			{
                return true;
			}
		}

        /// <summary>
        /// Row and active scenario are compared by options id. For example, if the active scenario
        /// uses id 7 for this engine type, the row whose element id is 7 gets image 1 and every
        /// other row gets 0. A manager and an active scenario must be present.
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            int calcOptionsId = ElementIdAt(aposition);
            IScenario scenario = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (scenario.CalculationOptionsID(EngineTypeName) == calcOptionsId)
                return CurrentCalculationOptions;
            else
                return LocalCalculationOptions;
        }

		/// <summary>
		/// The new label is written through the Label field definition at that position and
		/// committed before the notification. Only that one row is reported, as a label change, and
		/// the position change follows.
		/// </summary>
		public bool SetRowLabelAt( int aposition, string alabel )
		{
			// A null or empty label is rejected without changing anything.
			if (alabel == null || alabel.Length < 1)
				return false;

			((IPositioningFieldDefinition)FieldDefinitionNamed("Label")).SetValueAt(aposition, alabel);
			Commit();
			IList rowstochange = new ArrayList(1);
			rowstochange.Add(aposition);
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, 
				rowstochange, ListViewItemAttributeChangeType.LabelChanged));
			OnPositionChanged(aposition);
			return true;
		}

        public bool SupportsRowLabelEditing
        {
            get
            {
                return true;
            }
        }

		public bool SetCheckedAt( int aposition, bool aboolchecked )
		{
			return false;
		}

		public bool SupportsCheckBoxes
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

		/// <summary>
		/// The manager's Label field is fetched once and cached, then read by the element id at the
		/// given index. This needs a non-null Manager.
		/// </summary>
		public string GetRowLabelAt( int aindex )
		{
			if (m_fieldLabel == null) 
				m_fieldLabel = Manager.ModelingElementField("Label");
			return (string)LabelField.GetValue(ElementIdAt(aindex));
		}

        public bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        public IList ColumnDefinitions
        {
            get
            {
                return columndefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsColumnLabelEditing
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

		#endregion

		#region Dispose

        /// <summary>
        /// The same four handlers that RegisterEventChannels added are removed here. Nulling the
        /// channels afterwards makes a second call skip the unsubscribe blocks.
        /// </summary>
        public override void Dispose()
		{
			if ( ProjectEventChannel != null ) 
			{
				ProjectEventChannel.ProjectOpened -= new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
				ProjectEventChannel.ProjectChanged -= new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
				ProjectEventChannel.ProjectClosed -= new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
			}

			if ( ScenarioEventChannel != null ) 
			{
				ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler( ScenarioEventChannel_ScenarioChanged );
			}

			scenarioeventchannel = null;
			projecteventchannel = null;
		}

		#endregion

		#region Public Methods

		public ICalculationOptionsManager CalculationOptionsManager()
		{
            return (ICalculationOptionsManager)Manager;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// With no manager an empty collection is returned instead of null.
		/// </summary>
		public IList Elements
		{
			get
			{
				if (Manager != null)
					return Manager.Elements();
				else
					return new ModelingElementCollection();
			}
		}

		#endregion

		#region EditorModelBase Members

        /// <summary>
        /// The new label is built from the localized text for the key "floodwavecalculationoptions"
        /// together with the current manager.
        /// </summary>
        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["floodwavecalculationoptions"], Manager);
        }

        /// <summary>
        /// Every scenario is checked, and a single reference blocks deletion. For example, if
        /// scenarios use ids 3 and 5, deleting 5 gives false and deleting 4 gives true. With no
        /// manager the result is false.
        /// </summary>
        protected virtual bool CanDelete()
        {
            if (Manager == null) return false;

            // if the calc options are used by a scenario, don't allow delete
            int id = ElementId;

            ModelingElementCollection elements = Manager.DomainDataSet.ScenarioManager.Elements();
            for (int i = 0; i < elements.Count; i++)
            {
                IScenario scenario = (IScenario)elements[i];
                if (scenario.CalculationOptionsID(EngineTypeName) == id)
                    return false;
            }

            return true;
        }

		#endregion

		#region Private Methods

		private void InitializeColumnDefinitions()
		{			
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25, ColumnDefinitionHorizontalAlignment.Left));
		}

		/// <summary>
		/// The array order is fixed: index 0 must be the scenario channel and index 1 the project
		/// channel. Any other order makes a cast throw, and fewer than two entries throws as well.
		/// </summary>
		private void InitializeEventChannels(IEventChannel[] eventchannels)
		{
			scenarioeventchannel = (IScenarioEventChannel)eventchannels[0];
			projecteventchannel = (IProjectEventChannel)eventchannels[1];
			RegisterEventChannels();
		}

		private void RegisterEventChannels()
		{
    		ProjectEventChannel.ProjectOpened += new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
			ProjectEventChannel.ProjectChanged += new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
			ProjectEventChannel.ProjectClosed += new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
			ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler( ScenarioEventChannel_ScenarioChanged );
		}

		/// <summary>
		/// The manager is replaced only when the project's data set type knows this engine type;
		/// otherwise the previous m_manager stays. Field definitions are rebuilt only after
		/// UnloadManager has cleared them, which avoids duplicate Label and ElementID entries.
		/// Element ids are reloaded last, so they come from the new manager.
		/// </summary>
		private void UpdateManager(IDomainProject project)
		{
			Project = project;
            if (project.DomainDataSet.DomainDataSetType().NumericalEngineTypeExists(EngineTypeName))
            {
                m_manager = project.ScenarioManager.CalculationOptionsManager(EngineTypeName);
            }
            m_undomanager = project.UndoManager;
            if (FieldDefinitions.Count == 0)
                InitializeFieldDefinitions();
            InitializeElementIds();
		}

		/// <summary>
		/// After the manager is cleared, InitializeElementIds takes its no-manager branch and
		/// empties the id list.
		/// </summary>
		private void UnloadManager()
		{
			Project = null;
			m_manager = null;
			m_undomanager = null;
			FieldDefinitions.Clear();
			InitializeElementIds();
		}

		private IField LabelField
		{
			get
			{
				return m_fieldLabel;
			}
		}

		private IProjectEventChannel ProjectEventChannel
		{
			get
			{
				return projecteventchannel;
			}
		}

		private IScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return scenarioeventchannel;
			}
		}
		
		/// <summary>
		/// An opened project that is not the project manager's current one is ignored, although the
		/// cached label field is dropped in either case.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			m_fieldLabel = null;
			if (apea.Project != apea.Project.ProjectManager.CurrentProject)
				return;
            UpdateManager((IDomainProject)apea.Project);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}

		/// <summary>
		/// The arguments are cast to ChangedProjectEventArgs. An event without an old project
		/// returns early without reloading. Otherwise an open project is loaded, and a reset is
		/// raised when the held project has the same full path.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			m_fieldLabel = null;
			if (((ChangedProjectEventArgs)apea).OldProject == null)
				return; // sync update
			if (apea != null && apea.Project != null && apea.Project.IsOpen)
			{
                UpdateManager((IDomainProject)apea.Project);
                if (Project != null && Project.IsOpen && Project.FullPath == apea.Project.FullPath)
                {
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
                }
			}
		}

		/// <summary>
		/// A null project still unloads; only a non-null project that is not the current one is
		/// ignored.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			m_fieldLabel = null;
			if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
				return;
			UnloadManager();
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}

        /// <summary>
        /// Row images depend on which scenario is active, so SetCurrent and CurrentReset mark every
        /// row with an image change; with a Count of 3, rows 0, 1 and 2 are listed. When options
        /// are added or changed, the ids are reloaded from the manager and the change is
        /// re-broadcast on the scenario channel, with m_boolHandled set so that the resulting
        /// nested event is skipped. A full reset follows. Any other change type is ignored.
        /// </summary>
        private void ScenarioEventChannel_ScenarioChanged( object sender, ScenarioChangedEventArgs e )
        {
			if (m_boolHandled) 
			{
				m_boolHandled = false;
				return;
			}

			ScenarioChangeType change = e.ScenarioChangeType; // get the event type


            if (change == ScenarioChangeType.SetCurrent || 
					change == ScenarioChangeType.CurrentReset)
			{
                // elements are the same, but active scenario calc options may have changed
                IList rowstochange = new ArrayList(this.Count);
                for (int i = 0; i < this.Count; i++)
                    rowstochange.Add(i);
                OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified,
                    rowstochange, ListViewItemAttributeChangeType.ImageChanged));
            }
            else if (change == ScenarioChangeType.CalculationOptionAdded ||
                     change == ScenarioChangeType.CalculationOptionsChanged)
            {
                ElementIds = base.Manager.ElementIDs();
                m_boolHandled = true;
                ((ScenarioEventChannel)ScenarioEventChannel).NotifyCalculationOptionsChanged(this, e.ScenarioId);
                m_boolHandled = false;
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
		}
        #endregion
    }

	#endregion
}
