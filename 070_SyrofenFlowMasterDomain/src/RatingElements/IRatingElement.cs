namespace Syrofen.FlowMaster.Domain.RatingElements
{
	/// <summary>
	/// Defines an element that can be rated for a selected solve-for field.
	/// </summary>
	public interface IRatingElement
	{
		/// <summary/>
		WorksheetSolveFor CurrentSolveFor { get; set; }
	}
}
