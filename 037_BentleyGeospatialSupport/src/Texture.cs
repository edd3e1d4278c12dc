using System;
using Bentley.Collections;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// Class that represent an image that can be applied to an object.
    /// </summary>
    [Serializable]
    public sealed class Texture : TextureReference, ITexture
    {
        #region Private Instance Data

        private byte[] m_textureImage;

        #endregion

        #region ITexture Members

        /// <summary>
        /// Gets the embedded texture image.
        /// </summary>
        /// <returns>A binary encoded array of bytes.</returns>
        public byte[] GetTextureImage()
        {
            // Returns the stored array itself, so changes to it alter this texture's image.
            return m_textureImage;
        }

        /// <summary>
        /// Sets an embedded texture image.
        /// </summary>
        /// <param name="imageBinaryRepresentation">A binary array that is embedded.</param>
        public void SetTextureImage(byte[] imageBinaryRepresentation)
        {
            // The caller's array is kept by reference, not copied; null clears the image.
            m_textureImage = imageBinaryRepresentation;
        }

        #endregion
    }
}
