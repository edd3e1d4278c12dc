namespace Syrofen.Calculations.HHSolver.Domain 
{
	/// <summary>
	/// Tagging interface.
	/// </summary>
	public interface ITaggable
	{
		/// <summary>
		/// Untyped slot for caller data. The solver contract gives it no meaning.
		/// </summary>
		object Tag{get;set;}
	}
}
