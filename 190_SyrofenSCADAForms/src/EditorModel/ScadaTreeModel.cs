/*
 * Presents SCADA data sources as a flat list of root nodes in a tree editor and routes tree
 * actions to two editor models. Root nodes are built lazily from the project's data-source records
 * on the first GetRootTreeNodeModels call and cached in RootNodes, which Copy, AddElementBasic and
 * RemoveElementBasic then edit in place. Adding, copying and deleting data sources go through the
 * data-source editor model, and deleting a signal node goes through the signal editor model.
 * Expansion state is written back to the data-source record as an undoable action. Removals that
 * the data-source model raises outside this class's own delete reset the tree view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Framework;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Library;

namespace Syrofen.SCADA.Forms.EditorModel
{
	/// <summary>
	///
	/// </summary>
	public class ScadaTreeModel : TreeEditorModelBaseEx
	{
		#region Fields

		/// <summary>
		/// These backing fields are changed only through the DatasourceEditorModel and
		/// SignalEditorModel setters, which move the ItemsChanged subscriptions along with the
		/// model.
		/// </summary>
		private ScadaDatasourceEditorModel m_dataSourceEditorModel;
		private ScadaSignalEditorModel     m_signalEditorModel;

		#endregion Fields

		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		/// <param name="project"></param>
		/// <param name="dataSourceEditorModel"></param>
		/// <param name="signalEditorModel"></param>
		/// <param name="undoManager"></param>
		/// <param name="messageHandler"></param>
		public ScadaTreeModel( IDomainProject project, ScadaDatasourceEditorModel dataSourceEditorModel, ScadaSignalEditorModel signalEditorModel, 
			UndoManager undoManager, IMessageHandler messageHandler )
			: base( messageHandler )
		{
			// Assigning through the properties rather than the fields subscribes this model to
			// both editor models' ItemsChanged events.
			SignalEditorModel		= signalEditorModel;
			DatasourceEditorModel	= dataSourceEditorModel;
			UndoManager             = undoManager;
			Project                 = project;
		}

		#endregion Constructors
		#region Properties

		/// <summary>
		/// True only while RemoveElementBasic runs. DatasourceEditorModel_ItemsChanged checks it so
		/// that a removal this class starts does not also trigger a full reset.
		/// </summary>
		private bool DoingAction { get; set; }

		internal ScadaDatasourceEditorModel DatasourceEditorModel
		{
			get{ return m_dataSourceEditorModel; }

			// Unhooks the handler from the old model before storing the new one, so replacing or
			// nulling the model never leaves this tree subscribed to it. Null is accepted and
			// leaves nothing subscribed.
			set 
			{ 
				DisposeDatasourceEvents();
				m_dataSourceEditorModel = value; 
				InitializeDatasourceEvents();
			}
		}

		internal ScadaSignalEditorModel SignalEditorModel
		{
			get { return m_signalEditorModel; }

			set 
			 {
				 DisposeSignalEvents();
				 m_signalEditorModel = value; 
				 InitializeSignalEvents();
			 }
		}

		internal IDomainProject Project { get; private set; }
		internal UndoManager UndoManager { get; private set; }
		#endregion Properties

		/// <summary>
		/// Reads the active project's application description through the data-source editor model,
		/// so DatasourceEditorModel must be set when this is called.
		/// </summary>
		private bool GetIsWaterProduct()
		{
			return SCADAFormsLibrary.GetIsWaterProduct( DatasourceEditorModel.ActiveProject().ProjectManager.ApplicationModel.Description );
		}

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		public void RefreshSelectedNode()
		{
			// Does nothing without a selection. Otherwise it asks views to reset the selected
			// node, which is located by its path.
			if ( SelectedNodeModel != null )
			{
				OnTreeNodeChanged( GetNodeModelPath( SelectedNodeModel ), TreeNodeChangedType.Reset );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override void Dispose()
		{
			// RootNodes is null until GetRootTreeNodeModels has run, so a tree that was never
			// shown has nothing to reset. The loop variable casts every element, so each root is
			// expected to be a data-source node.
			if ( RootNodes != null )
			{
				foreach ( IScadaDatasourceTreeNodeModel node in RootNodes )
				{
					if ( node != null )
					{
						node.ResetDatasource();
					}
				}

				RootNodes.Clear();
			}

			// Setting both models to null goes through the setters, which detach the ItemsChanged
			// handlers before the base class is disposed.
			SignalEditorModel		= null;
			DatasourceEditorModel	= null;

			base.Dispose();
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="treeNodeModel"></param>
		public void Copy( ITreeNodeModel treeNodeModel )
		{
			// Only data-source nodes can be copied; signal nodes and null are ignored.
			if ( treeNodeModel == null || treeNodeModel.Type == ( int )ScadaTreeNodeType.Signal )
				return;

			int id					= ( int )treeNodeModel.Identifier;

			// The data-source record is copied first. The value Copy returns is passed to
			// ElementIdAt to get the id that keys the copied tree node.
			int newDatasourceID     = DatasourceEditorModel.Copy( id );
			int newSourceID			= DatasourceEditorModel.ElementIdAt( newDatasourceID );

			ITreeNodeModel newNode = ( ( IScadaDatasourceTreeNodeModel )treeNodeModel ).Copy( newSourceID );

			// The copy is appended as a new root and then selected, so it appears last in the
			// list. RootNodes must already exist here.
			RootNodes.Add( newNode );

			OnTreeNodeAdded( GetParentNodeModelPath( newNode ), newNode );

			SelectedNodeModel = newNode;
		}
		#endregion Public Methods

		

		#region TreeEditorModelBaseEx Members

		public override ICommandItem CommandItemForAdd( ITreeNodeModel aparentNodeModelOrNull )
		{
			// The parent argument is ignored. Every entry adds a new root node of one data-source
			// type through AddElement with a null parent.
			CompositeCommandItem commandForNew = new CompositeCommandItem( TextManager.Current[ "tooltipNew" ] );

			commandForNew.CommandItems.Add( new CommandItem( TextManager.Current[ "databaseSourceToolStripMenuItem" ],
				new SimpleCommand( () => AddElement( null, ( int )ScadaTreeNodeType.Database ) ) ) );

			commandForNew.CommandItems.Add( new CommandItem( TextManager.Current[ "oPCHistoricalSourceToolStripMenuItem" ],
				new SimpleCommand( () => AddElement( null, ( int )ScadaTreeNodeType.OPCHistorical ) ) ) );

			commandForNew.CommandItems.Add( new CommandItem( TextManager.Current[ "oPCRealtimeSourceToolStripMenuItem" ],
				new SimpleCommand( () => AddElement( null, ( int )ScadaTreeNodeType.OPCRealtime ) ) ) );

			// The Citect entry is offered only when the application is a water product, so the
			// menu has three or four entries.
			if ( GetIsWaterProduct() )
			{
				commandForNew.CommandItems.Add( new CommandItem( TextManager.Current["citectSourceToolStripMenuItem"],
					new SimpleCommand( () => AddElement( null, ( int )ScadaTreeNodeType.Citect ) ) ) );
			}

			return commandForNew;
		}

		public override int Commit()
		{
			return 0;
		}

		public override bool GetChecked( ITreeNodeModel anodeModel )
		{
			return false;
		}

		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			// The list is built once per model. Later calls return a fresh array copy of the
			// cached list, so callers cannot add or remove roots through the returned array.
			if ( RootNodes == null )
			{
				HmIDCollection datasourceCollection	= Project.DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaDataSource ).ElementIDs();

				RootNodes = new List<ITreeNodeModel>( datasourceCollection.Count );

				IField typeField = Project.DomainDataSet.SupportElementManager( (int)SupportElementType.ScadaDataSource).SupportElementField( "ScadaDatasourceType" );

				for ( int i = 0; i < datasourceCollection.Count; i++ )
				{
					// Each record's ScadaDatasourceType value is cast to a tree node type, which
					// picks the kind of node SCADAFormsLibrary creates for it.
					ScadaTreeNodeType type = ( ScadaTreeNodeType) typeField.GetValue(datasourceCollection[i]);
					RootNodes.Add( SCADAFormsLibrary.NewDatasourceTreeNodeModel( type, datasourceCollection[i], null, this ) );
				}
			}

			return RootNodes.ToArray();
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="anodeModel"></param>
		/// <param name="aboolexpanded"></param>
		public override void SetExpanded( ITreeNodeModel anodeModel, bool aboolexpanded )
		{
			// Signal nodes keep no expansion state, so only data-source nodes are written.
			if ( anodeModel == null || anodeModel.Type == ( int )ScadaTreeNodeType.Signal )
				return;

			IEditField expandedField	= Project.DomainDataSet.FieldManager.SupportElementField( "ScadaDataSource_Expanded", "ScadaDataSource" ) as IEditField;

			// Recording the change through the UndoManager makes expanding or collapsing a node
			// undoable, like other edits to the data-source record.
			UndoableSupportFieldModifiedAction action = new UndoableSupportFieldModifiedAction( ( int )SupportElementType.ScadaDataSource, 
				( int )anodeModel.Identifier, expandedField, aboolexpanded, Project.DomainDataSet );

			action.DoAction( UndoManager );
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool SupportsCheckBoxes
		{
			get { return false; }
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool SupportsDragDrop
		{
			get { return false; }
		}

		/// <summary>
		///
		/// </summary>
		protected override bool AllowNewRoot
		{
			get { return true; }
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool IsDirty
		{
			get { return false; }
		}

		/// <summary>
		/// 
		/// </summary>
		public override string Label
		{
			get { return TextManager.Current[ "ScadaSignal" ]; }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aparentNodeModel"></param>
		/// <param name="atype"></param>
		/// <returns></returns>
		protected override ITreeNodeModel AddElementBasic( ITreeNodeModel aparentNodeModel, int atype )
		{
			// The requested node type is cast to both ScadaDatasourceType and ScadaTreeNodeType,
			// so the two enums are used here with matching numeric values.
			DatasourceEditorModel.NewDatasourceType = ( ScadaDatasourceType )atype;

			// As in Copy, the value returned by AddNew is converted to an element id with
			// ElementIdAt before the node is built.
			int datasourceID				= DatasourceEditorModel.AddNew();
			int elementID					= DatasourceEditorModel.ElementIdAt( datasourceID );

			ScadaTreeNodeType treeNodeType	= ( ScadaTreeNodeType )atype;

			ITreeNodeModel newNode			= SCADAFormsLibrary.NewDatasourceTreeNodeModel( ( ScadaTreeNodeType )atype, elementID, null, this );

			// Signal-type nodes are created and returned but are not added to the root list.
			if ( atype != ( int )ScadaTreeNodeType.Signal )
			{
				RootNodes.Add( newNode );
			}

			return newNode;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="asourceNodeModel"></param>
		/// <param name="atargetNodeModel"></param>
		protected override void DropElementBasic( ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel )
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="anodeModel"></param>
		/// <returns></returns>
		protected override bool RemoveElementBasic( ITreeNodeModel anodeModel )
		{
			try
			{
				// The flag is cleared in finally, so an exception from Delete does not leave later
				// external removals suppressed.
				DoingAction = true;

				int id = ( int )anodeModel.Identifier;
					
				if ( anodeModel.Type != ( int )ScadaTreeNodeType.Signal )
				{
					DatasourceEditorModel.Delete( id );
				
					RootNodes.Remove( anodeModel );
				
					// When the last root is removed the selection is cleared, since nothing is
					// left to select.
					if ( RootNodes.Count == 0 )
					{
						SelectedNodeModel = null;
					}
				}
				else
				{
					// Signal nodes are deleted through the signal editor model and are never in
					// RootNodes.
					SignalEditorModel.Delete( id );
				}
			}
			finally
			{
				DoingAction = false;
			}

			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="anodeModel"></param>
		/// <param name="aboolchecked"></param>
		protected override void SetCheckedBasic( ITreeNodeModel anodeModel, bool aboolchecked )
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="anodeModel"></param>
		/// <param name="alabel"></param>
		protected override bool SetLabelBasic( ITreeNodeModel anodeModel, string alabel )
		{
			( ( TreeNodeModelBaseEx )anodeModel ).Label = alabel;
			// The label is stored on the node itself and is always reported as accepted;
			// ValidateLabel likewise accepts any text.
			return true;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="anodeModel"></param>
		/// <returns></returns>
		protected override bool ValidateLabel( ITreeNodeModel anodeModel, string alabel, ref string aerror )
		{
			return true;
		}
		#endregion

		#region Private Methods

		private void InitializeSignalEvents()
		{
			if ( m_signalEditorModel != null )
				m_signalEditorModel.ItemsChanged += SignalEditorModel_ItemsChanged;
		}

		private void DisposeSignalEvents()
		{
			if ( m_signalEditorModel != null )
				m_signalEditorModel.ItemsChanged -= SignalEditorModel_ItemsChanged;
		}

		private void InitializeDatasourceEvents()
		{
			if ( m_dataSourceEditorModel != null )
				m_dataSourceEditorModel.ItemsChanged += DatasourceEditorModel_ItemsChanged;
		}

		private void DisposeDatasourceEvents()
		{
			if ( m_dataSourceEditorModel != null )
				m_dataSourceEditorModel.ItemsChanged -= DatasourceEditorModel_ItemsChanged;
		}

		private List<ITreeNodeModel> RootNodes { get; set; }
		#endregion Private Methods

		#region Event Handlers
		/// <summary>
		/// 
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="e"></param>
		private void DatasourceEditorModel_ItemsChanged( object aobject, ItemsChangedEventArgs e )
		{
			// Only removals are handled, and only those not started by RemoveElementBasic. Reset
			// is raised with an empty node path rather than the path of one node.
			if ( e.ItemChangeType == ItemChangeType.ItemsRemoved && !DoingAction )
			{
				OnTreeNodeChanged( new ITreeNodeModel[] { }, TreeNodeChangedType.Reset );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="e"></param>
		private void SignalEditorModel_ItemsChanged( object aobject, ItemsChangedEventArgs e )
		{
		}

		#endregion Event Handlers
	}
}
