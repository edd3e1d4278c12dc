namespace Syrofen.GraphicsLibrary.Support
{
	#region IPolygonDetails

	/// <summary>
	/// This is a small interface to set the polygon mode.
	/// </summary>
	public interface IPolygonDetails
	{
		/// <summary>
		/// Sets the polygon mode.
		/// </summary>
		/// <param name="face">The Face style to pass to the graphics device.</param>
		/// <param name="mode">The Draw style to pass to the graphics device.</param>
		void SetPolygonMode(Face face, PolygonMode mode);
	}

    #endregion

}
