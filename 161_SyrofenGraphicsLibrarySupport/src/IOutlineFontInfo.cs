using System;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IOutlineFontInfo

	/// <summary>
	/// This interface provides access to glyph metrics and generic font information for outlined fonts.
	/// </summary>
    public interface IOutlineFontInfo : IFontInfo
    {

        /// <summary>
        /// Number of characters in the outline font.
        /// </summary>
        int CharacterCount { get; }



        [return: MarshalAs(UnmanagedType.U1)]
        bool IsCharInitialized([MarshalAs(UnmanagedType.U2)] char character);


        /// <summary>
        /// Builds the outline for one character. Check IsCharInitialized to avoid building it
        /// twice.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateFontOutlineForChar([MarshalAs(UnmanagedType.U2)] char character);


        /// <summary>
        /// characters holds numStrings strings laid end to end, and lengths gives the length of
        /// each string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateFontOutlineForChars(IntPtr characters, IntPtr lengths, int numStrings);


        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateFontOutlineForChars(char[] characters);
    }
	#endregion
}
