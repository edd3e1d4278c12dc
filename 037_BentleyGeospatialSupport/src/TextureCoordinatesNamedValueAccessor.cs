/*
 * Binds a list of PointF texture coordinates to a named value on an extendable, and
 * AppearanceHelper calls its static members to test, set, get and remove that list.
 */
using Bentley.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Bentley.Geospatial.Support
{
    [KeyName("Bentley.Appearance.TextureCoordinates")]
    internal sealed class TextureCoordinatesNamedValueAccessor : NamedValueAccessor<TextureCoordinatesNamedValueAccessor, IList<System.Drawing.PointF>>
    {
        #region Private Types & Fields

        private const string TEXTURECOORDINATES_KEYNAME = "Bentley.Appearance.TextureCoordinates";

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Private, so the type is reached only through static calls.
        /// </summary>
        private TextureCoordinatesNamedValueAccessor()
        {}

        #endregion
    }

}
