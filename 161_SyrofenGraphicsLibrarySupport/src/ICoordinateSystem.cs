namespace Syrofen.GraphicsLibrary.Support
{
	#region ICoordinateSystem
	
	/// <summary>
	/// This is the interface for converting between window and world coordinates.
	/// </summary>
	public interface ICoordinateSystem
	{
        #region ICoordinateSystem methods

	    /// <summary>
	    /// Window coordinates are whole pixels and world coordinates are doubles. The Z overloads
	    /// also carry depth.
	    /// </summary>
	    void WindowToWorld(int winX, int winY, out double worldX, out double worldY);
        void WindowToWorld(int winX, int winY, out double worldX, out double worldY, out double worldZ);
        /// <summary>
        /// The window results are doubles, so positions smaller than a pixel are kept.
        /// </summary>
        void WorldToWindow(double worldX, double worldY, out double winX, out double winY);
        void WorldToWindow(double worldX, double worldY, double worldZ, out double winX, out double winY, out double winZ);

        #endregion
	}
	#endregion
}
