/*
 * Tree node for one SCADA datasource, whose Identifier is the datasource element ID. Its children
 * are signal nodes for the signals that reference this datasource, queried fresh and ordered by
 * label. The node also owns a cached SCADA source adapter: ScadaSource builds one on first use
 * from the project's numerical engine, and ResetDatasource (also run by Dispose) resets its
 * connection and drops it so the next access builds a new one. Label edits go through an undoable
 * action rather than writing the field directly.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Calculations.Scada.Domain;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
	{
	public abstract class ScadaDatasourceTreeNodeModelBase : ScadaTreeNodeModelBase, IScadaDatasourceTreeNodeModel, IEditLabeled
		{
		private const int DatasourceElementTypeID = 256;
		private const int SignalElementTypeID = 257;
		private const int SignalNodeType = 4;

		private IScadaSourceAdapter m_scadaSource;

		#region Contruction

		public abstract ITreeNodeModel Copy(int id);

		public ScadaDatasourceTreeNodeModelBase(int atype, object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel)
			: base(atype, aidentifier, aparent, treeModel)
			{
			// Both fields are resolved once per node and then read with the node's Identifier in
			// Label and InitiallyExpanded.
			LabelField = TreeModel.Project.DomainDataSet.FieldManager.ModelingElementField(ModelingElementFields.Label, ModelingElementType.SupportElement, DatasourceElementTypeID) as IEditField;
			ExpandedField = TreeModel.Project.DomainDataSet.FieldManager.SupportElementField(ScadaSupportElementFields.ScadaDataSource_Expanded, DatasourceElementTypeID) as IEditField;
			}

		public void Dispose()
			{
			ResetDatasource();
			}
		#endregion

		/// <summary>
		/// Builds one ScadaSignalTreeNodeModel per signal, in the label order returned by
		/// GetSignalIDs.
		/// </summary>
		public override TreeNodeModelBaseEx[] GetChildren()
			{
			HmIDCollection signalIDs = GetSignalIDs();
			TreeNodeModelBaseEx[] children = new TreeNodeModelBaseEx[signalIDs.Count];

			for (int i = 0; i < signalIDs.Count; i++)
				{
				children[i] = new ScadaSignalTreeNodeModel(SignalNodeType, signalIDs[i], this, TreeModel);
				}

			return children;
			}

		/// <summary>
		/// Errors from ResetConnection are swallowed, so the cached adapter is cleared even when
		/// the reset fails.
		/// </summary>
		public void ResetDatasource()
			{
			try
				{
				if (m_scadaSource != null)
					{
					m_scadaSource.ResetConnection();
					}
				}
			catch
				{
				}
			m_scadaSource = null;
			}

		/// <summary>
		/// Creates the adapter lazily and reuses it until ResetDatasource clears it.
		/// </summary>
		public IScadaSourceAdapter ScadaSource
			{
			get
				{
				if (m_scadaSource == null)
					{
					m_scadaSource = NewDatasource();
					}
				return m_scadaSource;
				}
			}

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

		public override bool HasChildren
			{
			get
				{
				// Runs the full signal query on every call.
				return GetSignalIDs().Count > 0;
				}
			}

		public override bool AllowLabelEdit
			{
			get
				{
				return true;
				}
			}

		public override string Label
			{
			get
				{
				return (string)LabelField.GetValue((int)Identifier);
				}
			set
				{
				// Routing the rename through an undoable action registered with the tree's
				// UndoManager lets the rename be undone.
				UndoableDomainElementModifyLabelAction action = new UndoableDomainElementModifyLabelAction(
					DatasourceElementTypeID,
					TreeModel.Project.DomainDataSet.SupportElementManager(DatasourceElementTypeID), (int)Identifier,
					value,
					((IDomainApplicationModel)TreeModel.Project.ProjectManager.ApplicationModel).SupportElementEventChannel,
					TreeModel.Project
					);
				action.DoAction(TreeModel.UndoManager);
				}
			}

		public override string SignalName
			{
			get
				{
				return String.Empty;
				}
			}

		public override int ImageIndex
			{
			get
				{
				return 0;
				}
			}

		public override bool InitiallyExpanded
			{
			get
				{
				return (bool)ExpandedField.GetValue((int)Identifier);
				}
			}

		public override int DatasourceID
			{
			get
				{
				return (int)Identifier;
				}
			}

		public override int SignalID
			{
			get
				{
				// A datasource node has no signal, so -1 is returned.
				return -1;
				}
			}

		/// <summary>
		/// Uses the main numerical engine's result connection; if that is not a SCADA connection
		/// and the engine is composite, it uses the engine active for the active scenario instead.
		/// </summary>
		protected IScadaSourceAdapter NewDatasource()
			{
			IDomainDataSet ds = TreeModel.Project.DomainDataSet;
			string typeName = ds.DomainDataSetType().GetMainNumericalEngineTypeName();
			INumericalEngine ne = ds.NumericalEngine(typeName);
			IScadaDataConnection scadaDataConnection = ne.ResultDataConnection as IScadaDataConnection;
			if (scadaDataConnection == null && ne is ICompositeNumericalEngine)
				{
				IResultDataConnection rdc = ((ICompositeNumericalEngine)ne).GetActiveNumericalEngine(ds.ScenarioManager.ActiveScenarioID).ResultDataConnection;
				scadaDataConnection = rdc as IScadaDataConnection;
				}

			IScadaDataReader scadaDataReader = scadaDataConnection.GetScadaDataReader();
			return NewScadaSourceAdapter(scadaDataReader, (int)Identifier);
			}

		/// <summary>
		/// Virtual so a derived node can return a different adapter for the same reader and
		/// datasource ID.
		/// </summary>
		protected virtual IScadaSourceAdapter NewScadaSourceAdapter(IScadaDataReader scadaDataReader, int dataSourceID)
			{
			return new ScadaSourceAdapter(scadaDataReader, TreeModel.Project.DomainDataSet, dataSourceID);
			}

		/// <summary>
		/// Selects signals whose datasource ID equals this node's Identifier, sorted by label. The
		/// result is copied before the finally block disposes the queried collection, so the caller
		/// gets a collection that is still usable.
		/// </summary>
		private HmIDCollection GetSignalIDs()
			{
			ISupportElementManager manager = TreeModel.Project.DomainDataSet.SupportElementManager(SignalElementTypeID);
			IField fieldID = manager.ModelingElementField(ModelingElementFields.Label);
			IField datasourceID = manager.SupportElementField(ScadaSupportElementFields.ScadaSignal_ScadaDatasourceID);
			FilterContextCollection filterContexts = new FilterContextCollection();
			filterContexts.Add(datasourceID, ComparisonOperator.EqualTo, (int)Identifier);
			SortContextCollection sortContexts = new SortContextCollection();
			sortContexts.Add(fieldID, SortOrder.Ascending);

			HmIDCollection ids = null;
			try
				{
				ids = (HmIDCollection)manager.SelectElementIDs(sortContexts, filterContexts);
				return new HmIDCollection(ids);
				}
			finally
				{
				DisposeLibrary.SafeDispose(ref ids);
				}
			}

		private IEditField LabelField { get; set; }

		private IEditField ExpandedField { get; set; }

		TreeNodeModelBaseEx IScadaTreeNodeModel.Parent
			{
			get
				{
				return Parent;
				}
			}
		}
	}
