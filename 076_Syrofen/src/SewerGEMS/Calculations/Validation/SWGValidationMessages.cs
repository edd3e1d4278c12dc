namespace Syrofen.SewerGEMS.Calculations.Validation
{
	/// <summary>
	/// Written for the SewerGEMS validation (declared nowhere in the first commit): the source key
	/// its notifications carry, the same "HydraulicsValidationSource" the other validators pass.
	/// </summary>
	public static class SWGValidationMessages
	{
		public const string HydraulicsValidationSource = "HydraulicsValidationSource";
	}
}
