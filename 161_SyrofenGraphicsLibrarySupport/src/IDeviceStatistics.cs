namespace Syrofen.GraphicsLibrary.Support
{
	#region IDeviceStatistics

	/// <summary>
	/// Provides general statistics on the graphics device.
	/// </summary>
	public interface IDeviceStatistics
	{
		/// <summary>
		/// The make and model of the graphics card.
		/// </summary>
		string Vendor { get; }

		/// <summary>
		/// The type of renderer.
		/// </summary>
		string Renderer { get; }
	}

	#endregion
}
