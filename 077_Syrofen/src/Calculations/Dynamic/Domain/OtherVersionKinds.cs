namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// The calculation kind the result connection gives its hydraulic result notifications as their element
	/// type. No element type of this product is it, so it has a value no element type has.
	/// </summary>
	public enum CalculationTypesEnum
	{
		HydraulicResults = 77061
	}

	/// <summary>
	/// The alternative kinds the flow-in broker asks a scenario for; the broker passes the kind to
	/// IScenario.AlternativeID(int) and uses the answer nowhere. No alternative type of this product
	/// is the offline one, so it has a value no alternative type has.
	/// </summary>
	public static class ModelingAlternativeType
	{
		public const int Offline = 77062;
	}
}
