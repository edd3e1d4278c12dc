namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Sort direction; the values are fixed at 0 and 1.
	/// </summary>
	public enum Order
	{
		/// <summary>
		/// The order of the list, for example A - Z, is ascending.
		/// </summary>
		Ascending = 0x0,
		/// <summary>
		/// The order of the list, for example Z - A, is descending.
		/// </summary>
		Descending = 0x1
    }
}
