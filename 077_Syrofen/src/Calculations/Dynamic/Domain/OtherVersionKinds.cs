namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// The calculation kind the result connection gives its hydraulic result notifications as their element
	/// type (another version's name). No element type of this product is it, so it is numbered away.
	/// </summary>
	public enum CalculationTypesEnum
	{
		HydraulicResults = 77061
	}

	/// <summary>
	/// The alternative kinds the flow-in broker asks a scenario for (another version's name); the
	/// broker passes the kind to IScenario.AlternativeID(int) and uses the answer nowhere. No
	/// alternative type of this product is the offline one, so it is numbered away.
	/// </summary>
	public static class ModelingAlternativeType
	{
		public const int Offline = 77062;
	}
}
