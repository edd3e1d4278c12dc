/*
 * Abstract base for form models that compute and show a curve for one element, with results taken
 * at time steps the user picks. Subclasses supply the element editor model, a factory for the
 * graph model, the element types that can be picked in the drawing, and the flow value. The base
 * maps the selected list indices to times, runs the graph model's compute, and keeps the resulting
 * table model. It also remembers the indices of the last successful compute, so a report can be
 * built from them. Drawing selection goes through the feature manager and notifications on the
 * application event channel.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components.Curves;
using Steema.TeeChart;
using Steema.TeeChart.Export;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public abstract class GeneralCurveSingleElementEditorFormModelBase : SyrofenFormModel
	{
		/// <summary>
		/// Created on first access to TimeRangeListViewModel and disposed in Dispose; it turns list
		/// indices into time values for both compute and reporting.
		/// </summary>
		private MultipleSelectTimeRangeListViewEditorModel m_listViewTimeRange = null;
		private GeneralCurveElementBase m_currentElement;
		private IFeatureManager m_featureManager;
		private string m_stringNumericalEngineTypeName;
		/// <summary>
		/// Table of results built from a graph model; after each successful compute the old one is
		/// disposed and replaced, and after a failed compute it is null.
		/// </summary>
		private ITableEditorModel m_tableGeneralCurve;
		/// <summary>
		/// Holds list indices, not times, from the last successful compute; null means there is
		/// nothing to report.
		/// </summary>
		private int[] m_intLastComputedTimeSteps;

		public abstract GeneralCurveSingleElementEditorModelBase SingleElementEditorModel { get; }
		abstract protected GeneralCurveGraphModelBase NewGeneralCurveGraphModel();
		public abstract string SelectInDrawingLabel { get; }
		abstract protected int[] ElementTypeIds { get; }
		abstract protected double Flow { get; }

		/// <summary>
		/// The numerical engine type name is read once here from the active scenario, so
		/// NumericalEngine keeps using this value for the life of the form model.
		/// </summary>
		public GeneralCurveSingleElementEditorFormModelBase(string name,IApplicationModel aapplicationModel, GeneralCurveElementBase currentElement, IFeatureManager featureManager) : base(name,aapplicationModel)
		{
			m_currentElement = currentElement;
			m_featureManager = featureManager;

			int activeScenarioId = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario currentScenario = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.Element(activeScenarioId) as IScenario;
			m_stringNumericalEngineTypeName = currentScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
		}

		#region SyrofenFormModel Members
		/// <summary>
		/// Builds a first table model from a fresh graph model, so GeneralCurveTableModel is set
		/// before any compute has run.
		/// </summary>
		public override void Begin()
		{
			base.Begin();
			GeneralCurveGraphModelBase graphModel = NewGeneralCurveGraphModel();
			m_tableGeneralCurve = new GeneralCurveTableEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, graphModel, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, "GeneralCurveResultsTable");
		}

		/// <summary>
		/// Disposes the change in the status of the application.
		/// </summary>
		public override void End()
		{
			// Re-enables the owner window and raises a Progress notification before the base
			// teardown.
			FormLibrary.EnableOwnerWindow(DomainApplicationModel.UserInterface.OwnerWindow);
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Progress);
			base.End();
		}
		#endregion

		/// <summary>
		/// Converts the selected indices to times with GetTimeSteps and asks a new graph model to
		/// compute for the current element with Flow and its NumberOfIntervals. For example,
		/// indices {0, 2} pass the times at those list positions, and on success
		/// LastComputedTimeSteps becomes {0, 2}. On failure the stored indices and the table are
		/// cleared, so CanReport returns false and null is returned.
		/// </summary>
		public virtual IGraphModel Compute(int[] selectedTimes)
		{
			StartCompute();
			try
			{
				GeneralCurveGraphModelBase graphModel = NewGeneralCurveGraphModel();
				if (graphModel.Compute(CurrentElement.ElementId, Flow, CurrentElement.NumberOfIntervals, GetTimeSteps(selectedTimes)))
				{
					LastComputedTimeSteps = selectedTimes;
					// The previous table is disposed before a new one is built from the graph
					// model that was just computed.
					if(m_tableGeneralCurve != null)
						m_tableGeneralCurve.Dispose();
					m_tableGeneralCurve = new GeneralCurveTableEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, graphModel, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, "GeneralCurveResultsTable");
					return graphModel;
				}
				else
				{
					LastComputedTimeSteps = null;
					if(m_tableGeneralCurve != null)
						m_tableGeneralCurve.Dispose();
					m_tableGeneralCurve = null;
					return null;
				}
			}
			finally
			{
				// Runs even if the compute throws, so the Progress notification is always sent;
				// the owner window is then disabled.
				EndCompute();
				FormLibrary.DisableOwnerWindow(base.ApplicationModel.UserInterface.OwnerWindow);
			}
		}

		public bool CanReport()
		{
			// True only after a successful compute, because a failed compute sets the indices back
			// to null.
			return LastComputedTimeSteps != null;
		}

		public GeneralCurveSingleElementReportFormModel NewGeneralCurveReportFormModel(MeasureStringDelegate measureStringDelegate, TChart graph, IGraphModel graphModel, ITableEditorModel graphData)
		{
			// The report receives the indices of the last compute together with the shared time
			// range list model, which it needs to map those indices back to times.
			return new GeneralCurveSingleElementReportFormModel(DomainApplicationModel, SingleElementEditorModel.ElementLabel, measureStringDelegate, SingleElementEditorModel, graph, graphModel, graphData, LastComputedTimeSteps, this.TimeRangeListViewModel);
		}

		public override void Dispose()
		{
			// Releases the table and time range list models before the base disposal.
			if(m_tableGeneralCurve != null)
				m_tableGeneralCurve.Dispose();
			if(m_listViewTimeRange != null)
				m_listViewTimeRange.Dispose();
			m_listViewTimeRange = null;

			base.Dispose();
		}

		#region Selection related methods

		/// <summary>
		/// Notifies observer that elements can be selected in the drawing area.
		/// </summary>
		public void StartSelection()
		{
			base.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,ApplicationChangeType.StartDrawingSelection);
		}

		/// <summary>
		/// Notifies observer that elements can no longer be selected in the drawing area.
		/// </summary>
		public void EndSelection()
		{
			base.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,ApplicationChangeType.EndDrawingSelection);
		}

		/// <summary>
		/// Allows the user to select an element of the supported types in the drawing.
		/// </summary>
		public ISinglePick NewSinglePick()
		{
			// The pick writes the chosen element's id into the "ElementId" field of the editor
			// model at its current position, and is limited to the types in ElementTypeIds.
			return new SelectionSinglePick(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, SingleElementEditorModel, "ElementId", SingleElementEditorModel.Position, ElementTypeIds);
		}

		/// <summary>
		/// Starts a new single pick in the drawing.
		/// </summary>
		public void DoSinglePick(ISinglePick singlePick)
		{
			// Announces that drawing selection has started, then clears the current selection so
			// the pick starts from an empty set, then hands over to the feature manager with a
			// prompt.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
			ClearSelection();
			FeatureManager.DoSinglePick(singlePick, false, "Select entity:");
		}
		
		/// <summary>
		/// Notify observers that element selection has finished.
		/// </summary>
		public void SelectionEnded()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
			// After selection ends, an UpdateProjectUI notification is also sent so the project UI
			// refreshes.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UpdateProjectUI);
		}

		#endregion
		
		#region Compute
		/// <summary>
		/// Notify observers that a compute is in progress.
		/// </summary>
		public void StartCompute()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UpdateProjectUI);
		}

		/// <summary>
		/// Notifies that a compute has ended.
		/// </summary>
		public void EndCompute()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Progress);
		}
		#endregion

		#region Public Properties
		public NumericFormatter NumericFormatterFor(string formatterName)
		{
			// Looks up the formatter by name in the current numeric presentation manager.
			return CurrentNumericPresentationManager[formatterName];
		}

		public MultipleSelectTimeRangeListViewEditorModel TimeRangeListViewModel
		{
			get 
			{
				// Created on first use and then reused, so compute and reporting share the same
				// index-to-time mapping.
				if(m_listViewTimeRange == null)
					m_listViewTimeRange = NewTimeRangeListViewEditorModel();

				return m_listViewTimeRange;
			}
		}

		public GeneralCurveElementBase CurrentElement
		{
			get{return m_currentElement;}
		}

		public IFeatureManager FeatureManager
		{
			get{return m_featureManager;}
		}

		public virtual INumericalEngine NumericalEngine
		{
			get
			{
				// Looked up from the domain dataset on every access, using the type name stored at
				// construction.
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.NumericalEngine(NumericalEngineTypeName);
			}
		}

		public WaterNumericalEngineProgressAdapter NumericalEngineProgress
		{
			// Returns a new adapter on every access.
			get{return NewNumericalEngineProgressAdapter();}
		}

		public object OwnerWindow
		{
			get{return base.ApplicationModel.UserInterface.OwnerWindow;}
		}
		
		public ITableEditorModel GeneralCurveTableModel
		{
			get{return m_tableGeneralCurve;}
		}
		public string SelectInDrawingTitle
		{
			get{return TextManager.Current["SelectInDrawingTitle", new string[]{}];}
		}
		#endregion Public Properties

		#region Helpers
		protected void SetGeneralCurveTableModel(ITableEditorModel tableModel)
		{
			// Replaces the table reference without disposing the one it held before.
			m_tableGeneralCurve = tableModel;
		}

		/// <summary>
		/// Returns an array of the same length, with the time for each index; for example, indices
		/// {1, 3} give the times at list positions 1 and 3, and an empty input gives an empty
		/// array.
		/// </summary>
		protected int[] GetTimeSteps(int[] selectedIndices)
		{
			int[] steps = new int[selectedIndices.Length];
			for (int i=0; i < selectedIndices.Length; i++)
			{
				steps[i] = TimeRangeListViewModel.GetTimeAt(selectedIndices[i]);
			}
			return steps;
		}

		/// <summary>
		/// Virtual so that a subclass can supply a different manager to back the time range list.
		/// </summary>
		virtual protected TimeRangeElementManager NewTimeRangeElementManager()
		{
			return new TimeRangeElementManager(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
		}

		protected MultipleSelectTimeRangeListViewEditorModel NewTimeRangeListViewEditorModel()
		{
			return new MultipleSelectTimeRangeListViewEditorModel(NewTimeRangeElementManager(), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
		}

		/// <summary>
		/// Set up the progress adapter for the Numerical Engine Computations
		/// </summary>
		protected WaterNumericalEngineProgressAdapter NewNumericalEngineProgressAdapter() 
		{
			return new WaterNumericalEngineProgressAdapter(NumericalEngine);
		}

		protected void ClearSelection()
		{
			// Passing an empty selection collection clears whatever is currently selected in the
			// drawing.
			FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, new SelectionSetItemCollection(), true);
		}
		#endregion
		
		#region Properties
		protected int[] LastComputedTimeSteps
		{
			get{return m_intLastComputedTimeSteps;}
			set{m_intLastComputedTimeSteps = value;}
		}

		protected string NumericalEngineTypeName
		{
			get{return m_stringNumericalEngineTypeName;}
		}
		#endregion
	}
}
