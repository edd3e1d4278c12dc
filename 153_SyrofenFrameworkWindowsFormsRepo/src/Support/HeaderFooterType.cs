namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Enumerated definition of the valid header footer types
	/// </summary>
	public enum HeaderFooterType 
	{
		/// <summary>
		/// Values are explicit, so adding or reordering members does not change the existing
		/// numbers.
		/// </summary>
		None       = 0,
		Standard   = 1,
		Image      = 2,
		Pagination = 3,
	}
}
