/*
 * Computes a system head curve for one pump by driving a pressure engine through its interfaces.
 * For each flow, PrepareForSystemHeadCurveCalculation caches and clears demands and disables
 * simple controls on the pump and any station pumps. It also closes those pumps with variable
 * speed disabled and places equal and opposite demands on the upstream and downstream nodes.
 * GetHeadDifferential then reads the head between those nodes, and
 * CleanUpAfterSystemHeadCurveCalculation undoes the changes using the statuses saved during
 * preparation, so the two calls form a pair. Time steps are walked through
 * GetNextSystemHeadCurveTimeStep.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine.SystemHeadCurves
{
	public partial class SystemHeadCurveEngine
	{
		public SystemHeadCurveEngine()
		{
		}

        #region Fields
        IPressureEngine m_pressureEngine;
        IPressureEngineHydraulics m_pressureEngineHydraulics;
        IPressureEngineHydraulicOptions m_pressureEngineHydraulicOptions;
        IPressureEngineNodes m_pressureEngineNodes;
        IPressureEngineLinks m_pressureEngineLinks;
        IPressureEngineControls m_pressureEngineControls;
        IPressureEnginePumps m_pressureEnginePumps;
        
        double m_maximumFlow;
        int m_numberOfIntervals;
        int[] m_timeSteps;
        int[] m_pumpStationPumpIds;
        /// <summary>
        /// Engine link indexes read position by position alongside m_pumpStationPumpIds, so this
        /// list needs at least as many entries as that array.
        /// </summary>
        System.Collections.Generic.List<int> m_pumpStationPumpIndexes;
        int m_currentTimeStepIndex;
        int m_pumpIndex;
        int m_upstreamNodeIndex;
        int m_downstreamNodeIndex;
        bool m_hasUnbalancedCurvePoints;
        bool m_hasNonSolvableCurvePoints;
        bool m_hasPDDWithThresholdPressure;
        
        ArrayList m_heads;
        ArrayList m_flows;

        double m_pumpOriginalStatus;
        /// <summary>
        /// Status of each station pump before closing, keyed by engine link index; rebuilt by every
        /// SetElementState call and read back by RestoreElementState.
        /// </summary>
        System.Collections.Generic.Dictionary<int, double> m_pumpStationPumpStatuses;
        /// <summary>
        /// Raw pointers, so the project must be built with unsafe code enabled.
        /// </summary>
        unsafe Sdemand* m_cachedUpstreamDemand;
        unsafe Sdemand* m_cachedDownstreamDemand;

        bool m_engineOpened;

        #endregion

        /// <summary>
        /// Runs ValidateInput alone, without touching any engine state.
        /// </summary>
        public void PreValidateInput(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps)
		{
			ValidateInput(pumpId, maximumFlow, numberOfIntervals, timeSteps);
		}

        public void Initialize(IPressureEngine pressureEngine, int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
        {
            // Delegates to the six-argument overload with an empty array as the last argument.
            Initialize(pressureEngine, nodeId, nominalFlow, numberOfIntervals, timeSteps, new int[]{});
        }

        public int GetNextSystemHeadCurveTimeStep()
        {
            // The index advances before the read, so each call moves one entry forward; with
            // timeSteps {0, 3600} and the index at 1, the next call gives index 2 and returns 0.
            m_currentTimeStepIndex++;

            return CurrentCurveTimeStep;
        }

        public void Close()
        {
            // The engine is closed only when m_engineOpened is set; otherwise this does nothing.
            if (m_engineOpened)
            {
                m_pressureEngine.Close();
            }
        }

		public int CurrentCurveTimeStep
		{
			get
			{
				// GetUpperBound(0) equals Length - 1, so any index past the last entry returns 0
				// instead of throwing.
				if (m_currentTimeStepIndex > m_timeSteps.GetUpperBound(0))
				{
					return 0;
				}
				else
				{
					return m_timeSteps[m_currentTimeStepIndex];
				}
			}
		}

		public bool HasUnbalancedCurvePoints
		{ 
			// Marshals the bool as a single byte for interop callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_hasUnbalancedCurvePoints; }
		}

		public bool HasNonSolvableCurvePoints
		{ 
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_hasNonSolvableCurvePoints; }
		}

		public bool HasPDDWithThresholdPressure
		{ 
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_hasPDDWithThresholdPressure; }
		}

        [return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool GetShouldLoadPumpAsVSP(int pumpID)
		{
			// Defaults to false; derived classes override this to choose variable speed loading
			// per pump.
			return false;
		}
		#region Pressure Engine calls

		private void ValidateInput(int pumpId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
		{
			// Checks run in order, and the first failure throws with a localized message; a null
			// timeSteps array throws NullReferenceException at the Length check instead.
			if (pumpId <= 0)
			{
				throw new Exception(TextManager.Current["hcp.error.SystemHeadCurveInvalidPumpID"]);
			}

			if (nominalFlow <= 0.0)
			{
				throw new Exception(TextManager.Current["hcp.error.SystemHeadCurveInvalidMaximumFlow"]);
			}

			if (numberOfIntervals < 1)
			{
				throw new Exception(TextManager.Current["hcp.error.SystemHeadCurveInvalidNumberOfIntervals"]);
			}

			if (timeSteps.Length == 0)
			{
				throw new Exception(TextManager.Current["hcp.error.SystemHeadCurveTimeStepsInvalid"]);
			}
		}
		
		private void PrepareForSystemHeadCurveCalculation(double flow)
		{
			// Demands are cached and cleared before SetElementState writes the two node demands.
			CacheAndClearDemands();

			DisableControls();

			SetElementState(flow);
		}

		private void DisableControls()
		{
            m_pressureEngineControls.DisableSimpleControlsForLink(m_pumpIndex);
            // The loop bound comes from m_pumpStationPumpIds while the index is read from
            // m_pumpStationPumpIndexes, so the two must line up.
            for (int i = 0; i < m_pumpStationPumpIds.Length; i++)
			{
				int pumpStationPumpIndex = m_pumpStationPumpIndexes[i];
                m_pressureEngineControls.DisableSimpleControlsForLink(pumpStationPumpIndex);
			}
		}

		private void SetElementState(double flow)
		{
			//Do not go below the minimum flow
			if (flow < MinimumFlow)
			{
				flow = MinimumFlow;
			}

            //Pump
            m_pumpOriginalStatus = m_pressureEngineLinks.Status(m_pumpIndex);
            m_pressureEngineLinks.Status(m_pumpIndex, PressureEngineLinkStatus.LinkStatusClosed);
            m_pressureEnginePumps.DisableVariableSpeedPump(m_pumpIndex);
			
			// Apply dummy demands
			m_pressureEngineNodes.BaseDemand(m_upstreamNodeIndex, flow);
			m_pressureEngineNodes.BaseDemand(m_downstreamNodeIndex, -flow);

			//Pumps in the pump station
            m_pumpStationPumpStatuses = new System.Collections.Generic.Dictionary<int, double>();
			for (int i = 0; i < m_pumpStationPumpIds.Length; i++)
			{
				int pumpStationPumpIndex = m_pumpStationPumpIndexes[i];

                m_pumpStationPumpStatuses[pumpStationPumpIndex] = m_pressureEngineLinks.Status(pumpStationPumpIndex);
                m_pressureEngineLinks.Status(pumpStationPumpIndex, PressureEngineLinkStatus.LinkStatusClosed);
                m_pressureEnginePumps.DisableVariableSpeedPump(pumpStationPumpIndex);
			}
		}

		/// <summary>
		/// Must follow PrepareForSystemHeadCurveCalculation, because RestoreElementState reads the
		/// statuses it saved.
		/// </summary>
		private void CleanUpAfterSystemHeadCurveCalculation()
		{
			RestoreDemands();

			RestoreControls();

			RestoreElementState();

		}

		private void RestoreControls()
		{
            m_pressureEngineControls.EnableSimpleControlsForLink(m_pumpIndex);
            for (int i = 0; i < m_pumpStationPumpIds.Length; i++)
			{
				int pumpStationPumpIndex = m_pumpStationPumpIndexes[i];
                m_pressureEngineControls.EnableSimpleControlsForLink(pumpStationPumpIndex);
			}
		}

		private void RestoreElementState()
		{
            //Pump
            PressureEngineLinkStatus pumpStatus = (PressureEngineLinkStatus)Convert.ToInt32(m_pumpOriginalStatus);
            m_pressureEngineLinks.Status(m_pumpIndex, pumpStatus);
            m_pressureEnginePumps.EnableVariableSpeedPump(m_pumpIndex);
			

			//Pumps in the pump station
			for (int i = 0; i < m_pumpStationPumpIds.Length; i++)
			{
				int pumpStationPumpIndex = m_pumpStationPumpIndexes[i];

                PressureEngineLinkStatus pumpStationPumpStatus = (PressureEngineLinkStatus)Convert.ToInt32(m_pumpStationPumpStatuses[pumpStationPumpIndex]);
                m_pressureEngineLinks.Status(pumpStationPumpIndex, pumpStationPumpStatus);
				m_pressureEnginePumps.EnableVariableSpeedPump(pumpStationPumpIndex);
			}
		}


		
		private double GetHeadDifferential()
		{
            // The upstream head is subtracted from the downstream head; with 150 downstream and
            // 100 upstream, the result is 50.
            double outHead = m_pressureEngineNodes.TotalHead(m_downstreamNodeIndex) - m_pressureEngineNodes.TotalHead(m_upstreamNodeIndex);
			return outHead;
		}

		#endregion


		double MinimumFlow
		{
			get 
			{
				// The floor is 0.2% of MaximumFlow but never below 0.1; a maximum of 1000 gives 2,
				// while a maximum of 20 gives 0.04, so 0.1 is used.
				return Math.Max(MaximumFlow * 0.002, 0.1);
			}
		}

		double MaximumFlow
		{
			get 
			{
				return m_maximumFlow;
			}
		}


        int NumberOfIntervals
        {
            get
            {
                return m_numberOfIntervals;
            }
        }
	}
}
