/*
 * Provides the shared model for forms that plot curves of one pump element within the project that
 * was open when the form was created. The constructor subscribes to scenario changes and passes
 * each one on through the ScenarioChanged event; Dispose unsubscribes. The graph model comes
 * lazily from the subclass factory and is dropped by Reset and Dispose, so the next access builds
 * a new one. CanGraph runs a chain of checks on project, element, scenario results, pump
 * definition and active state before asking the graph model whether it has a series. Other members
 * read the active scenario's time and label and format speed factors.
 */
using System;
using System.Collections;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public abstract class CurvePlotViewerFormModelBase : SyrofenFormModel
	{
		private ICurvePlotGraphModel m_graphModelCurve;
		private int m_elementId;
		private ScenarioAnimationOptionsControlModel m_controlModelNewScenarioAnimationOptions;
		private IProject m_associatedProject;
		private IDictionary m_projectToScenarioLabel;
		private IProgressIndicator m_progressIndicator;
		public event ScenarioManagerChangeHandler ScenarioChanged;
		public abstract string FormTitle { get; }
		public abstract string GraphTitle { get; }
		public abstract string IconName { get; }
		protected abstract ICurvePlotGraphModel NewCurvePlotGraphModel();
		protected abstract string ElementLabel { get; }
		/// <summary>
		/// The project open at this moment is kept as PumpCurveProject, and CanGraph refuses every
		/// scenario once another project becomes current.
		/// </summary>
		public CurvePlotViewerFormModelBase(int elementId, IApplicationModel aapplicationModel, IProgressIndicator aprogressIndicator)
			: base("CurvePlotViewerFormModel", aapplicationModel)
		{
			this.m_elementId = elementId;
			base.DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(this.ScenarioEventChannel_ScenarioChanged);
			this.m_associatedProject = base.DomainApplicationModel.ProjectManager.CurrentProject;
			this.m_progressIndicator = aprogressIndicator;
		}
		/// <summary>
		/// The unitless value is shown through the current project's ProportionatedFoot formatter,
		/// so its display precision follows that project's settings.
		/// </summary>
		public string FormatRelativeSpeedFactor(double relativeSpeedFactor)
		{
			NumericConversionHandler numericConversionHandler = new NumericConversionHandler(Unit.UnitlessUnit, base.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ProportionatedFoot)]);
			return numericConversionHandler.ViewStringFromStorageDouble(relativeSpeedFactor);
		}
		/// <summary>
		/// Returns "0.00" when the active scenario has no results or its active time step is
		/// outside the stored steps. Otherwise it opens the result connection if needed and formats
		/// the step's seconds, truncated to an int, e.g. 3600.7 becomes 3600 before conversion.
		/// </summary>
		public string GetCurrentScenarioTime()
		{
			IDomainProject domainProject = (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
			int activeScenarioID = domainProject.ScenarioManager.ActiveScenarioID;
			IScenario scenario = (IScenario) domainProject.ScenarioManager.Element(activeScenarioID);
			string activeNumericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			INumericalEngine numericalEngine = domainProject.DomainDataSet.NumericalEngine(activeNumericalEngineTypeName);
			if (!numericalEngine.ResultDataConnection.HasResults(activeScenarioID))
			{
				return "0.00";
			}
			if (!numericalEngine.ResultDataConnection.IsActive(activeScenarioID))
			{
				numericalEngine.ResultDataConnection.Open(activeScenarioID);
			}
			double[] array = numericalEngine.ResultDataConnection.TimeStepsInSeconds(activeScenarioID);
			int activeTimeStep = scenario.ActiveTimeStep;
			if (activeTimeStep <= -1 || activeTimeStep >= array.Length)
			{
				return "0.00";
			}
			return Syrofen.Support.Library.StringLibrary.ConvertSecondsToHourMinuteSecondString((int)array[activeTimeStep]);
		}
		public bool IsPumpCurveProject(IProject project)
		{
			return this.PumpCurveProject == project;
		}
		public override void Dispose()
		{
			// A new delegate instance still unsubscribes, because delegates compare equal when
			// their target and method match.
			base.DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(this.ScenarioEventChannel_ScenarioChanged);
			this.m_graphModelCurve = null;
			this.m_controlModelNewScenarioAnimationOptions = null;
			base.Dispose();
		}
		/// <summary>
		/// Only the graph model is cleared; the next CurvePlotGraphModel access calls
		/// NewCurvePlotGraphModel again with the new progress indicator in place.
		/// </summary>
		public void Reset(IProgressIndicator aprogressIndicator)
		{
			this.m_graphModelCurve = null;
			this.m_progressIndicator = aprogressIndicator;
		}
		public virtual bool CanGraph(int scenarioId)
		{
			// Scenario ids below 1 are rejected before any lookup.
			if (scenarioId < 1)
			{
				return false;
			}
			if (this.PumpCurveProject != base.DomainApplicationModel.ProjectManager.CurrentProject)
			{
				return false;
			}
			// The element may be a standard pump or a variable speed pump battery; each has its
			// own manager and definition field below.
			IDomainElementManager domainElementManager = ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
			IDomainElementManager vspbElementManager = ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager);
			if (!domainElementManager.Exists(this.ElementId) && !vspbElementManager.Exists(this.ElementId))
			{
				return false;
			}
			IScenario scenario = (base.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
			INumericalEngine numericalEngine = ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
			// Results are checked with the engine that the scenario has active for its result
			// records.
			if (!numericalEngine.ResultDataConnection.HasResults(scenarioId))
			{
				return false;
			}
			IField isActiveField = domainElementManager.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 59);
			object obj = null;
			IField definitionField = domainElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical");
			// The existence check above ensures one of these two branches runs.
			if (domainElementManager.Exists(this.ElementId))
			{
				obj = definitionField.GetValue(this.ElementId);
			}
			else if (vspbElementManager.Exists(this.ElementId))
			{
				definitionField = vspbElementManager.DomainElementField("Physical_VspbDefinition", "Physical");
				obj = definitionField.GetValue(this.ElementId);
			}
			// A pump or battery without a definition cannot be graphed, so it is rejected before
			// the unboxing cast.
			if (obj == null || obj == DBNull.Value)
			{
				return false;
			}
			IModelingElementManager modelingElementManager = ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
			// The definition id must also name an existing pump definition.
			if (!modelingElementManager.Exists((int)obj))
			{
				return false;
			}
			if (!(bool)isActiveField.GetValue(this.ElementId))
			{
				return false;
			}
			// This last check builds the graph model if it does not exist yet, so CanGraph can
			// call NewCurvePlotGraphModel.
			if (this.CurvePlotGraphModel.HasCurvePlotGraphSeriesModel || this.CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
			{
				return true;
			}
			return false;
		}
		public void ResetTimeStep()
		{
			IDomainProject domainProject = (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
			IScenario scenario = (IScenario)domainProject.ScenarioManager.Element(domainProject.ScenarioManager.ActiveScenarioID);
			// Sets the active scenario back to its first time step.
			scenario.ActiveTimeStep = 0;
		}
		public void StopAnimation()
		{
			// Stopping is signalled only as a ProjectChanged notification.
			base.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectChanged);
		}
		public IScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return base.DomainApplicationModel.ScenarioEventChannel;
			}
		}
		public IProjectEventChannel ProjectEventChannel
		{
			get
			{
				// The project manager itself serves as the project event channel.
				return base.DomainApplicationModel.ProjectManager;
			}
		}
		public virtual IDomainProject CurrentProject
		{
			get
			{
				return (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
			}
		}
		public ICurvePlotGraphModel CurvePlotGraphModel
		{
			get
			{
				if (this.m_graphModelCurve == null)
				{
					this.m_graphModelCurve = this.NewCurvePlotGraphModel();
				}
				return this.m_graphModelCurve;
			}
		}
		public ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
		{
			get
			{
				if (this.m_controlModelNewScenarioAnimationOptions == null)
				{
					this.m_controlModelNewScenarioAnimationOptions = (ScenarioAnimationOptionsControlModel)((GraphicalApplicationModel)base.DomainApplicationModel).EditorFormModelFactory.NewScenarioAnimationOptionsControlModel();
				}
				return this.m_controlModelNewScenarioAnimationOptions;
			}
		}
		public virtual string ScenarioLabel
		{
			get
			{
				// With no current project, or one that is closed, the label is an empty string.
				if (base.DomainApplicationModel.ProjectManager.CurrentProject != null && base.DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
				{
					int activeScenarioID = ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID;
					// The scenario Label field is looked up once for each project and kept, so
					// projects opened later each get their own entry.
					if (!this.ProjectToScenarioLabelField.Contains(base.DomainApplicationModel.ProjectManager.CurrentProject))
					{
						this.ProjectToScenarioLabelField.Add(base.DomainApplicationModel.ProjectManager.CurrentProject, ((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0));
					}
					return (string)((IField)this.ProjectToScenarioLabelField[base.DomainApplicationModel.ProjectManager.CurrentProject]).GetValue(activeScenarioID);
				}
				return string.Empty;
			}
		}
		protected int ElementId
		{
			get
			{
				return this.m_elementId;
			}
		}
		protected IProject PumpCurveProject
		{
			get
			{
				return this.m_associatedProject;
			}
		}
		protected IProgressIndicator ProgressIndicator
		{
			get
			{
				return this.m_progressIndicator;
			}
		}
		protected IDictionary ProjectToScenarioLabelField
		{
			get
			{
				if (this.m_projectToScenarioLabel == null)
				{
					// Created on first use as a Hashtable with room for five projects before it
					// grows.
					this.m_projectToScenarioLabel = new Hashtable(5);
				}
				return this.m_projectToScenarioLabel;
			}
		}
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			this.OnScenarioChanged(sender, e);
		}
		private void OnScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			// With no subscribers the change is dropped without raising anything.
			if (this.ScenarioChanged != null)
			{
				this.ScenarioChanged(sender, e);
			}
		}
	}
}
