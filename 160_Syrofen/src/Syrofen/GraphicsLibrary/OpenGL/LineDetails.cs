using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// LineDetails
	////////////////////////////////////////////////////////////////
	internal partial class LineDetails : ILineDetails, IAdvancedLineDetails
	{
		#region Member Variables

		/// <summary>
		/// The unmanaged C pointer.
		/// </summary>
		unsafe CLineDetails* m_lineDetails;

		#endregion
	}
}
