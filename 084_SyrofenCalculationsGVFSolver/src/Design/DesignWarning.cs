/*
 * Immutable record that pairs an element id with an integer warning type code, both fixed at
 * construction and exposed read-only.
 */
namespace Syrofen.Calculations.GVFSolver.Design
{
	public class DesignWarning
	{
		private int m_elementId;
		private int m_warningType;

		public DesignWarning(int elementId, int warningType)
		{
			m_elementId = elementId;
			m_warningType = warningType;
		}

		public int ElementId
		{
			get
			{
				return m_elementId;
			}
		}

		public int WarningType
		{
			get
			{
				return m_warningType;
			}
		}
	}
}
