namespace Syrofen.GraphicsLibrary.Support
{
    using System;
    using System.Runtime.InteropServices;

    public partial class InternationalTextLibrary
    {
        /// <summary>
        /// Copies the characters that GenerateReorderedCharacters returned into a managed array;
        /// a null pointer gives an empty array. The pointer is still freed by the caller.
        /// </summary>
        public static char[] ConvertReorderCharactersPtrToArray(IntPtr reorderedCharacters, int length)
        {
            if (reorderedCharacters == IntPtr.Zero || length <= 0)
            {
                return new char[0];
            }

            char[] characters = new char[length];
            Marshal.Copy(reorderedCharacters, characters, 0, length);
            return characters;
        }
    }
}
