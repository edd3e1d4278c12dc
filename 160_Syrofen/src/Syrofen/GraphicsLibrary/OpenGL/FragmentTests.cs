/*
 * Exposes the scissor and depth test switches and the scissor rectangle by forwarding each get and
 * set to a Module1 call on the unmanaged fragment-test pointer, so no state is held on the managed
 * side.
 */
using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// FragmentTests
	////////////////////////////////////////////////////////////////
	internal partial class FragmentTests : IFragmentTests
	{
		#region Member Variables

		/// <summary>
		/// The unmanaged C pointer.
		/// </summary>
		unsafe CFragmentTests* m_fragmentTests;

		#endregion

		#region Public Interface

		public unsafe bool ScissorTest
		{
			get{ return Module1.IsScissorTestEnabled( m_fragmentTests ); }
			set{ Module1.SetScissorTestEnabled( m_fragmentTests, value ); }
		}

		public unsafe bool DepthTest
		{
			get{ return Module1.IsDepthTestEnabled( m_fragmentTests ); }
			set{ Module1.SetDepthTestEnabled( m_fragmentTests, value ); }
		}

		/// <summary>
		/// Arguments are passed through unchanged, with no range or sign checks here.
		/// </summary>
		public unsafe void SetScissorBox(int leftX, int lowerY, int width, int height)
		{
			Module1.SetScissorBox( m_fragmentTests, leftX, lowerY, width, height );
		}

		#endregion
	}
}
