using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine.SystemHeadCurves
{
	/// <summary>
	/// The system head curve engine's set-up and run: the pump (and the station's other pumps) are
	/// closed and the curve's flow is imposed as equal and opposite demands on the pump's end
	/// nodes; each point's head is the head the system needs across the pump. The engine's links
	/// are labelled with their element IDs.
	/// </summary>
	public partial class SystemHeadCurveEngine
	{
		public void Initialize(IPressureEngine pressureEngine, int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps, int[] pumpStationPumpIds)
		{
			ValidateInput(pumpId, maximumFlow, numberOfIntervals, timeSteps);
			m_pressureEngine = pressureEngine;
			m_pressureEngineHydraulics = (IPressureEngineHydraulics)pressureEngine;
			m_pressureEngineHydraulicOptions = (IPressureEngineHydraulicOptions)pressureEngine;
			m_pressureEngineNodes = (IPressureEngineNodes)pressureEngine;
			m_pressureEngineLinks = (IPressureEngineLinks)pressureEngine;
			m_pressureEngineControls = (IPressureEngineControls)pressureEngine;
			m_pressureEnginePumps = (IPressureEnginePumps)pressureEngine;
			m_maximumFlow = maximumFlow;
			m_numberOfIntervals = numberOfIntervals;
			m_timeSteps = timeSteps;
			m_currentTimeStepIndex = 0;
			m_pumpIndex = m_pressureEngineLinks.GetLinkIndex(pumpId.ToString(CultureInfo.InvariantCulture));
			m_pressureEngineLinks.GetEndNodeIndexes(m_pumpIndex, ref m_upstreamNodeIndex, ref m_downstreamNodeIndex);
			m_pumpStationPumpIds = pumpStationPumpIds;
			m_pumpStationPumpIndexes = new List<int>();
			foreach (int id in pumpStationPumpIds)
				m_pumpStationPumpIndexes.Add(m_pressureEngineLinks.GetLinkIndex(id.ToString(CultureInfo.InvariantCulture)));
			m_heads = new ArrayList();
			m_flows = new ArrayList();
		}

		public double[] Flows { get { return (double[])m_flows.ToArray(typeof(double)); } }

		public double[] Heads { get { return (double[])m_heads.ToArray(typeof(double)); } }

		/// <summary>
		/// Computes the curve at the current time step, from the minimum flow to the maximum in the
		/// given number of intervals; returns the step's number (1 for the first).
		/// </summary>
		public unsafe int RunSingleSystemHeadCurve()
		{
			m_heads = new ArrayList();
			m_flows = new ArrayList();
			int maxTime = CurrentCurveTimeStep;
			IPressureEngineInternal engineInternal = m_pressureEngine as IPressureEngineInternal;

			m_pressureEngineHydraulics.OpenHydraulicEngine();
			m_engineOpened = true;
			double flowStep = (MaximumFlow - MinimumFlow) / NumberOfIntervals;
			for (int point = 0; point <= NumberOfIntervals; point++)
			{
				double flow = MinimumFlow + point * flowStep;
				PrepareForSystemHeadCurveCalculation(flow);
				try
				{
					bool balanced = true;
					m_pressureEngineHydraulics.InitializeHydraulicEngine(false);
					int tStep;
					do
					{
						bool stepBalanced = true;
						int time = m_pressureEngineHydraulics.RunSingleHydraulicTimeStep(&stepBalanced);
						balanced &= stepBalanced;
						if (time >= maxTime)
							break;
						tStep = m_pressureEngineHydraulics.GetNextHydraulicTimeStep();
					} while (tStep > 0);

					if (!balanced)
						m_hasUnbalancedCurvePoints = true;
					if (engineInternal != null && engineInternal.HasPDDWithThresholdPressure)
						m_hasPDDWithThresholdPressure = true;
					m_flows.Add(flow);
					m_heads.Add(GetHeadDifferential());
				}
				catch (EngineFatalErrorException)
				{
					// The engine found no solution at this flow: the point is left out.
					m_hasNonSolvableCurvePoints = true;
				}
				finally
				{
					CleanUpAfterSystemHeadCurveCalculation();
				}
			}
			m_pressureEngineHydraulics.CloseHydraulicEngine();

			return m_currentTimeStepIndex + 1;
		}

		/// <summary>Keeps the end nodes' base demands and clears them, before the curve's flow is imposed.</summary>
		private unsafe void CacheAndClearDemands()
		{
			m_cachedUpstreamDemand = CacheAndClearDemand(m_upstreamNodeIndex);
			m_cachedDownstreamDemand = CacheAndClearDemand(m_downstreamNodeIndex);
		}

		private unsafe Sdemand* CacheAndClearDemand(int nodeIndex)
		{
			Sdemand* cached = (Sdemand*)Marshal.AllocHGlobal(sizeof(Sdemand));
			cached->m_base = m_pressureEngineNodes.BaseDemand(nodeIndex);
			m_pressureEngineNodes.BaseDemand(nodeIndex, 0.0);
			return cached;
		}

		private unsafe void RestoreDemands()
		{
			m_pressureEngineNodes.BaseDemand(m_upstreamNodeIndex, m_cachedUpstreamDemand->m_base);
			m_pressureEngineNodes.BaseDemand(m_downstreamNodeIndex, m_cachedDownstreamDemand->m_base);
			Marshal.FreeHGlobal((IntPtr)m_cachedUpstreamDemand);
			Marshal.FreeHGlobal((IntPtr)m_cachedDownstreamDemand);
			m_cachedUpstreamDemand = null;
			m_cachedDownstreamDemand = null;
		}
	}
}
