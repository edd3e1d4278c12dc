namespace Syrofen.GraphicsLibrary.Support
{
	#region IPan

	/// <summary>
	/// Panning interface.
	/// </summary>
	public interface IPan
	{
		/// <summary>
		/// Pans left by the supplied amount.
		/// </summary>
		/// <param name="amount">The amount to pan by.</param>
		void PanLeft(double amount);

		/// <summary>
		/// Pans right by the supplied amount.
		/// </summary>
		/// <param name="amount">The amount to pan by.</param>
		void PanRight(double amount);

		/// <summary>
		/// Pans down by the supplied amount.
		/// </summary>
		/// <param name="amount">The amount to pan by.</param>
		void PanDown(double amount);

		/// <summary>
		/// Pans up by the supplied amount.
		/// </summary>
		/// <param name="amount">The amount to pan by.</param>
		void PanUp(double amount);

		/// <summary>
		/// Pans directly to the world coordinate of X, Y.
		/// </summary>
		/// <param name="x">World Coordinate X.</param>
		/// <param name="y">World Coordinate Y.</param>
		void Pan(double x, double y);
	}

	#endregion
}
