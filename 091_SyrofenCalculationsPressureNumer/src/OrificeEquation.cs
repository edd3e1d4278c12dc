/*
 * Builds a 50-point flow/headloss curve for an orifice from one known operating point, taking
 * headloss as proportional to flow squared.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class OrificeCurvePoint
	{
		public OrificeCurvePoint(double flow, double headloss)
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

	public class OrificeEquation
	{
		private double m_flow;
		private double m_headloss;

		private OrificeCurvePoint[] m_curvePoints;

		public OrificeEquation(double flow, double headloss)
		{
			m_flow = flow;
			m_headloss = headloss;

			InitializeCurvePoints();
		}

		public OrificeCurvePoint[] CurvePoints
		{
			get { return m_curvePoints; }
		}

		private void InitializeCurvePoints()
		{
			int numberOfPoints = 50;
			// The curve spans five times the given flow in 50 equal steps and starts one step
			// above zero, so the given flow falls at the tenth point.
			double oneTenthMaximumFlow = 5 * Flow;
			double flowIncrement = oneTenthMaximumFlow / numberOfPoints;
			double currentFlow = 0;
			m_curvePoints = new OrificeCurvePoint[numberOfPoints];
			double orificeEquationDemoninator = GetOrificeEquationDemoninator();

			for ( int index = 0; index < numberOfPoints; ++index )
			{
				currentFlow += flowIncrement;

				// The denominator is flow squared over headloss, e.g. a known point of flow 2 and
				// headloss 8 gives 4 / 8 = 0.5, and flow 3 then gives 9 / 0.5 = 18.
				double headloss = (currentFlow*currentFlow) / orificeEquationDemoninator;

				m_curvePoints[ index ] = new OrificeCurvePoint(currentFlow, headloss);
			}
		}

		private double GetOrificeEquationDemoninator()
		{
			return (Flow*Flow) / Headloss;
		}

		private double Flow
		{
			get { return m_flow; }
		}

		private double Headloss
		{
			get { return m_headloss; }
		}
	}
}
