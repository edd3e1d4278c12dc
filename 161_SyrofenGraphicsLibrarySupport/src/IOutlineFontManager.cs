using System.Drawing;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IOutlineFontManager

	/// <summary>
	/// Once you have obtained the IOutlineFontManager interface from IDevice 
	/// you may use this interface to generate font outlines and delete font outlines.
	/// </summary>
    public interface IOutlineFontManager
    {
        #region IOutlineFontManager methods

        /// <summary>
        /// Builds outlines for count characters starting at first. deviation is the chord tolerance
        /// and extrusion is the depth along Z.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateFontOutlines(Font trueTypeFont, int first, int count, float deviation, float extrusion,
            FontOutlineFormat format, out IOutlineFontInfo fontInfo);


        /// <summary>
        /// Prepares lists for the whole Unicode range. Characters can then be built as needed
        /// through IOutlineFontInfo.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool PrepareFontListsUnicode(Font trueTypeFont, float deviation, float extrusion, FontOutlineFormat format,
            out IOutlineFontInfo fontInfo);


        /// <summary>
        /// Frees the outlines that were created for this font info.
        /// </summary>
        void DeleteFont(IOutlineFontInfo fontInfo);

        #endregion
    }
	#endregion
}
