/*
 * Binds a list of ITextureReference to a named value on an extendable, reached through
 * AppearanceHelper's static texture-reference methods.
 */
using Bentley.Collections;
using System.Collections.Generic;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// Same string as the private constant below, so keep the two identical.
    /// </summary>
    [KeyName("Bentley.Appearance.ITextureReferences")]
    internal sealed class TextureReferencesNamedValueAccessor : NamedValueAccessor<TextureReferencesNamedValueAccessor, IList<ITextureReference>>
    {
        #region Private Types & Fields

        private const string TEXTUREREFERENCES_KEYNAME = "Bentley.Appearance.ITextureReferences";

        #endregion

        #region Construction & Destruction

        private TextureReferencesNamedValueAccessor()
        {}

        #endregion
    }
}
