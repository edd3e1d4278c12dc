/*
 * Runs the water distribution calculation on a repeating schedule for the active scenario and
 * tracks when the next run is due. Reset loads the interval in seconds, sets the first start to
 * now and clears cancellation. A polling caller then checks ShouldTriggerNextCompute, calls
 * StartNextCompute, and calls AdjustNextComputeTime to push the start time forward by whole
 * intervals. Before Reset runs, the interval is zero, so AdjustNextComputeTime just sets the start
 * time to now. A batch file beside the assembly turns on an extra energy-cost run and an external
 * post-calculation process.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.IO.IsolatedStorage;

namespace Syrofen.Water.Forms.Application.SCADA
{
	public class AutoComputeFormModel : SyrofenFormModel
	{
		#region Construction

		/// <summary>
		/// The parent form model is kept to run the compute command and to raise application change
		/// events.
		/// </summary>
		public AutoComputeFormModel(
			IApplicationModel applicationModel,
			IParentFormUIModel parentFormUIModel)
			: base("AutoComputeFormModel", applicationModel)
		{
			this.m_parentFormUIModel = parentFormUIModel;
		}

		#endregion

		#region Methods - General

		/// <summary>
		/// This only sets the flag; Reset clears it.
		/// </summary>
		public void CancelCompute()
		{
			IsCancellationPending = true;
		}

		public void Reset()
		{
			IScenarioManager scenarioManager = Project.ScenarioManager;
			IScenario activeScenario = (IScenario) scenarioManager.Element( scenarioManager.ActiveScenarioID );
			// The interval is read from the calculation options record linked to the active
			// scenario under the same options field name.
			int calculationOptionsID = activeScenario.CalculationOptionsID( CalculationOptionsFieldName );
			ICalculationOptionsManager calculationOptionsManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager( CalculationOptionsFieldName );

			IUnitizedField autoComputeIntervalField = ( IUnitizedField ) calculationOptionsManager.
				CalculationOptionsField( "LiveAutoType_AutoComputeInterval" );
			double autoComputeInterval =
				autoComputeIntervalField.GetDoubleValue( calculationOptionsID );
			Unit defaultUnit = UnitConversionManager.Current.UnitAt(
				UnitConversionManager.UnitIndex.Seconds );
			Unit autoComputeUnit = UnitConversionManager.Current.UnitAt(
				autoComputeIntervalField.WorkingUnitIndex );

			// The stored value is in the field's working unit, so it is converted to seconds; for
			// example 2 in minutes becomes 120.
			AutoComputeIntervalInSeconds = defaultUnit.ConvertFrom(
				autoComputeInterval,
				autoComputeUnit );
			NextStartDateTime = DateTime.Now;
			IsCancellationPending = false;
		}

		public void LockDownUserInterface()
		{
			ParentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this,
				ApplicationChangeType.ExecuteAutoComputeEnabledStateChanged, null );
		}

		public void UnlockUserInterface()
		{
			ParentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this,
				ApplicationChangeType.ExecuteAutoComputeDisabledStateChanged, null );
		}

		public void StartNextCompute()
		{
			// The flag is set before the command runs and cleared before the external process
			// starts, so that process runs after the flag is already false.
			IsComputeInProgress = true;

			try
			{
				ContextManager.Context = FeatureTrackingGUIDs.ScadaAutoCompute;
				ParentFormUIModel.ExecuteCommand( CommandType.CalculationWaterDistEnginesEPANET );
			}
			finally
			{
				// The finally block restores the context even if the command throws.
				ContextManager.ResetContext();
			}

			// The file check runs once, so the energy run and the post-calculation process both
			// follow the same result.
			bool shouldExecuteExtendedPostCalculationLogic = GetShouldExecuteExtendedPostCalculationLogic();

			if (shouldExecuteExtendedPostCalculationLogic)
			{
				ComputeEnergyCostsEngine();		
			}

			IsComputeInProgress = false;

			if (shouldExecuteExtendedPostCalculationLogic)
			{
				ExecutePostCalculationProcess();
			}
		}

		public void AdjustNextComputeTime()
		{
			if ( AutoComputeIntervalInSeconds <= 0 )
			{
				NextStartDateTime = DateTime.Now;
				return;
			}

			// Absolute value lets this handle a start time in the past or the future. With a 60 s
			// interval and a start 130 s overdue, 130/60 ≈ 2.17 plus 0.5 rounds to 3, so 180 s is
			// added and the next start is 50 s ahead. A start exactly on time gives 0.5, which
			// rounds to 1 interval.
			double elapsedIntervals = System.Math.Abs(
				GetTimeSpanUntilNextStart().TotalSeconds ) /
				AutoComputeIntervalInSeconds;

			if ( Double.IsNaN( elapsedIntervals ) )
			{
				NextStartDateTime = DateTime.Now;
				return;
			}

			double secondsBeyondInterval = System.Math.Round(
				elapsedIntervals + 0.5, // Include elapsed scan in count to avoid rounding too close to whole number intervals.
				0, MidpointRounding.AwayFromZero )
				* AutoComputeIntervalInSeconds;

			NextStartDateTime = NextStartDateTime.AddSeconds( secondsBeyondInterval );
		}
	
		public TimeSpan GetTimeSpanUntilNextStart()
		{
			return NextStartDateTime.Subtract( DateTime.Now );
		}

		public bool ShouldTriggerNextCompute()
		{
			return GetTimeSpanUntilNextStart().TotalSeconds <= 0;
		}	

		private void ComputeEnergyCostsEngine()
		{
			IScenarioManager scenarioManager = Project.ScenarioManager;
			IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);

			INumericalEngine energyEngine = Project.DomainDataSet.NumericalEngine("EnergyCostEngine");
			// An inactive result connection for the scenario is closed and then reopened before
			// the run.
			if (!energyEngine.ResultDataConnection.IsActive(activeScenario.Id))
			{
				energyEngine.ResultDataConnection.Close(activeScenario.Id);
				energyEngine.ResultDataConnection.Open(activeScenario.Id);
			}

			IModelingElement proj = Project.DomainDataSet.ScenarioManager.Element(activeScenario.Id);

			// The engine takes a collection, so the one scenario element is wrapped in one.
			ModelingElementCollection scenarios = new ModelingElementCollection();
			scenarios.Add(proj);
			try
			{
				// Any exception from the energy run is swallowed, so the compute continues to its
				// post-calculation step.
				energyEngine.Run(scenarios);
			}
			catch
			{
			}
		}

		#endregion

		#region Methods - Post Calculation Process

		private bool GetShouldExecuteExtendedPostCalculationLogic()
		{
			// Only whether the batch file exists decides the extra logic, not what it contains.
			return File.Exists(GetSCADAPostCalculationProcessPath());	
		}

		private void ExecutePostCalculationProcess()
		{
			try
			{
				string fullPathWithFileName = GetSCADAPostCalculationProcessPath();
				if (File.Exists(fullPathWithFileName))
				{
					ProcessStartInfo psi = new ProcessStartInfo(fullPathWithFileName);
					psi.CreateNoWindow = false;
					psi.UseShellExecute = false;
					psi.RedirectStandardOutput = false;
					// The process is started and not waited on, and any failure is swallowed.
					Process.Start(psi);
				}
			}
			catch
			{
			}
		}

		private string GetSCADAPostCalculationProcessPath()
		{
			// The batch file is looked up in the directory of the executing assembly.
			string assemblyFullName =
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string fileName = "SCADAPostCalculationProcess.bat";
			return Path.Combine(assemblyFullName, fileName);	
		}

		#endregion

		#region Properties				

		/// <summary>
		/// Only CancelCompute sets this flag, and only Reset clears it.
		/// </summary>
		public bool IsCancellationPending
		{
			get;
			private set;
		}

		public bool IsComputeInProgress
		{
			get;
			private set;
		}

		private IDomainProject Project { get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; } }

		private IParentFormUIModel ParentFormUIModel { get { return m_parentFormUIModel; } set { m_parentFormUIModel = value; } }

		private string CalculationOptionsFieldName { get { return "EpaNetEngine"; } }

		private DateTime NextStartDateTime { get { return m_nextStartDateTime; } set { m_nextStartDateTime = value; } }

		private double AutoComputeIntervalInSeconds { get { return m_autoComputeIntervalInSeconds; } set { m_autoComputeIntervalInSeconds = value; } }


		#endregion

		#region Member Data



		private IParentFormUIModel m_parentFormUIModel;
		private double m_autoComputeIntervalInSeconds;
		private DateTime m_nextStartDateTime;

		#endregion
	}
}
