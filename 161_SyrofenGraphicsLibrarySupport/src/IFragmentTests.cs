using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IFragmentTests

	/// <summary>
	/// Once you have obtained the IFragmentTests interface from IDevice you may 
	/// use this interface to enable fragment tests on the graphics hardware.
	/// </summary>
	public interface IFragmentTests
	{
	    /// <summary>
	    /// Marshalled as one byte for the native side.
	    /// </summary>
	    bool ScissorTest { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
		bool DepthTest { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        /// <summary>
        /// The scissor box is given in window pixels from the lower left corner, as in OpenGL.
        /// </summary>
        void SetScissorBox(int leftX, int lowerY, int width, int height);
        void GetScissorBox(out int leftX, out int lowerY, out int width, out int height);
	}

	#endregion
}
