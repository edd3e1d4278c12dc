using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IFontManager

	/// <summary>
	/// Once you have obtained the IFontManager interface from IDevice 
	/// you may use this interface to generate fonts and delete fonts.
	/// </summary>
	public interface IFontManager
	{
		/// <summary>
		/// Creates a bitmap font specification with the intent of drawing text characters to the main viewport.
		/// </summary>
		/// <param name="font">A specified font to build bitmap information for.</param>
		/// <param name="fontInfo">The new font information for the given font.</param>
		/// <returns>True if font is generated (or buffer is sufficient); false otherwise.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		bool CreateFontInfo(System.Drawing.Font font, out IFontInfo fontInfo);

		/// <summary>
		/// Releases allocations created with Create().
		/// </summary>
		/// <param name="fontInfo">A IFontInfo memory structure passed to Create() to release resources for.</param>
		void DeleteFontInfo(IFontInfo fontInfo);
	}

	#endregion
}
