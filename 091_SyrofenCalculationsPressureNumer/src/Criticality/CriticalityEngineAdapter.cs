/*
 * Wraps a CriticalityEngineAdapterImpl behind the IWaterCriticalityEngineAdapter interface and
 * forwards nearly every call and property to it unchanged. Open builds a fresh implementation on
 * each call and gives it the output criticality file name from the constructor. It then replays
 * the cached licensing info and license key before handing over the open arguments. Licensing
 * values are the only state kept here, so they can be set before or after Open. Every other member
 * dereferences the implementation and so needs Open to have run first.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.LicensingFacade;
using Syrofen.Domain;
using Syrofen.Support.Support;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.NumericalEngine.Criticality
{
	public sealed class CriticalityEngineAdapter : IWaterCriticalityEngineAdapter
	{
		public CriticalityEngineAdapter(String outputCriticalityFileName)
		{
			m_outputCriticalityFileName = outputCriticalityFileName;
			// No implementation exists yet, so this only stores the empty key, and Open later
			// skips forwarding an empty key.
			SetLicenseKey(string.Empty);
		}

		/// <summary>
		/// Each call replaces any earlier implementation. Properties such as criticalityScope set
		/// before a second Open are lost and fall back to the implementation's defaults; only the
		/// license info and key carry over.
		/// </summary>
		public void Open(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, String reportFileName, String outputFileName, [MarshalAs(UnmanagedType.U1)] bool validating)
		{

			m_implementation = new CriticalityEngineAdapterImpl(m_outputCriticalityFileName);
			// Replayed here because SetLicensingInfo may have been called while no implementation
			// existed.
			Implementation().SetLicensingInfo(m_license, m_computeTrackingId);

			if (m_licenseKey != string.Empty)
				Implementation().SetLicenseKey(m_licenseKey);
			
			// The implementation's Open takes an untyped array, so each argument's position is its
			// contract: data set, feedback, input, report file, output file, validating flag.
			object[] args = new object[6];
			args[0] = domainDataSet;
			args[1] = engineLoadFeedback;
			args[2] = engineInput;
			args[3] = reportFileName;
			args[4] = outputFileName;
			args[5] = validating;
			Implementation().Open(args);
		}

		public void OpenCriticalityEngine()
		{
			Implementation().OpenCriticalityEngine();
		}

		/// <summary>
		/// The implementation clears the disconnected-node demand flag, restores the engine flags
		/// and closes the hydraulic engine. It then writes the accumulated results to the file name
		/// passed to this adapter's constructor.
		/// </summary>
		public void CloseCriticalityEngine()
		{
			Implementation().CloseCriticalityEngine();
		}

		/// <summary>
		/// Returns how many statistics results the implementation has recorded so far, starting at
		/// zero.
		/// </summary>
		public Int32 GetNextIteration()
		{
			Int32 iteration = Implementation().GetNextIteration();
			return iteration;
		}

		/// <summary>
		/// Returns the next hydraulic time step reported by the implementation; the caller owns the
		/// isSegmentBalanced pointer, which must stay valid for the call.
		/// </summary>
		public unsafe Int32 RunSingleIteration([MarshalAs(UnmanagedType.U1)]bool runningAgainAfterUnbalancedResult, Int32 runningAgainCount, bool* isSegmentBalanced)
		{
			Int32 nextHydraulicTimeStep = 0;
			nextHydraulicTimeStep = Implementation().RunSingleIteration(runningAgainAfterUnbalancedResult, runningAgainCount, isSegmentBalanced);
			return nextHydraulicTimeStep;
		}

		public void SolveCriticalityEngine()
		{
			Implementation().SolveCriticalityEngine();
		}

		public void Close()
		{
			Implementation().Close();
		}

		/// <summary>
		/// Reads results from any given file, independent of the constructor's output file name,
		/// but still needs an opened implementation to reach the reader.
		/// </summary>
		public CriticalityResults ReadCriticalityData(string outputFileName)
		{
			CriticalityResults results = Implementation().ReadCriticalityData(outputFileName);
			return results;
		}

		/// <summary>
		/// Cached so that a later Open can pass them to the new implementation, and forwarded at
		/// once if one already exists.
		/// </summary>
		public void SetLicensingInfo(License license, Guid computeTrackingId)
		{
			m_license = license;
			m_computeTrackingId = computeTrackingId;

			if (Implementation() != null)
				Implementation().SetLicensingInfo(license, computeTrackingId);
		}

		public void SetLicenseKey(string licenseKey)
		{
			m_licenseKey = licenseKey;

			if (Implementation() != null)
				Implementation().SetLicenseKey(m_licenseKey);	
		}

		/// <summary>
		/// Sets the engine's duration parameter directly, without the error-code check used by the
		/// hydraulic-condition calls.
		/// </summary>
		public void SetSimulationDuration(int duration)
		{
			Implementation().SetSimulationDuration(duration);
		}

		/// <summary>
		/// Pairs with RestoreOldHydraulicConditions, which copies this saved hydraulic state back.
		/// </summary>
		public void SaveCurrentHydraulicConditions()
		{
			Implementation().SaveCurrentHydraulicConditions();
		}

		public void RestoreOldHydraulicConditions()
		{
			Implementation().RestoreOldHydraulicConditions();
		}

		public Int32 GetCurrentHydraulicTime()
		{
			Int32 hydraulicTime = Implementation().GetCurrentHydraulicTime();
			return hydraulicTime;
		}

		public void SetCurrentHydraulicTime(Int32 newVal)
		{
			Implementation().SetCurrentHydraulicTime(newVal);
		}

		public void CalculateAccumulateVolume(Int32 code, Int32 timestep)
		{
			Implementation().CalculateAccumulateVolume(code, timestep);
		}

		public void initializeAccumulateVolumeArray(Int32 code)
		{
			Implementation().initializeAccumulateVolumeArray(code);
		}

		/// <summary>
		/// The two collections go to the implementation by ref, but they arrive here by value.
		/// Callers therefore see only changes made to the collection objects, never a replaced
		/// collection.
		/// </summary>
		public unsafe void getCriticalityResults(Int32* nodeID_LargestPercentShortfall, Double* PercentShortfallAtWorstNode, Int32* nodeID_LargestShortfall, Double* LargestShortfallAtWorstNode, Double* DemandedAtWorstNode, Double* SuppliedAtWorstNode, Int32* nodeID_LargestPressureShortfall, Double* PressureShortfallAtWorstNode, HmIDCollection UnstatisfiedPressureNumberNodes, Double* TotalFlowofUnstatisfiedPressure, HmIDCollection OutageNodeIds, Int32* actualIter)
		{
			Implementation().getCriticalityResults(nodeID_LargestPercentShortfall, PercentShortfallAtWorstNode, nodeID_LargestShortfall, LargestShortfallAtWorstNode, DemandedAtWorstNode, SuppliedAtWorstNode, nodeID_LargestPressureShortfall, PressureShortfallAtWorstNode, ref UnstatisfiedPressureNumberNodes, TotalFlowofUnstatisfiedPressure, ref OutageNodeIds, actualIter);
		}

		public unsafe void getSystemVolume(Int32 code, Double* systemVolume)
		{
			Implementation().getSystemVolume(code, systemVolume);
		}

        public void SetDisconnectedNodesDemandAs0(
			[MarshalAs(UnmanagedType.U1)]
			bool IsCheck)
		{
			Implementation().SetDisconnectedNodesDemandAs0(IsCheck);
		}

		public void UpdateDemands()
		{
			Implementation().UpdateDemands();
		}

		public Int32 GetPddNodescount()
		{
			Int32 Nodescount = Implementation().GetPddNodescount();
			return Nodescount;
		}

		public void SetPddNodescount(Int32 Nodecount)
		{
			Implementation().SetPddNodescount(Nodecount);
		}

		public CriticalityScope criticalityScope
		{
			get
			{
				return Implementation().criticalityScope;
			}
			set
			{
				Implementation().criticalityScope = value;
			}
		}

		/// <summary>
		/// The implementation defaults isCloseAllPipes and isRunHydraulicEngine to true and
		/// isBasedOnValving to false.
		/// </summary>
		public bool isCloseAllPipes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Implementation().isCloseAllPipes;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Implementation().isCloseAllPipes = value;
			}
		}

		public bool isRunHydraulicEngine
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Implementation().isRunHydraulicEngine;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Implementation().isRunHydraulicEngine = value;
			}
		}
		
		public bool isBasedOnValving
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Implementation().isBasedOnValving;
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Implementation().isBasedOnValving = value;
			}
		}

		/// <summary>
		/// Defaults to 0.3, and minRequiredPressure to 20, in the implementation; no range is
		/// checked on either path.
		/// </summary>
		public double satisfiedDemandPercent
		{
			get
			{
				return Implementation().satisfiedDemandPercent;
			}
			
			set
			{
				Implementation().satisfiedDemandPercent = value;
			}
		}

		public double minRequiredPressure
		{
			get
			{
				return Implementation().minRequiredPressure;
			}
			set
			{
				Implementation().minRequiredPressure = value;
			}
		}

		public Int32 selectionSetID
		{
			get
			{
				return Implementation().selectionSetID;
			}
			set
			{
				Implementation().selectionSetID = value;
			}
		}

		/// <summary>
		/// Both failure values default to -1. On initialization a start before the simulation start
		/// is raised to it, a negative duration means the whole simulation, and the stop is capped
		/// at the simulation end. For example, start 3600, duration -1 and a 7200 run give a stop
		/// of 7200.
		/// </summary>
		public void SetFailureStartTime(Int32 failureStartTime)
		{
			Implementation().SetFailureStartTime(failureStartTime);
		}

		public void SetFailureDuration(Int32 failureDuration)
		{
			Implementation().SetFailureDuration(failureDuration);
		}

		public IDomainDataSet domainDataSet
		{
			get
			{
				return Implementation().domainDataSet;
			}
			set
			{
				Implementation().domainDataSet = value;
			}
		}

		public int CriticalityStudyId
		{
			get
			{
				return Implementation().CriticalityStudyId;
			}
			set
			{
				Implementation().CriticalityStudyId = value;
			}
		}

		public void CriticalitySetup(IDomainDataSet DomainDataSet, Int32 StudyID)
		{
			Implementation().CriticalitySetup(DomainDataSet, StudyID);
		}

		public int CriticalitySegmentNumber
		{
			get 
			{ 
				return Implementation().CriticalitySegmentNumber; 
			}
		}

		public int ActiveScenarioID
		{
			get
			{
				return Implementation().ActiveScenarioID;
			}
			set
			{
				Implementation().ActiveScenarioID = value;
			}
		}

		/// <summary>
		/// Returns null until Open has run; only SetLicensingInfo and SetLicenseKey check for that.
		/// </summary>
		private CriticalityEngineAdapterImpl Implementation()
		{
			return m_implementation;
		}

		/// <summary>
		/// Created by Open and replaced on every later Open.
		/// </summary>
		private CriticalityEngineAdapterImpl m_implementation = null;
		private String m_outputCriticalityFileName;
		private License m_license;
		private string m_licenseKey;
		private Guid m_computeTrackingId;
	} // end class
} // end namespace
