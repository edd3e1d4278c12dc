/*
 * Runs the engine for a system head curve of a single pump: the pump given at construction loads
 * normally, every other pump loads as a variable speed pump, and feature tracking is switched off.
 */
using CP = Syrofen.Calculations.Pressure;
using HdxS = Syrofen.Domain.ModelingObjects;
using HRI = Syrofen.Calculations.Pressure.ResultsReader;
using Sup = Syrofen.Support.Support;
using User = Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class SystemHeadCurveDomainEngineAdapterImpl : IdahoDomainEngineAdapterImpl
	{
		#region Construction

		
		public SystemHeadCurveDomainEngineAdapterImpl(int pumpId)
            : base()
		{
			m_pumpId = pumpId;
            m_hasPDDWithThresholdPressure = false;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// With m_pumpId 12, pump 12 returns false and loads normally, while pump 7 returns true.
		/// </summary>
		protected override bool GetShouldLoadPumpAsVSP(int pumpID)
		{
			return m_pumpId != pumpID;
		}

		protected override void StartFeatureTracking()
		{
		}

		protected override void EndFeatureTracking()
		{
		}

		#endregion

		#region Members

		private int m_pumpId;

		#endregion
	}
}
