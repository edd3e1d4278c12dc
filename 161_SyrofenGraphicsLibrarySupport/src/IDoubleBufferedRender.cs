using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IDoubleBufferedRender

	/// <summary>
	/// Provides basic double buffer operations.
	/// </summary>
	public interface IDoubleBufferedRender : IRender
	{
		/// <summary>
		/// Copies the front buffer to the back buffer.
		/// </summary>
		void CopyFrontBufferToBackBuffer();
		
		/// <summary>
		/// Prepares to coppy all rendered graphics.
		/// </summary>
		/// <param name="swapBuffers">True to swap buffers, False otherwise.</param>
		void EndRender([MarshalAs(UnmanagedType.U1)] bool swapBuffers);
	}

	#endregion
}
