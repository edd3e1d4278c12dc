/*
 * Top-level form model for scenario comparison. It owns the comparison manager, which it creates
 * and opens on first use and then reconciles with the project's list of comparison elements. It
 * caches child user control models: alternative record and alternative summary models keyed by
 * alternative type ID for one comparison, and calculation options models keyed by engine type
 * name. Removing a comparison, calling Terminate or closing the project clears these caches.
 * ShowReport runs a report generator and brackets the run with begin and end application
 * notifications.
 */
namespace Syrofen.ScenarioComparison.Application
{


	using System;
	using System.Collections;
	using System.Collections.Generic;

	using System.Collections.Specialized;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Reporting;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
	using Syrofen.Support.Support;

	public partial class ScenarioComparisonParentFormModel : SyrofenFormModel
	{
		IProject m_currentProject;

		StringCollection m_engineTypeNames;

		ZoomToElementHandler m_zoomToElement;

		ISelectionInteraction m_selectionInteraction;

		ISelectionSetInteraction m_selectionSetInteraction;

		TreeViewUserControlModel m_treeViewUserControlModel;

		ComparisonUserControlModel m_comparisonUserControlModel;

		Syrofen.ScenarioComparison.Domain.IScenarioComparisonManager m_scenarioComparisonManager;

		CalculationOptionsSummaryUserControlModel calculationOptionsSummaryUserControlModel;

		/// <summary>
		/// ID of the comparison that both alternative maps belong to; ClearCaches resets it to 0.
		/// </summary>
		int alternativeRecordUserControlModelMapComparisonID;

		Dictionary<int, AlternativeRecordUserControlModel> m_alternativeRecordUserControlModelMap;

		/// <summary>
		/// Keyed by engine type name only, with no comparison ID, so these models survive a change
		/// of comparison until the caches are cleared.
		/// </summary>
		Dictionary<string, CalculationOptionsPropertyComparisonUserControlModel> m_calcOptsUserControlModelMap;

		Dictionary<int, AlternativeSummaryUserControlModel> m_alternativeSummaryUserControlModelMap;

		#region Constructors

		public ScenarioComparisonParentFormModel(IApplicationModel applicationModel, 
			StringCollection engineTypeNames,
			ZoomToElementHandler zoomToElement,
			ISelectionInteraction selectionInteraction,
			ISelectionSetInteraction selectionSetInteraction)
			:this(applicationModel, engineTypeNames, zoomToElement,selectionInteraction ,selectionSetInteraction,null)
		{
		}

		#endregion

		#region Events

		public event ProjectEventHandler ProjectClosing;

		#endregion

		/// <summary>
		/// Closes the comparison manager if one exists and clears every cache.
		/// </summary>
		public void Terminate()
		{
			this.CloseScenarioComparisonManager();
		}

		#region Properties
	
		#endregion

		#region Methods


		#region Create User Control Models

		public AlternativeRecordUserControlModel AlternativeRecordUserControlModel(Syrofen.Domain.IAlternativeType alternativeType, Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison)
		{
			// The map is rebuilt when it is missing or belongs to another comparison. When the
			// comparison changed, the summary map is also dropped because its models wrap record
			// models from the old comparison. For example, maps cached for comparison 3 and a call
			// for comparison 5 both get discarded, and the stored ID becomes 5.
			if(m_alternativeRecordUserControlModelMap == null || alternativeRecordUserControlModelMapComparisonID != comparison.ComparisonID)
			{
				m_alternativeRecordUserControlModelMap = new Dictionary<int, AlternativeRecordUserControlModel>();

				if(alternativeRecordUserControlModelMapComparisonID != comparison.ComparisonID)
				{
					m_alternativeSummaryUserControlModelMap = null;
				}

				alternativeRecordUserControlModelMapComparisonID = comparison.ComparisonID;
			}

			// Each alternative type gets one record model per comparison, created on first
			// request.
			if(! m_alternativeRecordUserControlModelMap.ContainsKey(alternativeType.Id))
			{
				m_alternativeRecordUserControlModelMap.Add(alternativeType.Id, NewAlternativeRecordUserControlModel(comparison, alternativeType));
			}

			return m_alternativeRecordUserControlModelMap[alternativeType.Id];
		}

		public void RemoveScenarioComparison(Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison)
		{
			// Every cache is cleared, whatever comparison is passed in.
			ClearCaches();
		}

