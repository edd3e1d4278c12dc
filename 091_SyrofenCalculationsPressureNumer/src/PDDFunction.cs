/*
 * Collects demand-percent and pressure-percent pairs for one ID in two parallel lists, which stay
 * equal in length because AddPoint appends to both.
 */
using System.Collections;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class PDDFunction
	{
		public PDDFunction(int PDDFunctionID)
		{
			m_ID = PDDFunctionID;
			m_demands = new ArrayList();
			m_pressures = new ArrayList();
		}

		public void AddPoint( double demandPercent, double pressurePercent )
		{
			m_demands.Add(demandPercent);
			m_pressures.Add(pressurePercent);
		}

		private int m_ID;
		private ArrayList m_pressures;
		private ArrayList m_demands;

	}
}
