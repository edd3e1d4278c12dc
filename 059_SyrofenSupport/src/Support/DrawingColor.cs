/*
 * Holds a colour as four bytes, with equality over all four. GetHashCode packs them into one int,
 * and ToARGBString writes them as text in alpha-first order.
 */
using System.Diagnostics;
using System.Globalization;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// A color as four bytes in the order red, green, blue, alpha; arrays of it are handed to the
    /// drawing code as raw RGBA bytes.
    /// </summary>
    [DebuggerDisplay("({Red}, {Green}, {Blue}, {Alpha})")]
    public struct DrawingColor
    {
        #region Fields (Private)

        /// <summary>
        /// Declaration order sets the struct's byte layout, so reordering these fields changes the
        /// bytes that an array of colours holds.
        /// </summary>
        private byte red;

        private byte green;

        private byte blue;

        private byte alpha;

        #endregion


        #region Constructors (Public)

        public DrawingColor( byte red, byte green, byte blue, byte alpha )
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;
        }

        #endregion


        #region Methods (Public)

        /// <summary>
        /// Alpha, red, green and blue separated by commas, the form that ColorLibrary.ParseColor reads.
        /// </summary>
        public string ToARGBString()
        {
            // Invariant culture keeps the output as plain digits. Opaque red (255, 0, 0, 255)
            // gives "255,255,0,0".
            return string.Format( CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Alpha, Red, Green, Blue );
        }

        public override bool Equals( object obj )
        {
            // A null or any other type gives false; a DrawingColor is unboxed and compared with
            // ==.
            if( !(obj is DrawingColor) )
            {
                return false;
            }

            return (DrawingColor)obj == this;
        }

        public override int GetHashCode()
        {
            // Each byte gets its own position, so distinct colours get distinct hashes. An alpha
            // of 128 or more sets the sign bit; opaque black gives -16777216.
            return (alpha << 24) | (red << 16) | (green << 8) | blue;
        }

        #endregion


        #region Properties (Public)

        public byte Red
        {
            get { return this.red; }
            set { this.red = value; }
        }

        public byte Green
        {
            get { return this.green; }
            set { this.green = value; }
        }

        public byte Blue
        {
            get { return this.blue; }
            set { this.blue = value; }
        }

        public byte Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }

        #endregion


        #region Operators

        public static bool operator ==( DrawingColor color1, DrawingColor color2 )
        {
            // All four bytes are compared, alpha included.
            return color1.red == color2.red && color1.green == color2.green && color1.blue == color2.blue && color1.alpha == color2.alpha;
        }

        public static bool operator !=( DrawingColor color1, DrawingColor color2 )
        {
            return !(color1 == color2);
        }

        #endregion
    }
}
