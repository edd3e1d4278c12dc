namespace Syrofen.GraphicsLibrary.Support
{
    using System;

    /// <summary>
    /// Only static members; the private constructor prevents instances.
    /// </summary>
    public partial class InternationalTextLibrary
    {
        private InternationalTextLibrary()
        {
        }

        /// <summary>
        /// Builds the display order of stringCount strings packed in characters (UTF-16 units,
        /// lengths[i] of them for string i): each run of right-to-left letters (Hebrew, Arabic) is
        /// reversed, everything else keeps its place. The buffer comes from the C runtime and is
        /// freed with FreeReorderedCharacters; zero when there are no characters. The font and
        /// device context are not needed for this ordering.
        /// </summary>
        public static unsafe IntPtr GenerateReorderedCharacters(IntPtr characters, IntPtr lengths, int stringCount,
            System.Drawing.Font font, IntPtr hdc)
        {
            if (characters == IntPtr.Zero || lengths == IntPtr.Zero || stringCount <= 0)
            {
                return IntPtr.Zero;
            }

            int* lengthArray = (int*)lengths.ToPointer();
            long total = 0;
            for (int i = 0; i < stringCount; i++)
            {
                total += lengthArray[i];
            }
            if (total <= 0)
            {
                return IntPtr.Zero;
            }

            char* source = (char*)characters.ToPointer();
            IntPtr result = NativeMethods.malloc(new UIntPtr((ulong)total * sizeof(char)));
            if (result == IntPtr.Zero)
            {
                throw new OutOfMemoryException();
            }
            char* target = (char*)result.ToPointer();

            long start = 0;
            for (int i = 0; i < stringCount; i++)
            {
                long end = start + lengthArray[i];
                long position = start;
                while (position < end)
                {
                    long runEnd = position;
                    while (runEnd < end && IsRightToLeft(source[runEnd]))
                    {
                        runEnd++;
                    }
                    if (runEnd > position)
                    {
                        for (long j = position; j < runEnd; j++)
                        {
                            target[j] = source[runEnd - 1 - (j - position)];
                        }
                        position = runEnd;
                    }
                    else
                    {
                        target[position] = source[position];
                        position++;
                    }
                }
                start = end;
            }

            return result;
        }

        private static bool IsRightToLeft(char character)
        {
            return (character >= '\u0590' && character <= '\u08FF')
                || (character >= '\uFB1D' && character <= '\uFDFF')
                || (character >= '\uFE70' && character <= '\uFEFF');
        }

        /// <summary>
        /// A zero pointer is skipped, so callers may pass an empty result unchecked.
        /// </summary>
        public static unsafe void FreeReorderedCharacters(IntPtr ptr)
        {   
            if (ptr != IntPtr.Zero) 
            {
                NativeMethods.free(ptr.ToPointer());
            }
        }
    }
}
