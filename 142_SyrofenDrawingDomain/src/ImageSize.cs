using System.Globalization;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Defines an <see cref="IPortableBackground"/> image size.
    /// </summary>
    public struct ImageSize
    {
        /// <summary>
        /// Dimensions are not validated; zero or negative values are stored as given.
        /// </summary>
        private int m_width;
        private int m_height;

        /// <summary>
        /// Constructs a <see cref="ImageSize"/> with a given width and height.
        /// </summary>
        /// <param name="width">The image's width.</param>
        /// <param name="height">The image's height.</param>
        public ImageSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>
        /// Formatted as "Width x Height"
        /// </summary>
        /// <returns>Formatted as "Width x Height"</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every locale, for example "640 x 480".
            return string.Format(CultureInfo.InvariantCulture,"{0} x {1}", Width , Height);
        }


        /// <summary>
        /// Width of the image.
        /// </summary>
        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        /// <summary>
        /// Height of the image.
        /// </summary>
        public int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }
    }
}
