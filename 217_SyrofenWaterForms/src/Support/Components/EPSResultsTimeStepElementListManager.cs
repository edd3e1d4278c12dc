/*
 * Extends the time-step element list manager so its supported fields also include a
 * caller-supplied collection of EPS result fields. The base constructor calls
 * InitializeSupportedFields before m_epsResultFields is assigned, so the override does nothing
 * while that collection is null, and this constructor calls it again once the collection is set.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components
{
	#region Class: EPSResultsTimeStepElementListManager
	public class EPSResultsTimeStepElementListManager : TimeStepElementListManager
	{
		public EPSResultsTimeStepElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager, FieldCollection epsResultFields)
			: base(timeSteps, scenarioId, scenarioManager)
		{
			m_epsResultFields = epsResultFields;

			//Call this again to because it was called in the base class before m_epsResultFields were
			//initialized
			InitializeSupportedFields();
		}

		#region Protected members

		protected override void InitializeSupportedFields()
		{
			// A null collection also skips base.InitializeSupportedFields, so this override then
			// adds no fields at all.
			if (m_epsResultFields != null)
			{
				base.InitializeSupportedFields();
				for (int i = 0; i < m_epsResultFields.Count; i++)
				{
					m_supportedFields.Add(m_epsResultFields[i]);
				}
			}
		}

		#endregion

		#region Private members

		#region Class members

		private FieldCollection m_epsResultFields;

		#endregion

		#endregion
	}
	#endregion
}
