using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.NumericalEngine.HydrantCurves
{
	/// <summary>
	/// The hydrant curve engine's set-up and results: the engine's nodes are labelled with their
	/// element IDs, and the curve's points are the node's flows and pressures.
	/// </summary>
	public partial class HydrantCurveEngine
	{
		public void Initialize(IPressureEngine pressureEngine, bool isUsingPdd, int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
		{
			ValidateInput(nodeId, nominalFlow, numberOfIntervals, timeSteps);
			m_pressureEngine = pressureEngine;
			m_pressureEngineHydraulics = (IPressureEngineHydraulics)pressureEngine;
			m_pressureEngineHydraulicOptions = (IPressureEngineHydraulicOptions)pressureEngine;
			m_pressureEngineNodes = (IPressureEngineNodes)pressureEngine;
			m_isUsingPdd = isUsingPdd;
			m_nominalFlow = nominalFlow;
			m_numberOfIntervals = numberOfIntervals;
			m_timeSteps = timeSteps;
			m_currentTimeStepIndex = 0;
			m_nodeIndex = m_pressureEngineNodes.GetNodeIndex(nodeId.ToString(CultureInfo.InvariantCulture));
			m_pressures = new System.Collections.ArrayList();
			m_flows = new System.Collections.ArrayList();
		}

		public double[] Flows { get { return (double[])m_flows.ToArray(typeof(double)); } }

		public double[] Pressures { get { return (double[])m_pressures.ToArray(typeof(double)); } }

		/// <summary>Keeps the node's base demand while a trial demand is applied.</summary>
		private unsafe void CacheDemand()
		{
			if (m_cachedDemand == null)
				m_cachedDemand = (Sdemand*)Marshal.AllocHGlobal(sizeof(Sdemand));
			m_cachedDemand->m_base = m_pressureEngineNodes.BaseDemand(m_nodeIndex);
		}

		private unsafe void RestoreDemand()
		{
			m_pressureEngineNodes.BaseDemand(m_nodeIndex, m_cachedDemand->m_base);
			Marshal.FreeHGlobal((IntPtr)m_cachedDemand);
			m_cachedDemand = null;
		}

		/// <summary>
		/// The last point is the first one below zero pressure: it is moved to zero pressure, at
		/// the flow interpolated between it and the point before.
		/// </summary>
		private void AdjustResults()
		{
			int last = m_pressures.Count - 1;
			if (last < 1 || (double)m_pressures[last] >= 0.0)
				return;
			m_flows[last] = ZeroPressureFlow((double)m_pressures[last - 1], (double)m_flows[last - 1], (double)m_pressures[last], (double)m_flows[last]);
			m_pressures[last] = 0.0;
		}
	}
}
