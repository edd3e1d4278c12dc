using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations
{
	// Names that the CSD result connection calls when it gathers the ids its result
	// files are named by. A drainage structure flagged isCulvert (Physical) is this product's culvert,
	// a conduit flagged so (the field 076's dynamic engine reads on conduits). This product's data sets
	// have no flood plain, piping system, network element or simulation options kinds, so each of those
	// has a value (77071..) that no stored type has.

	/// <summary>
	/// Support element kinds whose ids name result files.
	/// </summary>
	public static class SupportElementTypes
	{
		public const int FloodPlain = 77071;
		public const int PipingSystem = 77072;
	}

	/// <summary>
	/// Domain element kinds whose ids name result files.
	/// </summary>
	public static class DomainElementTypes
	{
		public const int DrainageStructure = (int)DomainElementType.ConduitElementManager;
		public const int NetworkElement = 77074;
		public const int SimulationOptions = 77075;
	}

	/// <summary>
	/// Holds the network element volume kinds (tailwater and normal volumes) whose ids name result files.
	/// </summary>
	public static class Networks
	{
		public static class VolumeTypeConstants
		{
			public const int Tailwater = 77076;
			public const int Normal = 77077;
		}
	}

	/// <summary>
	/// Every delayed id collection a manager selects is an HmIDCollection (108's flow-out broker casts the
	/// same way); this gives it as one.
	/// </summary>
	internal static class HmIDDelayedCollectionExtensions
	{
		public static HmIDCollection AsHmIDCollection(this IHmIDDelayedCollection ids)
		{
			return (HmIDCollection)ids;
		}
	}
}
