using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.NumericalEngine.Criticality
{
	public partial class CriticalityEngineAdapterImpl : IdahoDomainEngineAdapterImpl
	{
		/// <summary>
		/// Defaults cover the whole simulation window as the failure window, with 0.3 as the
		/// satisfied-demand fraction and 20 as the minimum pressure; callers may override each
		/// before the engine runs.
		/// </summary>
		public CriticalityEngineAdapterImpl(String outputCriticalityFileName)
		{
			m_outputCriticalityFileName = outputCriticalityFileName;
			m_CriticalityScope = CriticalityScope.Criticality_Segments; // default
			// -1 stands for the whole simulation window, resolved in InitializeCriticality.
			m_FailureDuration = -1; // default
			m_FailureStartTime = -1; // default
			m_IsRunHydraulicEngine = true;
			m_IsBasedOnValving = false;
			m_IsCloseAllPipes = true;
			m_SatisfiedPercent = 0.3;
			m_MinRequiredPressure = 20;
			// -1 stands for no selection set.
			m_SelectionSetID = -1;
		}

		public void SetSimulationDuration(int duration)
		{
			Module1.ENsettimeparam(CalculationOption.EN_DURATION, duration);
		}

		/// <summary>
		/// This function saves the current hydraulic condition to a temporary file as to memory.
		/// It copies the flow, head, setting, status, quality, reaction state of all elements
		/// to a scratch (i.e. temporary) binary file
		/// </summary>
		public void SaveCurrentHydraulicConditions()
		{
			TestEngineErrorCode(Module1.ENsaveCurrenthyd());
		}

		/// <summary>
		/// This funciton restores an old hydraulic condition saved to memory by ENsaveCurrenthyd().
		/// It copies the flow, head, setting, status, quality, reaction state of all elements
		/// from a scratch (i.e. temporary) file.
		/// </summary>
		public void RestoreOldHydraulicConditions()
		{
			TestEngineErrorCode(Module1.ENrestoreOldTohyd());
		}

		/// <summary>
		/// Reset Current simulation hydraulic time when criticality analysis engine is done
		/// </summary>
		/// <param name="newVal"></param>
		public void SetCurrentHydraulicTime(int newVal)
		{
			TestEngineErrorCode(Module1.ENSetCurrentHydraulicTime(newVal));
		}

		/// <summary>
		/// Water Distribution system accumulate Volume calculations, a side implementation product for Criticality Analysis Engine
		/// </summary>
		/// <param name="timestep">value for the time step</param>

		public void CalculateAccumulateVolume(Int32 code, Int32 timestep)
		{
			TestEngineErrorCode(Module1.ENCalculateAccumulateVolume(code, timestep));
		}

		/// <summary>
		/// Initialize a hydraulic model accumulate volume array;
		/// </summary>

		public void initializeAccumulateVolumeArray(Int32 code)
		{
			TestEngineErrorCode(Module1.ENinitializeAccumulateVolumeArray(code));
		}

		/// <summary>
		/// Return the total System Volume/Demanded Volume that Engine has accumulated or the result from Engine;
		/// </summary>
		/// <param name="systemVolume">double pointer, dynamic memery from the Adapter to Engine</param>

		public unsafe void getSystemVolume(Int32 code, Double* systemVolume)
		{
			TestEngineErrorCode(Module1.ENgetSystemVolume(code, systemVolume));
		}

		/// <summary>
		/// Hydraulic (or existing hydraulics) + new outage basic demands CaculationEngine
		/// This is to call CaculationEngine from Water Distribution main code
		/// </summary>
		public void SetDisconnectedNodesDemandAs0(
			[MarshalAs(UnmanagedType.U1)]
			bool IsCheck)
		{
			TestEngineErrorCode(Module1.ENSetDisconnectedNodesDemandAs0(IsCheck));
		}

		/// <summary>
		/// This go with the function Set0DemandToDisconnectedNodes, This is to call CaculationEngine from Water Distribution main code
		/// </summary>
		public void UpdateDemands()
		{
			TestEngineErrorCode(Module1.ENUpdateDemands());
		}

		/// <summary>
		/// This function is used to define the nodes count in the demand driven study.
		/// The IDs for external water network model will always start from 1,2,3,4,......
		/// But IDs for EMPower(CIP) model will usually start from a random number
		/// So the Engine needs to know how many nodes are in the current model each time before sovling;
		/// </summary>
		/// <param name="Nodecount">The nodes count number</param>
		public void SetPddNodescount(Int32 Nodecount)
		{
			Module1.ENsetPddNodescount(Nodecount);
		}

		/// <summary>
		/// This function is for: close critically engine
		/// </summary>
		public void CloseCriticalityEngine()
		{
			// The order matters: demand zeroing and the engine flags are reset before the
			// hydraulic engine closes, and results are written last so the file holds every
			// statistic added so far.
			string fileName = null;
			SetDisconnectedNodesDemandAs0(false);
			Module1.ENCriticalityRestoreFlags();
			CloseHydraulicEngine();
			fileName = this.m_outputCriticalityFileName;
			SaveCriticalityResults(fileName);
		}

		/// <summary>
		/// To retrieve the current iteration number of of the criticality engine
		/// </summary>
		public Int32 GetNextIteration()
		{
			Int32 iteration = 0;
			iteration = m_interationCount;
			return iteration;
		}

		public void SetFailureStartTime(Int32 failureStartTime)
		{
			m_FailureStartTime = failureStartTime;
		}

		public void SetFailureDuration(Int32 failureDuration)
		{
			m_FailureDuration = failureDuration;
		}

		public CriticalityResults criticalityResults
		{
			get
			{
				return m_CriticalityResults;
			}
			set
			{
				m_CriticalityResults = value;
			}
		}

		public CriticalityScope criticalityScope
		{
			get
			{
				return m_CriticalityScope;
			}
			set
			{
				m_CriticalityScope = value;
			}
		}

		public bool isCloseAllPipes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_IsCloseAllPipes;
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_IsCloseAllPipes = value;
			}
		}

		public bool isRunHydraulicEngine
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_IsRunHydraulicEngine;

			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_IsRunHydraulicEngine = value;
			}
		}

		public bool isBasedOnValving
		{

			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_IsBasedOnValving;
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_IsBasedOnValving = value;
			}
		}

		public double satisfiedDemandPercent
		{

			get
			{
				return m_SatisfiedPercent;
			}

			set
			{
				m_SatisfiedPercent = value;
			}
		}

		public double minRequiredPressure
		{
			get
			{
				return m_MinRequiredPressure;
			}
			set
			{
				m_MinRequiredPressure = value;
			}
		}

		public int selectionSetID
		{
			get
			{
				return m_SelectionSetID;
			}
			set
			{
				m_SelectionSetID = value;
			}
		}

		public IDomainDataSet domainDataSet
		{
			get
			{
				return m_DomainDataSet;
			}
			set
			{
				m_DomainDataSet = value;
			}
		}

		public int CriticalityStudyId
		{
			get
			{
				return m_intCriticalityStudyId;
			}
			set
			{
				m_intCriticalityStudyId = value;
			}
		}

		public int CriticalitySegmentNumber
		{
			get { return m_criticalitySegmentNumber; }
		}

		public int ActiveScenarioID
		{
			get
			{
				return m_ActiveScenarioID;
			}
			set
			{
				m_ActiveScenarioID = value;
			}
		}

		public CriticalityResults ReadCriticalityData(string outputFileName)
		{
			CriticalityReaderWriter reader = null;
			IStorageManager storageManager = null;
			CriticalityResults results = null;

			IStorageWriteContext storageWriteContext = null;
			storageWriteContext = new StorageWriteContext(Syrofen.Support.Support.StorageFormat.BinaryFormatter, new Version("1.0.0.0"), string.Empty);

			reader = new CriticalityReaderWriter();
			reader.Open(outputFileName);

			storageManager = reader.get_StorageManater();
			storageManager.Read(reader);

			results = reader.get_Result();

			storageManager.Close();
			reader.Close();

			reader = null;
			storageManager = null;
			return results;
		}

		private void SaveCriticalityStartConditions()
		{
			// Steps the hydraulic simulation until the failure start time and snapshots the state
			// there, so that each failure scenario can restart from the same conditions.
			do
			{
				if (isRunHydraulicEngine)
				{
					RunSingleHydraulicTimeStep();
				}

				// With both the failure start and the simulation start at zero there is nothing to
				// advance through, so the initial state is saved at once.
				if (m_FailureStartTime == m_simulationStartTime && m_simulationStartTime == 0)
				{
					SaveCurrentHydraulicConditions();
					break;
				}
				else
				{
					var timeStep = GetNextHydraulicTimeStep();
					// For a steady-state run (duration 0) m_CurrentTime is not advanced here and
					// stays at the 0 set by InitializeCriticality.
					if (m_simulationDuration > 0)
					{
						m_CurrentTime = GetCurrentHydraulicTime();
					}

					// Saving happens on every step at or past the failure start, so the snapshot
					// that is kept is from the last step before the loop leaves.
					if (m_CurrentTime >= m_FailureStartTime && m_simulationDuration > 0) // Valve closure starts before simulation ends.
					{
						SaveCurrentHydraulicConditions();
					}

					// A non-positive time step ends the simulation; without this break the loop
					// could spin forever when the failure start lies past the end.
					if (timeStep <= 0) // Sim is over - don't go any further.
						break;
				}
			} while (m_CurrentTime < m_FailureStartTime);
			
			// A steady-state run still needs a saved state to restore, because the loop above may
			// break before reaching a save.
			if (m_simulationDuration == 0)
			{
				SaveCurrentHydraulicConditions();
			}
		}

		private void InitializeCriticality()
		{
			// Engine flags are cached here and put back by ENCriticalityRestoreFlags in
			// CloseCriticalityEngine, so the two calls must stay paired.
			Module1.ENCriticalityCacheFlags();

			m_simulationDuration = SimulationDuration;
			m_simulationStartTime = SimulationStartTime;

			// For a steady-state run there is no failure window; -1 marks both bounds as unused.
			if (m_simulationDuration == 0)
			{
				m_FailureStartTime = -1;
				m_FailureStopTime = -1;
				m_CurrentTime = 0;
			}
			else
			{
				// The failure window is clamped into the simulation. Example: start 3600, duration
				// 7200, failure start 0, failure duration 14400 gives failure start 3600 and stop
				// 10800, not 14400.
				if (m_simulationStartTime > m_FailureStartTime)
				{
					m_FailureStartTime = m_simulationStartTime;
				}

				m_FailureStopTime = m_FailureStartTime + (m_FailureDuration < 0 ? m_simulationDuration : m_FailureDuration);

				if (m_simulationDuration + m_simulationStartTime < m_FailureStopTime)
				{
					m_FailureStopTime = m_simulationDuration + m_simulationStartTime;
				}

				// The engine's duration is cut to the failure stop time so no time steps are run
				// after the failure ends.
				if (m_simulationDuration > m_FailureStopTime)
				{
					m_simulationDuration = m_FailureStopTime;
					SetSimulationDuration(m_simulationDuration);
				}
			}
		}

		private void SaveCriticalityResults(string outputFileName)
		{
			CriticalityReaderWriter writer = null;
			IStorageManager storageManager = null;

			IStorageWriteContext storageWriteContext = null;
			// Results are written in BinaryFormatter storage format, so ReadCriticalityData must
			// read them back with a matching reader.
			storageWriteContext = new StorageWriteContext(Syrofen.Support.Support.StorageFormat.BinaryFormatter, new Version("1.0.0.0"), string.Empty);

			writer = new CriticalityReaderWriter(m_CriticalityResults);
			writer.Open(outputFileName);

			storageManager = writer.get_StorageManater();
			storageManager.Register(writer);
			storageManager.Write(storageWriteContext);

			storageManager.Close();
			writer.Close();

			writer = null;
			storageManager = null;
		}

		private void ControlInterations(
			CriticalityStatisticsResult statisticsResults)
		{
			// Each statistics result added here advances the iteration count that GetNextIteration
			// reports.
			m_CriticalityResults.Add_StatisticsResult(statisticsResults);
			m_interationCount++;
		}

		private CriticalityScope m_CriticalityScope;
		private HmIDCollection m_linkElements;
		private HmIDCollection m_segmentElements;

		private double m_SatisfiedPercent;
		private bool m_IsRunHydraulicEngine;
		private bool m_IsBasedOnValving;
		private bool m_IsCloseAllPipes;
		private double m_MinRequiredPressure;
		private Int32 m_SelectionSetID;
		private double m_systemDemandedVolume;
		private bool m_IsSatisfied;

		private int m_simulationDuration;
		private int m_simulationStartTime;
		private int m_FailureDuration;
		private int m_FailureStartTime;
		private int m_CurrentTime;
		private int m_FailureStopTime;
		private Int32 m_interationCount;

		private CriticalityResults m_CriticalityResults;
		private String m_outputCriticalityFileName;

		private IField m_pipesCollectionField;
		private IDomainDataSet m_DomainDataSet;

		private int m_criticalitySegmentNumber;
		private int m_intCriticalityStudyId;
		private Int32 m_ActiveScenarioID;
	}
}
