/*
 * Gives a pipe's crown elevation as an invert elevation plus the diameter. When the flag selects
 * the node invert, callers must pass that invert to GetCrownElevationFor, because reading
 * CrownElevation then throws.
 */
using System;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class PressurePipeInfo
	{
		private double m_pipeDiameter;
		private double m_pipeInvertElevation;
		private bool m_useNodeInvertElevation;

		public PressurePipeInfo(double pipeDiameter, double pipeInvertElevation, bool useNodeInvertElevation)
		{
			m_pipeDiameter = pipeDiameter;
			m_pipeInvertElevation = pipeInvertElevation;
			m_useNodeInvertElevation = useNodeInvertElevation;
		}

		public bool UseNodeInvertElevation
		{
			get { return m_useNodeInvertElevation; }
		}

		public double CrownElevation
		{
			get
			{
				if (!UseNodeInvertElevation)
				{
					return m_pipeInvertElevation + m_pipeDiameter;
				}

				throw new Exception("Only call this property if UseNodeInvertElevation is false.");
			}
		}

		/// <summary>
		/// Uses only the given invert and the diameter; the stored pipe invert and the flag are not
		/// consulted.
		/// </summary>
		public double GetCrownElevationFor(double nodeInvertElevation)
		{
			return nodeInvertElevation + m_pipeDiameter;
		}
	}
}
