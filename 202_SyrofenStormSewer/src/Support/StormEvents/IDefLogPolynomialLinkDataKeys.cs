namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// The positions of the fields of a log-polynomial IDF equation (IDFLogPolynomialEquationManager's
	/// supported fields, in the order it adds them): the return period and the four duration
	/// coefficients. IDFLogPolynomialEquationTableEditorModel uses them.
	/// </summary>
	public enum IDefLogPolynomialLinkDataKeys
	{
		ReturnEvent,
		DurationA,
		DurationB,
		DurationC,
		DurationD
	}
}
