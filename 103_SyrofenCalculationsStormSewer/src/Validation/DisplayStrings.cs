namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The help ids that the validations give their notifications, by the name of the element
	/// kind they check.
	/// </summary>
	public enum DisplayStrings
	{
		DS_PondCalculationElement
	}
}
