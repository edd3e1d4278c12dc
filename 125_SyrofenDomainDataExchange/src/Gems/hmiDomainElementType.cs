/*
 * Gives each element kind its own integer code, in prefix groups holding consecutive ranges from 1
 * for wtr up to 35 for dyn. Unlike the alternative codes, no two names here share a value, so any
 * code maps back to exactly one name.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiDomainElementType : int
	{
		//Dynamics
		dynChannel			= 35,
		dynPipe				= 34,
		dynOutfall			= 33,
		dynManhole			= 32,

		//Ponds
		pndReachRoute		= 31,
		pndPondRoute		= 30,
		pndAddHydrographRoute	= 29,
		pndOutfall			= 28,
		pndPond				= 27,
		pndJunction			= 26,
		pndSubarea			= 25,
		pndHydrographQue	= 24,

		//Storm Sewers
		stmPipe				= 23,
		stmOutlet			= 22,
		stmJunction			= 21,
		stmInlet			= 20,

		//Sanitary Sewers
		swrGravityPipe		= 19,
		swrForceMain		= 18,
		swrOutlet			= 17,
		swrPressureJunction	= 16,
		swrPump				= 15,
		swrWetWell			= 14,
		swrJunctionChamber	= 13,
		swrManhole			= 12,

		//Water Distribution
		wtrPipe							= 11,
		wtrGeneralPurposeValve			= 10,
		wtrThrottleControlValve			= 9,
		wtrFlowControlValve				= 8,
		wtrPressureBreakerValve			= 7,
		wtrPressureSustainingValve		= 6,
		wtrPressureReducingValve		= 5,
		wtrReservoir					= 4,
		wtrTank							= 3,
		wtrPump							= 2,
		/// <summary>
		/// Zero, held by an unset field or default(hmiDomainElementType), is named
		/// hmiAllElementTypes just below.
		/// </summary>
		wtrJunction						= 1,

		//Agnostic
		hmiAllElementTypes				= 0
	}
}
