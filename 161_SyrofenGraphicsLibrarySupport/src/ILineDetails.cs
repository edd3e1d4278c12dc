namespace Syrofen.GraphicsLibrary.Support
{
	#region ILineDetails

	/// <summary>
	/// This is a small interface to set a line width.
	/// </summary>
	public interface ILineDetails
	{
		/// <summary>
		/// The line width in pixels.
		/// </summary>
		float LineWidth { get; set; }
	}

	#endregion
}
