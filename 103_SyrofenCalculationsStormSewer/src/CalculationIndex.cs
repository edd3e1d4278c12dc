namespace Syrofen.Calculations.StormSewer
{
	/// <summary>
	/// The index (element key) that a calculation notification is given by the step of the run
	/// that raised it; the hydraulics validation raises it with none, as the validations do.
	/// </summary>
	public enum CalculationIndex
	{
		HydraulicsValidationIndex = 0
	}
}
