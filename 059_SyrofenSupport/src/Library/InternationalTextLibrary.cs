using System;
using System.Drawing;

namespace Syrofen.Support.Library
{
    //**************************************************************************
    // Public Class InternationalTextLibrary
    //**************************************************************************
    /// <summary>
    ///     <para>
    ///         The International Text Library class provides services for
    ///         international text manipulation and display.
    ///     </para>
    /// </summary>
    /// <remarks>
    ///     <para>
    ///             <b>InternationalTextLibrary</b>contains methods that
    ///             are specific to Arabic and Hebrew languages. 
    ///     </para>
    /// </remarks>
    public sealed class InternationalTextLibrary
    {
        private InternationalTextLibrary() 
        {
        }

        /// <summary>
        /// Reorders stringCount consecutive runs of characters, sized by lengths, into display
        /// order and returns them joined in one array. hdc is restored and the font handle deleted
        /// on every exit.
        /// </summary>
        public static char[] GenerateReorderedCharacters(char[] characters, int [] lengths, int stringCount, Font font, IntPtr hdc)
        {
            char[] returnValue = null;
                        
            //Get HFONT of the font
            IntPtr hfont = font.ToHfont();

            try
            {
                // Saving lets RestoreDC undo the SelectObject below, so the caller's DC keeps its
                // own font.
                int s = Win32Api.Gdi32Dll.SaveDC(hdc);

                try
                {
                    //Select font into device context
                    Win32Api.Gdi32Dll.SelectObject(hdc, hfont);

                    //Figure out the size of the return array.
                    int total = 0;
                    for ( int i = 0; i < stringCount; ++i )
                    {
                        total += lengths[i];
                    }
                    // Runs sit end to end. For example, lengths 3 and 5 give 8 chars, with the
                    // second run starting at index 3.
                    returnValue = new char[total];

                    //Get pointer to return array
                    System.Runtime.InteropServices.GCHandle reorderedPinned = System.Runtime.InteropServices.GCHandle.Alloc(returnValue, System.Runtime.InteropServices.GCHandleType.Pinned);

                    // The array stays pinned while GDI writes through the raw pointer, so the
                    // collector cannot move it.
                    try
                    {
                        IntPtr reordered = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(returnValue, 0);

                        //Set up flags for the Call to GetCharacterPlacementW
                        Win32Api.Gdi32Dll.GCPFlags gcpFlags = Win32Api.Gdi32Dll.GetFontLanguageInfo(hdc);

                        //Get rid of the flags we don't want;
                        gcpFlags &= ~Win32Api.Gdi32Dll.GCPFlags.FLI_GLYPHS;

                        //Turn on the flags we do want
                        gcpFlags |= (Win32Api.Gdi32Dll.GCPFlags.GCP_REORDER);

                        // Counted in chars. OutString needs bytes, hence offset * sizeof(char)
                        // below.
                        int offset = 0;

                        //Used so I don't have to create a new one everytime through
                        Win32Api.Gdi32Dll.GCPResults results = new Win32Api.Gdi32Dll.GCPResults();

                        //Reorder each string individually
                        for ( int i = 0; i < stringCount; ++i )
                        {
                            int length = lengths[i];

                            string s1 = new string(characters, offset, length);

                            results.StructSize = System.Runtime.InteropServices.Marshal.SizeOf(results);
                            // Each call writes its run straight into its own slice of returnValue.
                            results.OutString = IntPtr.Add(reordered, offset * sizeof(char));
                            results.GlyphCount = length;

                            // The result is not checked. A run whose call fails keeps the zero
                            // chars the array was created with.
                            Win32Api.Gdi32Dll.GetCharacterPlacementW(hdc, s1, length, 0, ref results, (uint)gcpFlags);

                            offset += length;
                        }
                    }
                    finally
                    {
                        //Free the pinned pointer
                        reorderedPinned.Free();
                    }
                }
                finally
                {
                    Win32Api.Gdi32Dll.RestoreDC(hdc, s);
                }
            }
            finally
            {
                // ToHfont creates a GDI object this method owns, so it is deleted even if
                // reordering throws.
                Win32Api.Gdi32Dll.DeleteObject(hfont);
            }

            return returnValue;
        }
    }
}
