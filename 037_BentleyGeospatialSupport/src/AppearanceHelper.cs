using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bentley.Collections;
using Bentley.ECObjects.Schema;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// The key name is the lookup key in an extendable's extended data; renaming it hides
    /// appearances stored under the old key.
    /// </summary>
    [KeyName("Bentley.Appearance.IAppearance")]
    internal sealed class AppearanceNamedValueAccessor : NamedValueAccessor<AppearanceNamedValueAccessor, IAppearance>
    {
        #region Private Types & Fields

        /// <summary>
        /// Must stay equal to the KeyName attribute string above.
        /// </summary>
        private const string APPEARANCE_KEYNAME = "Bentley.Appearance.IAppearance";

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Private so the accessor is used only through its static members.
        /// </summary>
        private AppearanceNamedValueAccessor()
        {
        }

        #endregion
    }

    /// <summary>Static class providing helper methods for accessing appearance, textures, texture references, and texture coordinates in/from extendables.</summary>
    /// <seealso cref="IExtendable"/>
    /// <seealso cref="IExtendable.ExtendedData"/>
    /// <seealso cref="IAppearance"/>
    /// <seealso cref="ITexture"/>
    /// <seealso cref="ITextureReference"/>
    public static class AppearanceHelper
    {
        /// <summary>
        /// Returns whether the specifed extendable contains <see cref="IAppearance"/>.
        /// </summary>
        /// <param name="extendable">
        /// The instance to query whether contains an <see cref="IAppearance"/> object.
        /// </param>
        /// <returns>
        /// True when the supplied extendable contains <see cref="IAppearance"/>, false otherwise.
        /// </returns>
        public static bool IsAppearanceContainedIn(IExtendable extendable)
        {
            // Every public helper rejects a null extendable with ArgumentNullException before
            // touching the accessor.
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return AppearanceNamedValueAccessor.IsContainedIn(extendable);
        }

        /// <summary>
        /// Returns whether the specified extendable contains a list of <see cref="ITexture"/>'s.
        /// </summary>
        /// <param name="extendable">
        /// The instance to query whether contains a list of <see cref="ITexture"/>'s.
        /// </param>
        /// <returns>
        /// True when the supplied extendable contains a list of <see cref="ITexture"/>'s, false otherwise.
        /// </returns>
        public static bool IsTextureContainedIn(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TexturesNamedValueAccessor.IsContainedIn(extendable);
        }

        /// <summary>
        /// Returns whether the specified extendable contains a list of <see cref="ITextureReference"/>'s.
        /// </summary>
        /// <param name="extendable">
        /// The instance to query whether contains a list of <see cref="ITextureReference"/>'s.
        /// </param>
        /// <returns>
        /// True when the supplied extendable contains a list of <see cref="ITextureReference"/>s, false otherwise.
        /// </returns>
        public static bool IsTextureReferenceContainedIn(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TextureReferencesNamedValueAccessor.IsContainedIn(extendable);
        }

        /// <summary>
        /// Returns whether the specified extendable contains a list of texture coordinates.
        /// </summary>
        /// <param name="extendable">
        /// The instance to query whether contains a list of texture coordinates. 
        /// </param>
        /// <returns>
        /// True when the supplied extendable contains a list of texture coordinates, false otherwise.
        /// </returns>
        public static bool IsTextureCoordinateContainedIn(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TextureCoordinatesNamedValueAccessor.IsContainedIn(extendable);
        }

        /// <summary>
        /// Removes the <see cref="IAppearance"/> object embedded in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The instance from which an <see cref="IAppearance"/> object is removed.
        /// </param>
        public static void RemoveAppearanceFrom(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            AppearanceNamedValueAccessor.RemoveFrom(extendable);
        }

        /// <summary>
        /// Removes the list of <see cref="ITexture"/>'s embedded in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The instance from which the list of <see cref="ITexture"/>'s where to be removed.
        /// </param>
        public static void RemoveTexturesFrom(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            TexturesNamedValueAccessor.RemoveFrom(extendable);
        }

        /// <summary>
        /// Removes the list of <see cref="ITextureReference"/> embedded in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The instance from which the list of <see cref="ITextureReference"/> where to be removed.
        /// </param>
        public static void RemoveTextureReferencesFrom(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            TextureReferencesNamedValueAccessor.RemoveFrom(extendable);
        }

        /// <summary>
        /// Removes the list of texture coordinates embedded in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The instance from which the list of texture coordinates where to be removed.
        /// </param>
        public static void RemoveTextureCoordinatesFrom(IExtendable extendable)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            TextureCoordinatesNamedValueAccessor.RemoveFrom(extendable);
        }

        /// <summary>
        /// Embeds the <see cref="IAppearance"/> object in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The extendable to which to attach the supplied appearance object.
        /// </param>
        /// <param name="appearance">
        /// The appearance object to attach to the given extendable.
        /// </param>
        public static void SetAppearanceIn(IExtendable extendable, IAppearance appearance)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            // A null appearance is refused rather than stored; use RemoveAppearanceFrom to clear
            // the entry.
            ArgumentChecker.ThrowIfNull(appearance, "appearance");
            AppearanceNamedValueAccessor.SetIn(extendable, appearance);
        }

        /// <summary>
        /// Embeds the list of <see cref="ITexture"/>'s in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The extendable to which to attach the supplied list of <see cref="ITexture"/>'s object.
        /// </param>
        /// <param name="textures">
        /// The list of textures to attach to the given extendable.
        /// </param>
        public static void SetTexturesIn(IExtendable extendable, IList<ITexture> textures)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            // An empty list passes this check and is stored as is; only null is rejected.
            ArgumentChecker.ThrowIfNull(textures, "textures");
            TexturesNamedValueAccessor.SetIn(extendable, textures);
        }

        /// <summary>
        /// Embeds the list of <see cref="ITextureReference"/> in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The extendable to which to attach the supplied list of <see cref="ITextureReference"/> object.
        /// </param>
        /// <param name="textureReferences">
        /// The list of texture references to attach to the given extendable.
        /// </param>
        public static void SetTextureReferencesIn(IExtendable extendable, IList<ITextureReference> textureReferences)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            ArgumentChecker.ThrowIfNull(textureReferences, "textureReferences");
            TextureReferencesNamedValueAccessor.SetIn(extendable, textureReferences);
        }

        /// <summary>
        /// Embeds the list of texture coordinates in the specified extendable.
        /// </summary>
        /// <param name="extendable">
        /// The extendable to which to attach the supplied list of texture coordinates object.
        /// </param>
        /// <param name="textureCoordinates">
        /// The list of texture coordinates to attach to the given extendable.
        /// </param>
        public static void SetTextureCoordinatesIn(IExtendable extendable, IList<PointF> textureCoordinates)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            ArgumentChecker.ThrowIfNull(textureCoordinates, "textureCoordinates");
            TextureCoordinatesNamedValueAccessor.SetIn(extendable, textureCoordinates);
        }

        /// <summary>
        /// Attempts to retrieve an <see cref="IAppearance"/> object embedded in the supplied extandable.
        /// </summary>
        /// <param name="extendable">
        /// The extendable instance from which to retrieve the embedded appearance object.
        /// </param>
        /// <param name="appearance">
        /// The returned appearance object embedded in the supplied extendable.
        /// </param>
        /// <returns>
        /// True when an embedded appearance object is found, false otherwise.
        /// </returns>
        public static bool TryGetAppearanceFrom(IExtendable extendable, out IAppearance appearance)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            // The out value comes from the accessor; callers should rely on the return value, not
            // on the out value, to tell whether data was found.
            return AppearanceNamedValueAccessor.TryGetFrom(extendable, out appearance);
        }

        /// <summary>
        /// Attempts to retrieve a list of <see cref="ITexture"/>'s embedded in the supplied extandable.
        /// </summary>
        /// <param name="extendable">
        /// The extandable instance from which to receive the embedded list of <see cref="ITexture"/>'s.
        /// </param>
        /// <param name="textures">
        /// The list of textures retrieved from the supplied extandable.
        /// </param>
        /// <returns>
        /// True when an embedded list of texture is found, false otherwise.
        /// </returns>
        public static bool TryGetTexturesFrom(IExtendable extendable, out IList<ITexture> textures)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TexturesNamedValueAccessor.TryGetFrom(extendable, out textures);
        }

        /// <summary>
        /// Attempts to retrieve a list of <see cref="ITextureReference"/>'s embedded in the supplied extandable.
        /// </summary>
        /// <param name="extendable">
        /// The extandable instance from which to receive the embedded list of <see cref="ITextureReference"/>'s.
        /// </param>
        /// <param name="textureReferences">
        /// The list of texture references retrieved from the supplied extandable.
        /// </param>
        /// <returns>
        /// True when an embedded list of texture references is found, false otherwise.
        /// </returns>
        public static bool TryGetTextureReferencesFrom(IExtendable extendable, out IList<ITextureReference> textureReferences)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TextureReferencesNamedValueAccessor.TryGetFrom(extendable, out textureReferences);
        }

        /// <summary>
        /// Attempts to retrieve a list of texture coordinates embedded in the supplied extandable.
        /// </summary>
        /// <param name="extendable">
        /// The extandable instance from which to receive the embedded list of texture coordinates.
        /// </param>
        /// <param name="textureCoordinates">
        /// The list of texture coordinates retrieved from the supplied extandable.
        /// </param>
        /// <returns>
        /// True when an embedded list of texture coordinates is found, false otherwise.
        /// </returns>
        public static bool TryGetTextureCoordinatesFrom(IExtendable extendable, out IList<PointF> textureCoordinates)
        {
            ArgumentChecker.ThrowIfNull(extendable, "extendable");
            return TextureCoordinatesNamedValueAccessor.TryGetFrom(extendable, out textureCoordinates);
        }

        /// <summary>
        /// Copies the extended data associated with a particular object to another object, in particular to copy appearance objects.
        /// </summary>
        /// <param name="source">
        /// The object from which extended data is to be copied.
        /// </param>
        /// <param name="target">
        /// The object which will receive the extended data.
        /// </param>
        public static void CopyExtendedData(IExtendable source, IExtendable target)
        {
            // Both ends are checked up front so nothing is copied to the target when either
            // argument is null.
            ArgumentChecker.ThrowIfNull(source, "source");
            ArgumentChecker.ThrowIfNull(target, "target");

            IAppearance appearance = null;

            // Each kind is copied only when present in the source, so data the target already
            // holds for a missing kind stays untouched.
            if (TryGetAppearanceFrom(source, out appearance))
            {
                // The same appearance object is stored in the target, so later changes to it show
                // in both objects.
                SetAppearanceIn(target, appearance);
            }

            IList<ITexture> textures = null;

            if (TryGetTexturesFrom(source, out textures))
            {
                // The list reference is stored in the target, so both objects then share one list.
                SetTexturesIn(target, textures);
            }

            IList<ITextureReference> textureReferences = null;

            if (TryGetTextureReferencesFrom(source, out textureReferences))
            {
                SetTextureReferencesIn(target, textureReferences);
            }

            IList<PointF> textureCoordinates = null;

            // Texture coordinates are copied last; the four kinds are independent and the order
            // has no effect on the result.
            if (TryGetTextureCoordinatesFrom(source, out textureCoordinates))
            {
                SetTextureCoordinatesIn(target, textureCoordinates);
            }
        }
    }
}
