namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
	/// <summary>
	/// Product codes, as IApplicationDescription.HmiProduct gives them, that the reports tell
	/// apart.
	/// </summary>
	public static class SyrofenProductFilter
	{
		/// <summary>
		/// The sewer capacity calculator is in none of the program's product lists, so no running
		/// product has this code.
		/// </summary>
		public const int SewerCapacityCalculator = -1;
	}
}
