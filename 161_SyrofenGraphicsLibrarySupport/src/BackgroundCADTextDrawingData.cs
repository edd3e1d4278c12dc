/*
 * Owns the native buffers for a batch of background CAD text strings: packed UTF-16 characters,
 * per-string lengths, positions, colours, scales and rotations, together with the font info used
 * to draw them. At construction it also builds a display-order copy of the characters through
 * InternationalTextLibrary.GenerateReorderedCharacters. ReleaseResources, the ReferenceCountedBase
 * override, frees all seven buffers with the C runtime free and drops the font reference.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using System;

    #endregion

    public class BackgroundCADTextDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Takes ownership of the six buffers without copying; each must be zero or C-runtime
        /// allocated, because it is freed later. lengths must hold stringCount ints that sum to the
        /// number of characters, since the reordering walks exactly that many. fontInfo must not be
        /// null because its Font is read here.
        /// </summary>
        public unsafe BackgroundCADTextDrawingData(HDC__* hdc, IFontInfo fontInfo, IntPtr characters, IntPtr lengths, IntPtr coordinates, IntPtr colors, IntPtr scales, IntPtr rotations, int stringCount)
        {
            m_characters = characters;
            m_lengths = lengths;
            m_coordinates = coordinates;
            m_colors = colors;
            m_scales = scales;
            m_rotations = rotations;
            m_stringCount = stringCount;

            m_fontInfo = fontInfo;
            m_reorderedCharacters = InternationalTextLibrary.GenerateReorderedCharacters(characters, lengths, stringCount, fontInfo.Font, new IntPtr(hdc));
        }
        #endregion

        #region Properties

        public IFontInfo FontInfo
        {
            get { return m_fontInfo; }
        }

        public IntPtr Characters
        {
            get { return m_characters; }
        }

        public IntPtr Lengths
        {
            get { return m_lengths; }
        }

        public IntPtr Coordinates
        {
            get { return m_coordinates; }
        }

        public IntPtr Colors
        {
            get { return m_colors; }
        }

        public IntPtr Scales
        {
            get { return m_scales; }
        }

        public IntPtr Rotations
        {
            get { return m_rotations; }
        }

        public int StringCount
        {
            get { return m_stringCount; }
        }

        /// <summary>
        /// Has the same total length and per-string offsets as Characters, with each run of
        /// right-to-left letters reversed. For example, x R1 R2 y, where R1 and R2 are
        /// right-to-left letters, becomes x R2 R1 y. It is zero when there is no text.
        /// </summary>
        public IntPtr ReorderedCharacters
        {
            get { return m_reorderedCharacters; }
        }

        #endregion

        #region Fields

        private IntPtr m_characters;
        private IntPtr m_lengths;
        private IntPtr m_coordinates;
        private IntPtr m_colors;
        private IntPtr m_scales;
        private IntPtr m_rotations;
        private int m_stringCount;
        private IFontInfo m_fontInfo;
        private IntPtr m_reorderedCharacters;

        #endregion

        #region Methods

        /// <summary>
        /// The reordered buffer is released with the same free that FreeReorderedCharacters uses.
        /// The font info is only let go as a reference and is not disposed.
        /// </summary>
        protected unsafe override void ReleaseResources()
        {
            if (m_characters != IntPtr.Zero)
            {
                NativeMethods.free(m_characters.ToPointer());
                m_characters = IntPtr.Zero;
            }
            if (m_lengths != IntPtr.Zero)
            {
                NativeMethods.free(m_lengths.ToPointer());
                m_lengths = IntPtr.Zero;
            }
            if (m_coordinates != IntPtr.Zero)
            {
                NativeMethods.free(m_coordinates.ToPointer());
                m_coordinates = IntPtr.Zero;
            }
            if (m_colors != IntPtr.Zero)
            {
                NativeMethods.free(m_colors.ToPointer());
                m_colors = IntPtr.Zero;
            }
            if (m_scales != IntPtr.Zero)
            {
                NativeMethods.free(m_scales.ToPointer());
                m_scales = IntPtr.Zero;
            }
            if (m_rotations != IntPtr.Zero)
            {
                NativeMethods.free(m_rotations.ToPointer());
                m_rotations = IntPtr.Zero;
            }
            if (m_reorderedCharacters != IntPtr.Zero)
            {
                NativeMethods.free(m_reorderedCharacters.ToPointer());
                m_reorderedCharacters = IntPtr.Zero;
            }
            m_stringCount = 0;
            m_fontInfo = null;
        }
        #endregion
    }
}
