using Bentley.ECObjects.Schema;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// Class which provides helper methods for the GeoAppearance ECSchema and related EC custom attributes.
    /// </summary>
    public static class AppearanceSchemaHelper
    {
        /// <summary>
        /// Name of texture image class defined in the GeoAppearance ECSchema.
        /// </summary>
        public const string TEXTUREIMAGE_CLASSNAME = "TextureImage";

        /// <summary>
        /// Name of the image data property defined in the GeoAppearance ECSchema.
        /// </summary>
        public const string TEXTURE_IMAGEDATA_PROPERTYNAME = "Data";

        /// <summary>
        /// Returns the GeoAppearance ECSchema object.
        /// </summary>
        /// <remarks>
        /// Wrapper to StandardSchemaHelper, kept for backward compatibility reasons.
        /// </remarks>
        public static IECSchema GeoAppearanceSchema
        {
            // Delegates to StandardSchemaHelper, so both properties always return the same schema.
            get { return StandardSchemaHelper.GeoAppearanceSchema; }
        }

        /// <summary>
        /// Returns the texture EC class defined in the GeoAppearance ECSchema object.
        /// </summary>
        public static IECClass TextureImageECClass
        {
            // The indexer result is returned unchecked; callers get whatever the schema yields
            // when the class is absent.
            get { return GeoAppearanceSchema[TEXTUREIMAGE_CLASSNAME]; }
        }
    }
}
