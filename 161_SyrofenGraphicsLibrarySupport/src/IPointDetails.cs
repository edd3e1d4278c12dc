namespace Syrofen.GraphicsLibrary.Support
{
	#region IPointDetails

	/// <summary>
	/// This is a small interface to set the point size.
	/// </summary>
	public interface IPointDetails
	{
		/// <summary>
		/// The point size in pixels.
		/// </summary>
		float PointSize { get; set; }
	}

	#endregion
}
