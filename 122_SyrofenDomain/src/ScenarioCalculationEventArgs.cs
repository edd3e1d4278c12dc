/*
 * Event data naming a scenario by its integer ID, exposed read-only as ScenarioID.
 */
using System;

namespace Syrofen.Domain
{
	
	public class ScenarioCalculationEventArgs : EventArgs
	{
		private int scenarioId;
		public ScenarioCalculationEventArgs(int scenarioId)
		{
			this.scenarioId = scenarioId;
		}

		public int ScenarioID
        {
			get
            {
                return scenarioId;
            }
		}
	}
}
