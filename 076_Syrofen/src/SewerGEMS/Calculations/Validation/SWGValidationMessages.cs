namespace Syrofen.SewerGEMS.Calculations.Validation
{
	/// <summary>
	/// The source key the SewerGEMS validation's notifications carry, the same
	/// "HydraulicsValidationSource" the other validators pass.
	/// </summary>
	public static class SWGValidationMessages
	{
		public const string HydraulicsValidationSource = "HydraulicsValidationSource";
	}
}
