/*
 * Builds a 100-point flow/headloss curve from a discharge coefficient and a specific gravity, with
 * headloss equal to (flow / coefficient) squared divided by specific gravity.
 */
using System;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class VLACurvePoint
	{
		public VLACurvePoint(double flow, double headloss)
		{
			m_flow = flow;
			m_headloss = headloss;
		}

		public double Flow
		{
			get { return m_flow; }
		}

		public double Headloss
		{
			get { return m_headloss; }
		}

		private double m_flow;
		private double m_headloss;
	}

	public class VLAEquation
	{
		private double m_dischargeCoefficient;
		private double m_specificGravity;

		private VLACurvePoint[] m_curvePoints;

		public VLAEquation(double dischargeCoefficient, double specificGravity)
		{
			m_dischargeCoefficient = dischargeCoefficient;
			m_specificGravity = specificGravity;

			InitializeCurvePoints();
		}

		public VLACurvePoint[] CurvePoints
		{
			get { return m_curvePoints; }
		}

		private double MaximumFlow
		{
			get
			{
				double maximumFlow = 10;

				return maximumFlow;
			}
		}

		private void InitializeCurvePoints()
		{
			int numberOfPoints = 100;
			// Flows run from 0.1 to 10 in steps of 0.1, so zero flow is not included.
			double flowIncrement = MaximumFlow / numberOfPoints;
			double currentFlow = 0;
			m_curvePoints = new VLACurvePoint[numberOfPoints];

			for ( int index = 0; index < numberOfPoints; ++index )
			{
				currentFlow += flowIncrement;

				// e.g. coefficient 2 and specific gravity 1 give headloss 4 at flow 4. A zero
				// coefficient or specific gravity yields infinite or NaN headloss.
				double A = currentFlow / m_dischargeCoefficient;

				double headloss = Math.Pow(A, 2);

				m_curvePoints[ index ] = new VLACurvePoint(currentFlow, headloss / m_specificGravity);
			}
		}
	}
}
