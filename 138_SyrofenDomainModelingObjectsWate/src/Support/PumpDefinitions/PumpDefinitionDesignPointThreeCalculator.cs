/*
 * Adds no members of its own. It passes the support element manager to the design-point calculator
 * base and exposes the result through the three-point calculator interface.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public class PumpDefinitionDesignPointThreeCalculator : PumpDefinitionDesignPointCalculator, IPumpDefinitionDesignPointThreeCalculator 
	{
		#region Constructors

		public PumpDefinitionDesignPointThreeCalculator(ISupportElementManager pumpDefinitionManager) 
            : base(pumpDefinitionManager)
		{
		}

		#endregion
	}
}
