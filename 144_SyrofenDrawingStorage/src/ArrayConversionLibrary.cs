using System;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// Library to solve compiling issues regarding converted array types returns to array of standard types.
    /// </summary>
    public class ArrayConversionLibrary
    {
        /// <summary>
        /// Hide the public constuctor
        /// </summary>
        private ArrayConversionLibrary() {}

        /// <summary>
        /// Reads the bytes as UTF-16 text (two bytes a character, as a BinaryWriter with
        /// Encoding.Unicode writes characters). A null array gives null.
        /// </summary>
        public static char[] ToCharArray(byte[] bytes)
        {
            if (null == bytes)
            {
                return null;
            }

            char[] chars = new char[bytes.Length / sizeof(char)];
            Buffer.BlockCopy(bytes, 0, chars, 0, chars.Length * sizeof(char));
            return chars;
        }
    }
}
