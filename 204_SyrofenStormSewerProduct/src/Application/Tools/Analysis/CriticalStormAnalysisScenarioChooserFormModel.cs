namespace Syrofen.StormSewerProduct.Application.Tools.Analysis
{
	/// <summary>
	/// Storm CriticalStorm Analysis ScenarioChooserFormModel class.
	/// </summary>
	public class CriticalStormAnalysisScenarioChooserFormModel : Framework.Application.SyrofenFormModel
	{
		#region Fields

		/// <summary>
		/// The tree model is created lazily by ScenarioChooserTreeModel, and owned and disposed by
		/// this form model.
		/// </summary>
		private Framework.EditorModel.ScenarioChooserTreeEditorModel m_treeModel;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CriticalStormAnalysisScenarioChooserFormModel"/> class.
		/// </summary>
		public CriticalStormAnalysisScenarioChooserFormModel(Framework.Application.IApplicationModel applicationModel,
			bool checkScenarioState,
			Framework.Adapting.TreeExpandedStateManager treeExpandedStateManager,
			Framework.Adapting.TreeExpandedStateManager treeCheckStateManager,
			StormSewerProduct.Support.Tools.Analysis.CriticalStormSummaryOptionsElement options)
			: base("ScenarioChooserFormModel", applicationModel)
		{
			// The expand and check state managers are passed through so the tree keeps its state
			// between openings. The settings file supplies them as the storage-backed managers
			// 100005 and 100006.
			TreeExpandedStateManager = treeExpandedStateManager;
			TreeCheckStateManager = treeCheckStateManager;
			CheckScenarioState = checkScenarioState;
			Options = options;
		}

		/// <summary>
		/// Disposes of the object.
		/// </summary>
		public override void Dispose()
		{
			// Nulling the field after disposing means a later read of ScenarioChooserTreeModel
			// builds a fresh tree instead of using the disposed one.
			if (m_treeModel != null)
			{
				m_treeModel.Dispose();
			}
			m_treeModel = null;

			base.Dispose();
		}


		#endregion

		#region Methods

		/// <summary>
		/// Checks all valid scenarios.
		/// </summary>
		public void CheckAllValidScenarios()
		{
			// Every command goes through the property, so calling one before the tree exists
			// creates the tree first.
			ScenarioChooserTreeModel.CheckAllValidScenarios();
		}

		/// <summary>
		/// Unchecks all scenarios.
		/// </summary>
		public void UncheckAllScenarios()
		{
			ScenarioChooserTreeModel.UncheckAllScenarios();
		}


		/// <summary>
		/// Expands all schenario.
		/// </summary>
		public void ExpandAll()
		{
			ScenarioChooserTreeModel.ExpandAll();
		}

		/// <summary>
		/// Collapses all schenario.
		/// </summary>
		public void CollapseAll()
		{
			ScenarioChooserTreeModel.CollapseAll();
		}

		/// <summary>
		/// Checks the children for the specified scenarios.
		/// </summary>
		public void CheckChildren()
		{
			ScenarioChooserTreeModel.CheckChildren();
		}

		/// <summary>
		/// Unchecks the children for the specified scenarios.
		/// </summary>
		public void UncheckChildren()
		{
			ScenarioChooserTreeModel.UncheckChildren();
		}

		/// <summary>
		/// Checks the hierarchy for the specified scenarios.
		/// </summary>
		public void CheckHierarchy()
		{
			ScenarioChooserTreeModel.CheckHierarchy();
		}

		/// <summary>
		/// Unchecks the hierarchy for the specified scenarios.
		/// </summary>
		public void UncheckHierarchy()
		{
			ScenarioChooserTreeModel.UncheckHierarchy();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the scenario chooser tree model.
		/// </summary>
		/// <value>The scenario chooser tree model.</value>
		public Framework.EditorModel.ScenarioChooserTreeEditorModel ScenarioChooserTreeModel
		{
			get
			{
				if (m_treeModel == null)
				{
					// The tree is built from the current project at first access. It requires the
					// application model to be an IProjectApplicationModel whose current project is
					// an IDomainProject.
					m_treeModel = new Framework.EditorModel.ScenarioChooserTreeEditorModel(((Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, CheckScenarioState, TreeExpandedStateManager, TreeCheckStateManager);
				}

				return m_treeModel;
			}
		}

		/// <inheritdoc />
		public override string HelpId
		{
			get { return "81480"; }
		}

		/// <summary>
		/// Gets or sets the critical storm calculation type.
		/// </summary>
		/// <value>
		/// The critical storm calculation type.
		/// </value>
		public int CSAAnalysisType
		{
			// These integer properties cast straight to and from the enums. Out-of-range values
			// are stored unchecked.
			get { return (int)Options.CSAAnalysisType; }
			set
			{
				Options.CSAAnalysisType = (StormSewerProduct.Support.Tools.Analysis.CSAAnalysisType)value;
			}
		}


		/// <summary>
		/// Gets or sets the type of the RENDATIA analysis.
		/// </summary>
		/// <value>
		/// The type of the RENDATIA analysis.
		/// </value>
		public int RENDATIAAnalysisType
		{
			get { return (int)Options.RENDATIAAnalysisType; }
			set
			{
				Options.RENDATIAAnalysisType = (StormSewerProduct.Support.Tools.Analysis.RENDATIAAnalysisType)value;
			}
		}


		/// <summary>
		/// Gets or sets the type of the flow analysis.
		/// </summary>
		/// <value>
		/// The type of the flow analysis.
		/// </value>
		public int FlowAnalysisType
		{
			get { return (int)Options.FlowAnalysisType; }
			set
			{
				Options.FlowAnalysisType = (StormSewerProduct.Support.Tools.Analysis.FlowAnalysisType)value;
			}
		}

		private bool CheckScenarioState { get; set; }
		private Framework.Adapting.TreeExpandedStateManager TreeExpandedStateManager { get; set; }
		private Framework.Adapting.TreeExpandedStateManager TreeCheckStateManager { get; set; }
		/// <summary>
		/// Options is read-only and set only in the constructor. The analysis-type setters write
		/// through to the shared options element.
		/// </summary>
		private StormSewerProduct.Support.Tools.Analysis.CriticalStormSummaryOptionsElement Options { get; }

		#endregion
	}
}
