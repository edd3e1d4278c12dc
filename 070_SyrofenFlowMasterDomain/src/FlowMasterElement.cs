namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Field ids of the rating tables and curves that are no worksheet field.
	/// </summary>
	public class FlowMasterElement
	{
		/// <summary>
		/// The worksheet fields take their WorksheetSolveFor value as id; these ids follow after
		/// the last of them.
		/// </summary>
		public enum FieldID
		{
			/// <summary>The column that tells the lines of a family of curves apart.</summary>
			LineIdentifier = (int)WorksheetSolveFor.WeirCoefficient + 1
		}
	}
}
