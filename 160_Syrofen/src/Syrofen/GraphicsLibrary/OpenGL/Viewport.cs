using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// Viewport
	////////////////////////////////////////////////////////////////
	internal partial class Viewport : IViewport
	{
		#region Member Variables

		/// <summary>
		/// The unmanaged C pointer.
		/// </summary>
		unsafe CViewport* m_viewport;

		#endregion
	}
}