		public AlternativeSummaryUserControlModel AlternativeSummaryUserControlModel(Syrofen.Domain.IAlternativeType alternativeType, Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison)
		{
			// Mirrors AlternativeRecordUserControlModel. Because the stored ID is updated before
			// the nested call below, that call sees a matching ID. It then only recreates its own
			// map if needed and does not discard the summary map just built here.
			if(m_alternativeSummaryUserControlModelMap == null || alternativeRecordUserControlModelMapComparisonID != comparison.ComparisonID)
			{
				m_alternativeSummaryUserControlModelMap = new Dictionary<int, AlternativeSummaryUserControlModel>();

				if(alternativeRecordUserControlModelMapComparisonID != comparison.ComparisonID)
				{
					m_alternativeRecordUserControlModelMap = null;
				}

				alternativeRecordUserControlModelMapComparisonID = comparison.ComparisonID;
			}

			if(! m_alternativeSummaryUserControlModelMap.ContainsKey(alternativeType.Id))
			{
				// The summary wraps the record model for the same alternative type and comparison,
				// so it shares that cached instance.
				m_alternativeSummaryUserControlModelMap.Add(alternativeType.Id, new AlternativeSummaryUserControlModel(this.ApplicationModel, this.Project, this.AlternativeRecordUserControlModel(alternativeType, comparison)));
			}

			return m_alternativeSummaryUserControlModelMap[alternativeType.Id];
		}

		public ComparisonUserControlModel ComparisonUserControlModel(Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison)
		{
			// A single instance is reused. Its ScenarioComparison is replaced on every call, so
			// any earlier holder of it also sees the new comparison.
			if(m_comparisonUserControlModel == null)
			{
				m_comparisonUserControlModel = NewComparisonUserControlModel();
			}

			m_comparisonUserControlModel.ScenarioComparison = comparison;

			return m_comparisonUserControlModel;
		}

		public CalculationOptionsPropertyComparisonUserControlModel CalculationOptionsPropertiesUserControlModel(string engineTypeName)
		{
			if(m_calcOptsUserControlModelMap == null)
			{
				m_calcOptsUserControlModelMap = new Dictionary<string, CalculationOptionsPropertyComparisonUserControlModel>();
			}

			// One model per engine type name, created on first request.
			if(! m_calcOptsUserControlModelMap.ContainsKey(engineTypeName))
			{
				m_calcOptsUserControlModelMap.Add(engineTypeName, NewCalculationOptionsPropertiesUserControlModel(engineTypeName));
			}

			return m_calcOptsUserControlModelMap[engineTypeName];
		}

		#endregion

		

