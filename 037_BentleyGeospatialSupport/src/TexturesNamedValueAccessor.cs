/*
 * Binds a list of ITexture to a named value on an extendable for AppearanceHelper's texture
 * methods.
 */
using Bentley.Collections;
using System.Collections.Generic;

namespace Bentley.Geospatial.Support
{
    [KeyName("Bentley.Appearance.ITextures")]
    internal sealed class TexturesNamedValueAccessor : NamedValueAccessor<TexturesNamedValueAccessor, IList<ITexture>>
    {
        #region Private Types & Fields

        private const string TEXTURES_KEYNAME = "Bentley.Appearance.ITextures";

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Private, so no instance is created outside and all use stays static.
        /// </summary>
        private TexturesNamedValueAccessor()
        {}

        #endregion
    }
}
