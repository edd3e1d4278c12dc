/*
 * Holds the services and capability flags for a flex table manager panel and passes them on to the
 * tree editor model and form models it creates. Every constructor chains down to the ten-argument
 * one. Any flag left out defaults to false, and the duration field name defaults to null.
 * NewTreeEditorModel creates the tree model once and caches it until Dispose disposes it and
 * clears the cache. The duplicate commands and the active selection editor work on that tree
 * model's selected node, so they depend on NewTreeEditorModel having run first.
 */
namespace Syrofen.Framework.Windows.Forms.Application
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using Syrofen.Support.Units;

	public class FlexTableManagerUserControlModel : 	SyrofenDockingUserControlModel, IMessageHandler
	{
		#region Fields

		private FlexTableDefinitionEventChannel		m_flexTableDefinitionEventChannel;
		private ISelectionSetInteraction			m_selectionSetInteraction;
		private ISelectedElementsProvider			m_selectedElementsProvider;
		private ISelectionInteraction				m_selectionInteraction;
		private FlexTableManagerTreeEditorModel		m_treeModelFlexTableManager;
		private string								m_stringDurationFieldName;
		private	bool								m_boolSupportsPipeNodeFlexTable;
		private	bool								m_boolSupportsNodeConnectedPipeFlexTable;
		private	bool								m_boolSupportsMultipleElementsFlexTable;
		private IPropertyGridEditorModel			m_propertyGridEditorModel;

		#endregion

		/// <summary>
		/// Passes a null duration field name and false to the next constructor, which then adds
		/// false for the remaining two flags, so all three capability flags end up false.
		/// </summary>
		public FlexTableManagerUserControlModel(string astringName, IDomainApplicationModel amodel, 
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, 
			ISelectedElementsProvider selectedElementsProvider,
			ISelectionInteraction selectionInteraction)	: 
			this(astringName, amodel,  flexTableDefinitionEventChannel,	
			aselectionSetInteraction, selectedElementsProvider, selectionInteraction, null , false)
		{}

		/// <summary>
		/// Both the multiple-elements flag and the node-connected-pipe flag are passed on as false.
		/// </summary>
		public FlexTableManagerUserControlModel(string astringName, IDomainApplicationModel amodel, 
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, 
			ISelectedElementsProvider selectedElementsProvider,
			ISelectionInteraction selectionInteraction, 
			string durationFieldName, 
			bool supportsPipeNodeFlexTable)
			: this (astringName, amodel, 
			flexTableDefinitionEventChannel,	
			aselectionSetInteraction, selectedElementsProvider, selectionInteraction, durationFieldName , supportsPipeNodeFlexTable, false, false)
		{}

		/// <summary>
		/// The multiple-elements flag comes before the node-connected-pipe flag here and in the
		/// full constructor, and the node-connected-pipe flag is passed as false.
		/// </summary>
		public FlexTableManagerUserControlModel(string astringName, IDomainApplicationModel amodel, 
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, 
			ISelectedElementsProvider selectedElementsProvider,
			ISelectionInteraction selectionInteraction, 
			string durationFieldName, 
			bool supportsPipeNodeFlexTable,
			bool supportsMultipleElementsFlexTable)
			: this (astringName, amodel, 
			flexTableDefinitionEventChannel,	
			aselectionSetInteraction, selectedElementsProvider, selectionInteraction, durationFieldName , supportsPipeNodeFlexTable, supportsMultipleElementsFlexTable, false)
		{}
		
			
		/// <summary>
		/// Only this constructor stores anything. Callers must keep the order of the last two
		/// flags, because both are bools and a swap would still compile.
		/// </summary>
		public FlexTableManagerUserControlModel(string astringName, IDomainApplicationModel amodel, 
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, 
			ISelectedElementsProvider selectedElementsProvider,
			ISelectionInteraction selectionInteraction, 
			string durationFieldName, 
			bool supportsPipeNodeFlexTable,
			bool supportsMultipleElementsFlexTable,
			bool supportsNodeConnectedPipeFlexTable)
			: base(astringName, amodel)
		{
			m_flexTableDefinitionEventChannel	= flexTableDefinitionEventChannel;
			m_selectionSetInteraction			= aselectionSetInteraction;
			m_selectedElementsProvider			= selectedElementsProvider;
			m_selectionInteraction				= selectionInteraction;
			m_stringDurationFieldName			= durationFieldName;
			m_boolSupportsPipeNodeFlexTable 	= supportsPipeNodeFlexTable;
			m_boolSupportsNodeConnectedPipeFlexTable	= supportsNodeConnectedPipeFlexTable;
			m_boolSupportsMultipleElementsFlexTable		= supportsMultipleElementsFlexTable;
		}

		#region Methods - Creation

		/// <summary>
		/// The argument is used only on the first call; later calls return the cached model and
		/// ignore whatever provider is passed. The explicit cast of ProjectManager to
		/// IDomainProjectManager throws InvalidCastException if the project manager is of another
		/// type.
		/// </summary>
		virtual public FlexTableManagerTreeEditorModel NewTreeEditorModel(object tableEditorModelProvider)
		{
			if (m_treeModelFlexTableManager == null)
			{
				m_treeModelFlexTableManager = 
					new FlexTableManagerTreeEditorModel(DomainApplicationModel, ProjectEventChannel, FlexTableDefinitionEventChannel, 
					this, tableEditorModelProvider,
					SupportsPipeNodeFlexTable, SupportsMultipleElementsFlexTable, SupportsNodeConnectedPipeFlexTable, 
					new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager));
			}

			return m_treeModelFlexTableManager;
		}
		#endregion
		
		#region Methods - IEventResponsive etc

		/// <summary>
		/// Project change, close and open events are overridden to do nothing.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
		}
		public override void HandleProjectClosed(ProjectEventArgs e)
		{}
		public override void HandleProjectOpened(ProjectEventArgs e)
		{}
		#endregion


		#region Methods - Public NewModel Functions
		/// <summary>
		/// Builds a new form model on every call; nothing is cached. Of the three capability flags,
		/// only the pipe-node flag is passed to the form.
		/// </summary>
		public FlexTableFormModel NewFlexTableFormModel(ITableEditorModel tablemodel, string ahelpId, FlexTableManagerElement flexTableElement)
		{
			FlexTableFormModel formModel = 
				new FlexTableFormModel(DomainApplicationModel, tablemodel,  FlexTableDefinitionEventChannel,
				SelectionSetInteraction, ahelpId, SelectionInteraction, DurationFieldName, SupportsPipeNodeFlexTable, flexTableElement);

			return formModel;
		}

		public FlexTableTreeNodePropertyGridEditorModel NewFlexTableTreeNodePropertyGridEditorModel(FlexTableTreeNodeModelBase nodeModel)
		{
			// With no open project there is nothing to edit, so callers receive null instead of a
			// model.
			if (DomainApplicationModel.ProjectManager.CurrentProject == null)
				return null;

			FlexTableTreeNodePropertyGridEditorModel  pgModel = 
				new FlexTableTreeNodePropertyGridEditorModel(nodeModel, CurrentNumericPresentationManager);

			return pgModel;
		}

		public void SetActiveSelectionEditorModel(FlexTableTreeNodePropertyGridEditorModel model)
		{
			m_propertyGridEditorModel = model;
		}

		/// <summary>
		/// Builds a new property grid model on each call from the tree's selected node. The as-cast
		/// hands over null when that node is not a FlexTableTreeNodeModelBase.
		/// </summary>
		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return NewFlexTableTreeNodePropertyGridEditorModel(FlexTableManagerTreeEditorModel.SelectedNodeModel as FlexTableTreeNodeModelBase);
		}

		#endregion

		#region Methods - Disposal

		/// <summary>
		/// Disposes the tree model before clearing the field, so a later NewTreeEditorModel call
		/// creates a new one instead of returning a disposed instance.
		/// </summary>
		public override void Dispose()
		{
			if (FlexTableManagerTreeEditorModel != null)
			{
				FlexTableManagerTreeEditorModel.Dispose();
			}

			m_treeModelFlexTableManager = null;

			base.Dispose();
		}

		#endregion
		
		#region Methods = Duplicate as Project/Shared

		/// <summary>
		/// Acts on whichever tree node is currently selected, and does nothing while no tree model
		/// has been created.
		/// </summary>
		public void DuplicateAsProjectFlexTable()
		{
			if (FlexTableManagerTreeEditorModel != null)
			{
				FlexTableManagerTreeEditorModel.DuplicateAsProjectFlexTable(FlexTableManagerTreeEditorModel.SelectedNodeModel);
			}
		}
		public void DuplicateAsSharedFlexTable()
		{
			if (FlexTableManagerTreeEditorModel != null)
			{
				FlexTableManagerTreeEditorModel.DuplicateAsSharedFlexTable(FlexTableManagerTreeEditorModel.SelectedNodeModel);
			}
		}

		#endregion

		#region Methods - Private

		#endregion

		#region Properties - Events

		/// <summary>
		/// Passes through the owner window of the application's user interface, for use as the
		/// parent of dialogs.
		/// </summary>
		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
		{
			get
			{
				return m_flexTableDefinitionEventChannel;
			}
		}
		public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
		{
			get
			{
				return DomainApplicationModel.DomainElementAvailabilityEventChannel;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Null until NewTreeEditorModel runs, and again after Dispose.
		/// </summary>
		private FlexTableManagerTreeEditorModel FlexTableManagerTreeEditorModel
		{
			get
			{
				return m_treeModelFlexTableManager;
			}
		}
		public bool SupportsPipeNodeFlexTable
		{
			get
			{
				return m_boolSupportsPipeNodeFlexTable;
			}
		}
		public bool SupportsNodeConnectedPipeFlexTable
		{
			get
			{
				return m_boolSupportsNodeConnectedPipeFlexTable;
			}
		}
		private bool SupportsMultipleElementsFlexTable
		{
			get
			{
				return m_boolSupportsMultipleElementsFlexTable;
			}
		}
		private ISelectionSetInteraction SelectionSetInteraction
		{
			get
			{
				return m_selectionSetInteraction;
			}
		}
		public ISelectedElementsProvider SelectedElementsProvider
		{
			get
			{
				return m_selectedElementsProvider;
			}
		}
		private ISelectionInteraction SelectionInteraction
		{
			get
			{
				return m_selectionInteraction;
			}
		}
		private string DurationFieldName
		{
			get
			{
				return m_stringDurationFieldName;
			}
		}

		#endregion

		#region IMessageHandler Members

		/// <summary>
		/// Empty, so any warning sent through IMessageHandler is dropped.
		/// </summary>
		public void ShowWarning(string astringMessage)
		{
		}
		#endregion
	}
}
