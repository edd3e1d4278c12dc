/*
 * Provides three table editor models for totalizing flow meter results. The calculator table runs
 * each calculator's volume computation over a time-index range and adds the results into the
 * positive and negative totals on the TotalizingFlowMeterElement passed in. The details table is
 * handed a details manager to compute, then reloads its row ids from it. The abstract element
 * model follows project open, change and close events, swapping in the project's element manager
 * and numeric presentation manager, and offers time-step choices for two of its fields. In the
 * first two models, change notifications reach listeners only after Refresh has been set to true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	/// <summary>
	/// Table of calculators; each row is a TotalizingFlowMeterCalculator held by the element
	/// manager, and every column is read-only.
	/// </summary>
	public class TotalizingFlowMeterCalculatorTableEditorModel : 
	SelectableDisconnectedObjectEditorModelBase, 
	ITableEditorModel
	{
		#region fields & constructor

		/// <summary>
		/// Backs AllowNew; it starts false and changes only when the setter is called.
		/// </summary>
		bool m_boolAllowNew;
		/// <summary>
		/// Constructor arguments for the next calculator, filled by AddNewCalculator and returned
		/// by NewElementArguments.
		/// </summary>
		object[] m_objectInitialElementSettings;
		/// <summary>
		/// Gate for change notifications, read by the OnItemsChanged override and by Compute.
		/// </summary>
		bool m_boolRefresh;
		private TotalizingFlowMeterElement m_elementTFM;

		public TotalizingFlowMeterCalculatorTableEditorModel(	IObjectListManager manager ,	
															NumericPresentationManager npm,
															TotalizingFlowMeterElement tfmElement) :
															base("TotalizingFlowMeterCalculatorTableEditorModel", manager, npm)
		{
			m_elementTFM = tfmElement;

			InitializeColumnDefinitions();

		}

		#endregion

		#region IDomainElementEditorModel

		/// <summary>
		/// Returns the stored id when position falls inside ElementIds, otherwise returns position
		/// itself; with three ids, 1 gives ElementIds[1], while 5 or -1 come back as 5 or -1.
		/// </summary>
		public override int ElementIdAt(int position)
		{
			if ( position > -1 && ElementIds != null && ElementIds.Count > position)
			{
				return ElementIds[position];
			}
			else
			{
				return position;
			}
		}

		#endregion

		#region methods

		public override string GetRowLabelAt(int aindex)
		{
			return string.Empty;
		}

		/// <summary>
		/// Stores the element type, per-element flows and time steps as the argument array before
		/// AddNew runs, because NewElementArguments hands back whatever array is stored at that
		/// moment.
		/// </summary>
		public int AddNewCalculator(	int elementTypeId,
										IList flowInCfsPerElementId,
										double[] timeStepsInSeconds)
		{
			this.InitialElementSettings = new object[] { elementTypeId, 
														 flowInCfsPerElementId, 
														 timeStepsInSeconds};
			return AddNew();
		}

		/// <summary>
		/// Rebuilds the totals from scratch: zeroes them, computes each calculator over the index
		/// range, then adds its positive and negative volumes into the totals.
		/// </summary>
		public void Compute(int startTimeIndex, int stopTimeIndex, IProgressIndicator progressIndicator,bool closeProgress)
		{
			TotalizingFlowMeterElement.TotalPositiveVolume = 0;
			TotalizingFlowMeterElement.TotalNegativeVolume = 0;
			// Queues one progress task per row, labelled with that row's ElementTypeLabel value,
			// so three calculators queue three tasks and IncrementTask later advances through them
			// in row order.
			if ( progressIndicator != null )
			{
				IPositioningFieldDefinition fd = (IPositioningFieldDefinition) FieldDefinitionNamed("ElementTypeLabel"); 
				for ( int i =0 ; i < Count; i++ )
					{
						progressIndicator.AddTask(TextManager.Current["TFMComputing", (string)fd.GetValueAt(i)]);
					}
			}
			
			for ( int i =0 ; i < Count; i++ )
			{
				if ( progressIndicator != null )
				{
					progressIndicator.IncrementTask();
				}
				
				// Rows are read by position from the manager's element list, so Count and that
				// list must stay in step while this loop runs.
				TotalizingFlowMeterCalculator current = CurrentCalculator(i);
				current.ComputeTotalVolume(startTimeIndex, stopTimeIndex, progressIndicator);

				// Example: calculators reporting positive 10 and negative 2, and positive 5 and
				// negative 1, leave totals of 15 and 3.
				TotalizingFlowMeterElement.TotalPositiveVolume += current.TotalPositiveVolume;
				TotalizingFlowMeterElement.TotalNegativeVolume += current.TotalNegativeVolume;
			}
			if (Count == 0)
			{
				TotalizingFlowMeterElement.TotalPositiveVolume = 0;
				TotalizingFlowMeterElement.TotalNegativeVolume = 0;
			}
			if ( progressIndicator != null )
			{
				// With closeProgress false the indicator stays open, so a caller can queue more
				// work on the same indicator.
				if ( closeProgress == true ) 
					progressIndicator.Done();
			}
			// The reset is raised only when Refresh is true, and OnItemsChanged checks the same
			// flag again.
			if ( this.Refresh == true )
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList() ) );
		}

        /// <summary>
        /// Empties the manager's element list; the reset that follows reaches listeners only if
        /// Refresh is already true.
        /// </summary>
        public void Clear()
        {
            ((IObjectListManager)ElementManager).Elements().Clear();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }


		/// <summary>
		/// Turns Refresh on before raising the reset so the OnItemsChanged gate lets it through;
		/// nothing in this class turns it off again.
		/// </summary>
		public void RefreshTable()
		{
			Refresh = true;
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
		}
		
		#endregion

		#region properties

		/// <summary>
		/// Casts ElementManager, so it throws if the manager is not a
		/// TotalizingFlowMeterCalculatorManager.
		/// </summary>
		public TotalizingFlowMeterCalculatorManager TotalizingFlowMeterCalculatorManager
		{
			get{ return (TotalizingFlowMeterCalculatorManager)ElementManager;}
		}

		public override bool AllowNew
		{
			get{ return m_boolAllowNew;}
			set{ m_boolAllowNew = value;}
		}

		public bool Refresh
		{
			set{ m_boolRefresh = value;}
			get{ return m_boolRefresh;}
		}

		public int ElementTypeID
		{
			get{ return 0;}
		}

		public int ElementId
		{
			get{ return 0;}
		}

		/// <summary>
		/// Takes the first five fields the manager supports, in order, names each definition after
		/// its field and makes it read-only; the manager must expose at least five fields, and
		/// their names must match those that InitializeColumnDefinitions looks up.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			field = ElementManager.SupportedFields()[0];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[1];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[2];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[3];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[4];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

		}

		protected override object[] NewElementArguments() { return InitialElementSettings; }

		/// <summary>
		/// Drops every notification while Refresh is false, which covers any reset raised by the
		/// base class as well as the ones raised here.
		/// </summary>
		protected override void OnItemsChanged(ItemsChangedEventArgs e)
		{
			if ( Refresh == false )
				return;
			base.OnItemsChanged(e);
		}

		private TotalizingFlowMeterCalculator CurrentCalculator(int position)
		{
			return (TotalizingFlowMeterCalculator)((IObjectListManager)ElementManager).Elements()[position];
		}

		/// <summary>
		/// Clears the columns before adding them again, so repeated calls do not duplicate columns;
		/// each column is 15 wide and is found by field name.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementTypeLabel"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NetVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PositiveVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NegativeVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TotalVolume"), 15));
		}

		private object[] InitialElementSettings
		{
			get
			{
				return m_objectInitialElementSettings;
			}
			set
			{
				m_objectInitialElementSettings = value;
			}
		}

		private TotalizingFlowMeterElement TotalizingFlowMeterElement
		{
			get
			{
				return m_elementTFM ;
			}
		}
		#endregion
	}

	/// <summary>
	/// Table of per-element detail rows computed by a TotalizingFlowMeterElementDetailsManager;
	/// every column is read-only.
	/// </summary>
	public class TotalizingFlowMeterElementDetailTableEditorModel : 
	SelectableDisconnectedObjectEditorModelBase, 
	ITableEditorModel
	{
		#region fields & constructor

		bool m_boolAllowNew;
		object[] m_objectInitialElementSettings;
		bool m_boolRefresh;
		private TotalizingFlowMeterElement m_elementTFM;
		/// <summary>
		/// Kept through the private DomainDataSet property.
		/// </summary>
		private IDomainDataSet m_domainDataSet;


		public TotalizingFlowMeterElementDetailTableEditorModel(	IObjectListManager manager,
																	NumericPresentationManager npm,
																	TotalizingFlowMeterElement tfmElement,
																	IDomainDataSet domainDataSet) :
			base("TotalizingFlowMeterElementDetailTableEditorModel", manager, npm)
		{
			m_elementTFM = tfmElement;
			m_domainDataSet = domainDataSet;
		}

		#endregion

		#region methods
	
        /// <summary>
        /// The given manager must be stored before the Compute call, because the
        /// TotalizingFlowMeterElementDetailsManager property reads it back by casting
        /// ElementManager.
        /// </summary>
        public void Compute(TotalizingFlowMeterElementDetailsManager tfmDetailsManager, int startTimeIndex, int stopTimeIndex, IProgressIndicator progressIndicator, bool closeProgress)
		{
            m_ielementmanager = tfmDetailsManager;

            TotalizingFlowMeterElementDetailsManager.Compute(startTimeIndex, stopTimeIndex,
                                                             progressIndicator);
            // Reloads row ids after computing, so the table shows the rows the manager now holds.
            InitializeElementIds();

			// Reaches listeners only when Refresh is true, through the OnItemsChanged override.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList() ) );
		}

	
		/// <summary>
		/// Empties the manager's element list; as in the calculator table, the reset is gated by
		/// Refresh.
		/// </summary>
		public void Clear()
		{
			((IObjectListManager)ElementManager).Elements().Clear();
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
	
		/// <summary>
		/// Sets Refresh to true, which lets this reset and all later ones reach listeners.
		/// </summary>
		public void RefreshTable()
		{
			Refresh = true;
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
		}

		#endregion

		#region properties

		public TotalizingFlowMeterElementDetailsManager TotalizingFlowMeterElementDetailsManager
		{
			get{ return (TotalizingFlowMeterElementDetailsManager)ElementManager;}
		}
	
		public override bool AllowNew
		{
			get{ return m_boolAllowNew;}
			set{ m_boolAllowNew = value;}
		}
	
		public override string GetRowLabelAt(int aindex)
		{
			return string.Empty;
		}
	
		public bool Refresh
		{
			set{ m_boolRefresh = value;}
			get{ return m_boolRefresh;}
		}
	
		public int ElementTypeID
		{
			get{ return 0;}
		}
	
		public int ElementId
		{
			get{ return 0;}
		}

		/// <summary>
		/// Takes the first six fields the manager supports, each read-only and named after its
		/// field; the manager must expose at least six.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			field = ElementManager.SupportedFields()[0];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[1];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[2];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[3];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[4];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = ElementManager.SupportedFields()[5];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

		}

		protected override object[] NewElementArguments() { return InitialElementSettings; }

		protected override void OnItemsChanged(ItemsChangedEventArgs e)
		{
			if ( Refresh == false )
				return;
			base.OnItemsChanged(e);
		}

		protected override void InitializeColumnDefinitions()
		{
			// Clears the columns first so that rebuilding them does not duplicate them; the six
			// columns are looked up by field name, each 15 wide.
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabel"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementTypeLabel"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NetVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PosVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NegVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TotVolume"), 15));
		}

		private TotalizingFlowMeterCalculator CurrentCalculator(int position)
		{
			return (TotalizingFlowMeterCalculator)((IObjectListManager)ElementManager).Elements()[position];
		}

		private object[] InitialElementSettings
		{
			get
			{
				return m_objectInitialElementSettings;
			}
			set
			{
				m_objectInitialElementSettings = value;
			}
		}

		private TotalizingFlowMeterElement TotalizingFlowMeterElement
		{
			get
			{
				return m_elementTFM ;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet ;
			}
		}

		#endregion
	}

	/// <summary>
	/// Base editor model for totalizing flow meter elements; it rebinds itself to each project
	/// through the event channel given to its constructor.
	/// </summary>
	public abstract class TotalizingFlowMeterElementEditorModel : SelectableDisconnectedObjectEditorModelBase
	{
		private IProjectEventChannel m_projectEventChannel;

		public TotalizingFlowMeterElementEditorModel(IObjectListManager totalizingFlowMeterManager, NumericPresentationManager npm, IProjectEventChannel projectEventChannel)
 			: base("TotalizingFlowMeterElementEditorModel", totalizingFlowMeterManager, npm)
		{
			this.m_projectEventChannel = projectEventChannel;
			// Subscribes at construction; Dispose removes the same three handlers so the channel
			// no longer holds this model.
			this.InitializeEvents();
		}

		public override void Dispose()
		{
			DisposeEvents();
			base.Dispose();
		}

		#region Properties

		/// <summary>
		/// The getters always return true whatever was set; each setter only passes the value on to
		/// the base class.
		/// </summary>
		public override bool AllowNew
		{
			get { return true; }
			set { base.AllowNew = value; }
		}

		public override bool AllowEdit
		{
			get { return true; }
			set { base.AllowEdit = value; }
		}

		public override bool AllowRemove
		{
			get { return true; }
			set { base.AllowRemove = value; }
		}

		#endregion
		#region Methods

		/// <summary>
		/// Field 0 is plain; fields 1 and 2 are choice fields whose choices come from
		/// GetTimesInDisplayUnits, showing the Key text and storing the Value index. With no
		/// manager, the definitions are cleared.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			if (null != this.ElementManager)
			{
				field = this.ElementManager.SupportedFields()[0];
				this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

				field = this.ElementManager.SupportedFields()[1];
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, new ChoicesDelegate(this.GetTimesInDisplayUnits), true));
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

				field = this.ElementManager.SupportedFields()[2];
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, new ChoicesDelegate(this.GetTimesInDisplayUnits), true));
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			}
			else
			{
				this.FieldDefinitions.Clear();
			}
		}

		/// <summary>
		/// Casts the event channel, so the channel object must also implement IProjectManager.
		/// </summary>
		protected IProject CurrentProject { get { return ((IProjectManager)this.ProjectEventChannel).CurrentProject; } }

		#endregion
		#region ChoiceDelegate

		/// <summary>
		/// Builds the time choices from the EpaNetEngine results of the active scenario, turning
		/// stored seconds into display text with the time formatter.
		/// </summary>
		private IList GetTimesInDisplayUnits(IFieldDefinition fd, int id)
		{
			IDomainDataSet dataset = ((IDomainProject)this.CurrentProject).DomainDataSet;
			double[] times = dataset.NumericalEngine("EpaNetEngine").ResultDataConnection.TimeStepsInSeconds(dataset.ScenarioManager.ActiveScenarioID);
			NumericFormatter flowFormatter = this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
			NumericConversionHandler nch = new NumericConversionHandler(Unit.Seconds, flowFormatter);
			IList times_in_displayUnits = new ArrayList(times.Length);

			if (0 < times.Length)
			{
				for (int i = 0; i < times.Length; i++)
				{
					// Each entry's value is the index of its time step, not the time; steps of 0,
					// 3600 and 7200 seconds give values 0, 1 and 2.
					times_in_displayUnits.Add(new DictionaryEntryEx(TextManager.Current["TotalizingFlowMeterTime", nch.ViewStringFromStorageDouble(times[i]), flowFormatter.DisplayUnit.Label], i));
				}
				// One more entry with value Int32.MaxValue is added after the real steps, so three
				// steps produce four choices.
				times_in_displayUnits.Add(new DictionaryEntryEx(TextManager.Current["TotalizingFlowMeter_LastTimeStep"], Int32.MaxValue));
			}
			else
			{
				// With no time steps, the list holds a single entry with value 0.
				times_in_displayUnits.Add(new DictionaryEntryEx(TextManager.Current["TFMResultsUnavailable"], 0));
			}
			return times_in_displayUnits;
		}

		#endregion
		#region Events

		private void InitializeEvents()
		{
			this.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			this.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(this.ProjectEventChannel_ProjectChanged);
			this.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(this.ProjectEventChannel_ProjectClosed);
		}

		/// <summary>
		/// Removal works with new delegate instances because delegates with the same target and
		/// method compare equal.
		/// </summary>
		private void DisposeEvents()
		{
			this.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(this.ProjectEventChannel_ProjectOpened);
			this.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(this.ProjectEventChannel_ProjectChanged);
			this.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(this.ProjectEventChannel_ProjectClosed);
		}

		private IProjectEventChannel ProjectEventChannel { get { return this.m_projectEventChannel; } }

		/// <summary>
		/// Assumes the project is a WaterProjectBase; the manager and presentation manager must be
		/// set before ids, fields and columns are built, since those read from them.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			WaterProjectBase waterProject = (WaterProjectBase)apea.Project;

			this.m_ielementmanager = waterProject.TotalizingFlowMeterElementManager;
			this.SetNumericPresentationManager(apea.Project.NumericPresentationManager);
			this.InitializeElementIds();
			this.InitializeFieldDefinitions();
			this.InitializeColumnDefinitions();
			// Selects the first row when there is one, otherwise clears the selection with -1.
			this.SetPosition((0 < this.Count) ? 0 : -1, false, true);
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			if ((null != apea.Project) && (apea.Project.IsOpen))
			{
				WaterProjectBase waterProject = (WaterProjectBase)apea.Project;

				// Tears everything down first; clearing FieldDefinitions matters because
				// InitializeFieldDefinitions appends definitions without clearing, so skipping it
				// would duplicate them.
				this.m_ielementmanager = null;
				this.SetNumericPresentationManager(null);
				this.FieldDefinitions.Clear();
				this.InitializeElementIds();
				this.InitializeColumnDefinitions();

				// Rebinds to the changed project's manager and numeric presentation manager, then
				// rebuilds ids, fields and columns in that order.
				this.m_ielementmanager = waterProject.TotalizingFlowMeterElementManager;
				this.SetNumericPresentationManager(apea.Project.NumericPresentationManager);
				this.InitializeElementIds();
				this.InitializeFieldDefinitions();
				this.InitializeColumnDefinitions();
				base.SetPosition((0 < this.Count) ? 0 : -1, false, true);
			}
			else
			{
				// A null or closed project leaves the model unbound and empty, with no row
				// selected.
				this.m_ielementmanager = null;
				this.SetNumericPresentationManager(null);
				this.FieldDefinitions.Clear();
				this.InitializeElementIds();
				this.InitializeColumnDefinitions();
				base.SetPosition(-1, false, true);
			}
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			// With the manager null, InitializeFieldDefinitions takes its clearing branch, so the
			// model ends with no rows, fields or selection.
			this.m_ielementmanager = null;
			this.SetNumericPresentationManager(null);
			this.InitializeElementIds();
			this.InitializeFieldDefinitions();
			this.InitializeColumnDefinitions();
			this.SetPosition(-1, false, true);
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		#endregion
	}
}