		public void ShowReport(IReportGenerator generator, MeasureStringDelegate measureStringDelegate)
		{

			try
			{
				// The end notification is in the outer finally block, so listeners always get
				// EndReportGeneration after BeginReportGeneration, even when report setup throws.
				DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginReportGeneration);

				Syrofen.Framework.Support.ReportGeneratorCollection generatorCollection = new ReportGeneratorCollection();
				generatorCollection.Add(generator);

				using(XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, generatorCollection))
				{
					reportModel.MeasureStringDelegate = measureStringDelegate;
					reportModel.UsePageBreak = false; 

					// The progress form is shown while the report runs; CloseAll in the inner
					// finally block closes it whether RunReport succeeds, fails or throws.
					EyeCandyProgressForm reportForm = new EyeCandyProgressForm(reportModel, this.ApplicationModel.UserInterface.OwnerWindow);

					try
					{
						bool success = reportModel.RunReport();

						// The report is opened only when RunReport returns true.
						if(success)
						{
							reportModel.OpenReport();
						}
					}
					finally
					{
						FormManager.Current.CloseAll();
					}
				}
			}
			finally
			{
				DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndReportGeneration);
			}
		}

		#endregion

		#region Public Methods
				
		#endregion

		#region Overrides


		public override string Label
		{
			get
			{
				// Only the file name part of the project's full path goes into the title, not its
				// directories.
				return  Syrofen.Support.Support.TextManager.Current["hsc.info.FormTitleWithPath", new string[]{ System.IO.Path.GetFileName(this.Project.FullPath)}];
			}
		}


		#endregion


		#region Internal Properties

		public TreeViewUserControlModel TreeViewUserControlModel
		{
			get
			{
				// Created on first read. Building it reads ScenarioComparisonManager, which can
				// create, open and reconcile the manager.
				if(m_treeViewUserControlModel == null)
				{
					m_treeViewUserControlModel = NewTreeViewUserControlModel();
				}

				return m_treeViewUserControlModel;
			}
		}

		public CalculationOptionsSummaryUserControlModel CalculationOptionsSummaryUserControlModel
		{
			get
			{
				if(this.calculationOptionsSummaryUserControlModel == null)
				{
					this.calculationOptionsSummaryUserControlModel = new CalculationOptionsSummaryUserControlModel(this.ApplicationModel, this.Project);
				}

				return this.calculationOptionsSummaryUserControlModel;
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Virtual factory methods let a subclass replace the manager or any child model type.
		/// </summary>
		protected virtual Syrofen.ScenarioComparison.Domain.IScenarioComparisonManager NewScenarioComparisonManager()
		{
			return new Syrofen.ScenarioComparison.Domain.GenericScenarioComparisonManager();
		}

		protected virtual TreeViewUserControlModel NewTreeViewUserControlModel()
		{
			return new TreeViewUserControlModel("ScenarioComparison", this.ApplicationModel, this.ScenarioComparisonManager, this.m_engineTypeNames, this.Project);
		}

		protected virtual ComparisonUserControlModel NewComparisonUserControlModel()
		{
			// The alternative types shown are the ones TreeEditorModel selects for comparison in
			// this data set.
			return new ComparisonUserControlModel("ComparisonUserControlModel", this.ApplicationModel, this.DomainDataSet, Syrofen.ScenarioComparison.EditorModel.TreeEditorModel.GetAlternativeTypesForComparison(this.DomainDataSet), this.m_engineTypeNames);
		}

		protected virtual AlternativeRecordUserControlModel NewAlternativeRecordUserControlModel(Syrofen.ScenarioComparison.Domain.IScenarioComparison scenarioComparison, IAlternativeType alternativeType)
		{
			return new AlternativeRecordUserControlModel("AlternativeRecordUserControlModel", this.ApplicationModel, scenarioComparison, alternativeType, this.Project,this.ZoomToElementHandler, this.SelectionInteraction, this.SelectionSetInteraction);
		}

		protected virtual Syrofen.ScenarioComparison.Application.CalculationOptionsPropertyComparisonUserControlModel NewCalculationOptionsPropertiesUserControlModel(string engineTypeName)
		{
			return new CalculationOptionsPropertyComparisonUserControlModel(this.ApplicationModel, this.Project, engineTypeName);
		}

		protected void OnProjectClosing(ProjectEventArgs e)
		{
			if (this.ProjectClosing != null)
			{
				this.ProjectClosing(this, e);
			}
		}

		protected Syrofen.ScenarioComparison.Domain.IScenarioComparisonManager ScenarioComparisonManager
		{
			get
			{
				// Every read checks IsOpen, so a manager that is closed but not yet discarded is
				// reopened and reconciled.
				if(m_scenarioComparisonManager == null)
					m_scenarioComparisonManager = NewScenarioComparisonManager();		// This doesn't actually open an existing comparison manager, this creates a new comparison manager.


				if(m_scenarioComparisonManager.IsOpen() == false)
				{
					Syrofen.Framework.Manager.IObjectListManager modelBasedDataManager = this.Project.ScenarioComparisonManager;
					// This cast throws if the project's comparison manager is not a
					// ScenarioComparisonElementManager; its transactional path is where the
					// manager is opened.
					Syrofen.Framework.Manager.ScenarioComparisonElementManager scenarioComparisonElementManager = (Syrofen.Framework.Manager.ScenarioComparisonElementManager)modelBasedDataManager;		

					m_scenarioComparisonManager.Open(this.Project.DomainDataSet, scenarioComparisonElementManager.TransactionalPath);

					// Reconciling runs after Open, so the reads of this property inside
					// ReconcileComparisons find the manager open and do not re-enter this block.
					this.ReconcileComparisons();
				}

				return m_scenarioComparisonManager;
			}
		}

		protected Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return this.Project.DomainDataSet;
			}
		}

		protected Syrofen.Framework.Application.IDomainProject2 Project
		{
			get
			{
				return (IDomainProject2)m_currentProject;
			}
		}

		protected ZoomToElementHandler ZoomToElementHandler
		{
			get
			{
				return this.m_zoomToElement;
			}
		}

		protected ISelectionInteraction SelectionInteraction
		{
			get
			{
				return this.m_selectionInteraction;
			}
		}

		protected ISelectionSetInteraction SelectionSetInteraction
		{
			get
			{
				return this.m_selectionSetInteraction;
			}
		}

		#endregion

		#region Private Methods
		private void ClearCaches()
		{
			m_alternativeSummaryUserControlModelMap = null;
			m_alternativeRecordUserControlModelMap = null;
			m_calcOptsUserControlModelMap = null;
			this.alternativeRecordUserControlModelMapComparisonID = 0;
		}

		private void ProjectManager_ProjectClosing(object aobject, ProjectEventArgs apea)
		{
			// Closing events for other projects are ignored.
			if(apea.Project != Project)
				return;

			// Listeners are told before the manager closes, so they can still use it while
			// handling the event.
			this.OnProjectClosing(apea);

			CloseScenarioComparisonManager();
		}

		private void CloseScenarioComparisonManager()
		{
			// Tests the field and not the property, because reading the property with no manager
			// would create and open one just to close it.
			if(m_scenarioComparisonManager != null)
			{
				this.ScenarioComparisonManager.Close();

				m_scenarioComparisonManager = null;
			}

			this.ClearCaches();
        }

		/// <summary>
		/// Makes the project's comparison elements and the manager's comparisons match, in two
		/// passes. The first pass works from the manager: it adds a project element for each
		/// comparison with no matching element and copies the comparison's label to it. The second
		/// pass works from the project: it adds a manager comparison for each unmatched element
		/// whose two scenarios still exist, copies the element's label to it and writes the new
		/// comparison ID back to the element.
		/// </summary>
		private void ReconcileComparisons()
		{
			IList scenarios = Project.ScenarioComparisonManager.Elements();

			Syrofen.Support.Support.HmIDCollection comparisons = this.ScenarioComparisonManager.ComparisonIDs();

			for (int i = 0; i < comparisons.Count; i++)
			{
				Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison = this.ScenarioComparisonManager.Comparison(comparisons[i]);

				bool found = false;
				foreach (Syrofen.Framework.Manager.ScenarioComparisonElement element in scenarios)
				{
					if (element.Id == comparison.ComparisonID)
					{
						// Example: comparison 4 in the manager uses scenarios 1 and 2, but element
						// 4 uses 1 and 3. The element becomes -1 and a new element (4, 1, 2) is
						// added. The second pass then creates a comparison for scenarios 1 and 3
						// if both still exist.
						if (element.ScenarioID1 != comparison.ScenarioID1 || 
						    element.ScenarioID2 != comparison.ScenarioID2)
						{
							// the comparison exists but the scenarios are out of sync.
							// set it to an invalid id so it is added again below.
							element.Id = -1; 
						}
						else
						{
							found = true;
						}

						break;
					}
				}

				if (!found)
				{
					Syrofen.Framework.Manager.ScenarioComparisonElement element = (Syrofen.Framework.Manager.ScenarioComparisonElement) this.Project.ScenarioComparisonManager.Add(new object[] { comparison.ComparisonID, comparison.ScenarioID1, comparison.ScenarioID2 });
                    element.Label = comparison.Label;
				}
			}
            
			// The list is read again so that the elements added in the first pass are included.
			scenarios = this.Project.ScenarioComparisonManager.Elements();

			foreach (Syrofen.Framework.Manager.ScenarioComparisonElement element in scenarios)
			{
				if (comparisons.IndexOf(element.Id) <= -1)
				{
					// An unmatched element whose scenarios no longer both exist is left unchanged
					// and gets no comparison.
					if (this.DomainDataSet.ScenarioManager.Exists(element.ScenarioID1) && this.DomainDataSet.ScenarioManager.Exists(element.ScenarioID2))
					{
						Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison = 
							this.ScenarioComparisonManager.Comparison(
							this.ScenarioComparisonManager.Add(element.ScenarioID1, element.ScenarioID2));

						element.Id = comparison.ComparisonID;
                        comparison.Label = element.Label;
					}
				}
			}
		}
		#endregion


	}
}
