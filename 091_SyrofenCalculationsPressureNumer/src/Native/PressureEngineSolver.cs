// Stand-in: the hydraulic solve of the native pressure engine, for what a small network needs:
// pipes (Hazen-Williams), junctions with demands, reservoirs and tanks as fixed heads, solved for
// heads and flows by the gradient (Newton) method; an extended period moves each tank's level by
// its net inflow over each hydraulic step. Pumps, valves and the other friction methods are not
// solved: a network holding them ends with the engine's failure code.
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	internal sealed class PressureEngineSolver
	{
		private const double SecondsPerDay = 86400.0;
		private const double HazenWilliamsExponent = 1.852;
		private const int HazenWilliamsFrictionMethod = 1;

		private readonly PressureEngineNative m_engine;
		private int m_time;

		internal PressureEngineSolver(PressureEngineNative engine) { m_engine = engine; }

		/// <summary>Seconds from the start of the run of the step last solved.</summary>
		internal int Time { get { return m_time; } }

		/// <summary>Starts a run: tanks at their initial levels, at time zero.</summary>
		internal int Initialize()
		{
			if (!IsSolvable())
				return PressureEngineNative.EngineNotAvailableErrorCode;
			m_time = 0;
			for (int node = 1; node <= NodeCount; node++)
			{
				if (NodeType(node) == PressureEngineNodeType.NodeTypeTank)
					m_engine.Set("TankLevel", node, m_engine.Get<double>("InitialTankLevel", node));
			}
			return 0;
		}

		/// <summary>Solves the current step; 0, or the engine's failure code when it does not converge.</summary>
		internal int SolveStep()
		{
			int nodes = NodeCount, links = LinkCount;
			double[] heads = new double[nodes + 1];
			bool[] fixedHead = new bool[nodes + 1];
			for (int node = 1; node <= nodes; node++)
			{
				PressureEngineNodeType type = NodeType(node);
				fixedHead[node] = type != PressureEngineNodeType.NodeTypeJunction;
				heads[node] = Elevation(node) + (type == PressureEngineNodeType.NodeTypeTank ? m_engine.Get<double>("TankLevel", node) : 0.0);
			}

			int[] unknownOf = new int[nodes + 1];
			List<int> unknowns = new List<int>();
			for (int node = 1; node <= nodes; node++)
			{
				if (!fixedHead[node])
				{
					unknownOf[node] = unknowns.Count;
					unknowns.Add(node);
				}
			}

			double[] flows = new double[links + 1];
			for (int link = 1; link <= links; link++)
				flows[link] = 0.001; // m3/s, a first guess

			double accuracy = m_engine.Get<double>("Accuracy", 0) > 0 ? m_engine.Get<double>("Accuracy", 0) : 0.001;
			int trials = m_engine.Get<int>("NumberOfTrials", 0) > 0 ? m_engine.Get<int>("NumberOfTrials", 0) : 40;
			bool converged = false;
			for (int trial = 0; trial < trials && !converged; trial++)
			{
				int n = unknowns.Count;
				double[,] a = new double[n, n];
				double[] f = new double[n];
				for (int i = 0; i < n; i++)
					f[i] = -Demand(unknowns[i]);

				double[] p = new double[links + 1], y = new double[links + 1];
				for (int link = 1; link <= links; link++)
				{
					double r = Resistance(link);
					double q = Math.Max(Math.Abs(flows[link]), 1e-8);
					double gradient = HazenWilliamsExponent * r * Math.Pow(q, HazenWilliamsExponent - 1.0);
					p[link] = 1.0 / gradient;
					y[link] = p[link] * r * Math.Pow(q, HazenWilliamsExponent - 1.0) * flows[link];
					int from = StartNode(link), to = StopNode(link);
					double carried = flows[link] - y[link];
					if (!fixedHead[from])
					{
						int i = unknownOf[from];
						a[i, i] += p[link];
						f[i] -= carried;
						if (fixedHead[to]) f[i] += p[link] * heads[to];
						else a[i, unknownOf[to]] -= p[link];
					}
					if (!fixedHead[to])
					{
						int j = unknownOf[to];
						a[j, j] += p[link];
						f[j] += carried;
						if (fixedHead[from]) f[j] += p[link] * heads[from];
						else a[j, unknownOf[from]] -= p[link];
					}
				}

				double[] solved = SolveLinear(a, f);
				if (solved == null)
					return PressureEngineNative.EngineNotAvailableErrorCode;
				for (int i = 0; i < n; i++)
					heads[unknowns[i]] = solved[i];

				double change = 0.0, total = 0.0;
				for (int link = 1; link <= links; link++)
				{
					double next = flows[link] - y[link] + p[link] * (heads[StartNode(link)] - heads[StopNode(link)]);
					change += Math.Abs(next - flows[link]);
					total += Math.Abs(next);
					flows[link] = next;
				}
				converged = total == 0.0 || change / total <= accuracy;
			}
			if (!converged)
				return PressureEngineNative.EngineNotAvailableErrorCode;

			for (int node = 1; node <= nodes; node++)
			{
				m_engine.Set("TotalHead", node, heads[node]);
				m_engine.Set("Pressure", node, heads[node] - Elevation(node));
				m_engine.Set("ActualDemand", node, fixedHead[node] ? 0.0 : Demand(node) * SecondsPerDay);
			}
			for (int link = 1; link <= links; link++)
			{
				double diameter = m_engine.Get<double>("Diameter", link);
				m_engine.Set("Flow", link, flows[link] * SecondsPerDay);
				m_engine.Set("Velocity", link, flows[link] / (Math.PI * diameter * diameter / 4.0));
				m_engine.Set("Headloss", link, heads[StartNode(link)] - heads[StopNode(link)]);
			}
			return 0;
		}

		/// <summary>
		/// The next hydraulic step's length in seconds, 0 at the end of the run; the tanks' levels
		/// move by their net inflow over the step.
		/// </summary>
		internal int NextStep()
		{
			int duration = m_engine.Get<int>("SimulationDuration", 0);
			int step = m_engine.Get<int>("HydraulicTimeStep", 0);
			if (step <= 0 || m_time + step > duration)
				return 0;
			for (int node = 1; node <= NodeCount; node++)
			{
				if (NodeType(node) != PressureEngineNodeType.NodeTypeTank)
					continue;
				double inflow = 0.0;
				for (int link = 1; link <= LinkCount; link++)
				{
					if (StopNode(link) == node) inflow += m_engine.Get<double>("Flow", link);
					if (StartNode(link) == node) inflow -= m_engine.Get<double>("Flow", link);
				}
				double diameter = m_engine.Get<double>("TankDiameter", node);
				double area = Math.PI * diameter * diameter / 4.0;
				if (area > 0)
					m_engine.Set("TankLevel", node, m_engine.Get<double>("TankLevel", node) + inflow / SecondsPerDay * step / area);
			}
			m_time += step;
			return step;
		}

		/// <summary>Only pipes between loaded nodes, with Hazen-Williams friction, are solved here.</summary>
		private bool IsSolvable()
		{
			if (NodeCount == 0 || m_engine.Get<int>("FrictionMethod", 0) != HazenWilliamsFrictionMethod)
				return false;
			bool hasFixedHead = false;
			for (int node = 1; node <= NodeCount; node++)
				hasFixedHead |= NodeType(node) != PressureEngineNodeType.NodeTypeJunction;
			for (int link = 1; link <= LinkCount; link++)
			{
				if (m_engine.Get<PressureEngineLinkType>("LinkType", link) != PressureEngineLinkType.LinkTypePipe
					|| StartNode(link) == 0 || StopNode(link) == 0 || Resistance(link) <= 0)
					return false;
			}
			return hasFixedHead;
		}

		/// <summary>The Hazen-Williams resistance in SI units: head loss = r Q^1.852, Q in m3/s.</summary>
		private double Resistance(int link)
		{
			double length = m_engine.Get<double>("Length", link);
			double diameter = m_engine.Get<double>("Diameter", link);
			double c = m_engine.Get<double>("Roughness", link);
			if (length <= 0 || diameter <= 0 || c <= 0)
				return 0.0;
			return 10.667 * length / (Math.Pow(c, HazenWilliamsExponent) * Math.Pow(diameter, 4.871));
		}

		/// <summary>Gaussian elimination with partial pivoting; null for a singular system.</summary>
		private static double[] SolveLinear(double[,] a, double[] f)
		{
			int n = f.Length;
			for (int col = 0; col < n; col++)
			{
				int pivot = col;
				for (int row = col + 1; row < n; row++)
					if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col])) pivot = row;
				if (Math.Abs(a[pivot, col]) < 1e-15)
					return null;
				for (int k = 0; k < n; k++) { double t = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = t; }
				double tf = f[col]; f[col] = f[pivot]; f[pivot] = tf;
				for (int row = col + 1; row < n; row++)
				{
					double factor = a[row, col] / a[col, col];
					for (int k = col; k < n; k++) a[row, k] -= factor * a[col, k];
					f[row] -= factor * f[col];
				}
			}
			double[] x = new double[n];
			for (int row = n - 1; row >= 0; row--)
			{
				double sum = f[row];
				for (int k = row + 1; k < n; k++) sum -= a[row, k] * x[k];
				x[row] = sum / a[row, row];
			}
			return x;
		}

		private int NodeCount { get { return m_engine.Get<int>("NodeCount", 0); } }
		private int LinkCount { get { return m_engine.Get<int>("LinkCount", 0); } }
		private PressureEngineNodeType NodeType(int node) { return m_engine.Get<PressureEngineNodeType>("NodeType", node); }
		private double Elevation(int node) { return m_engine.Get<double>("Elevation", node); }
		private double Demand(int node) { return m_engine.Get<double>("BaseDemand", node) / SecondsPerDay; }
		private int StartNode(int link) { return m_engine.Get<int>("StartNode", link); }
		private int StopNode(int link) { return m_engine.Get<int>("StopNode", link); }
	}
}
