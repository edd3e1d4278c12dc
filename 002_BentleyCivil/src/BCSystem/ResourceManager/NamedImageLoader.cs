/*
 * Resolves named icons through a pluggable loader held by a process-wide singleton. A
 * NamedImageLoader subclass decides how a name and a size map to an icon and what it caches.
 * NamedImageManager is created once by Initialize, and its methods pass requests to that loader,
 * returning null for null or empty names without calling it; the image getters turn the icon into
 * a new Bitmap. Release disposes the loader and clears the singleton, after which Instance throws
 * until Initialize runs again.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Drawing;
using System.Collections;


namespace Bentley.Civil.BCSystem.ResourceManager
{
    /// <summary>
    /// Subclasses implement the lookup and own any cached icons, freeing them in Dispose.
    /// </summary>
    public abstract class NamedImageLoader : IDisposable
    {
        #region Public Methods
        public abstract System.Collections.Generic.IDictionary<String, System.Drawing.Icon> GetCachedImages(System.Drawing.Size size);
        #endregion

        #region Internal Methods
        /// <summary>
        /// Fixes the size at 24 by 24 pixels when the caller gives none.
        /// </summary>
        internal System.Drawing.Icon GetNamedIcon(String name)
        {
            return GetNamedImageBySize(name, new System.Drawing.Size(24, 24));
        }
        internal System.Drawing.Icon GetNamedIconBySize(String name, System.Drawing.Size size)
        {
            return GetNamedImageBySize(name, size);
        }
        #endregion

        #region Protected Methods
        protected abstract System.Drawing.Icon GetNamedImageBySize(String name, System.Drawing.Size size);
        #endregion

        #region IDisposable Members
        public abstract void Dispose();

        #endregion
    }

    public sealed class NamedImageManager
    {
        #region Data Members
        /// <summary>
        /// Null before Initialize and again after Release.
        /// </summary>
        private static NamedImageManager s_instance;
        #endregion

        #region Data Members

        // this is a singleton class
        private NamedImageLoader m_namedImageLoader;

        #endregion

        #region Constructors and Initializers
        private NamedImageManager(NamedImageLoader namedImageLoader)
        {
            m_namedImageLoader = namedImageLoader;
        }
        /// <summary>
        /// Rejects null so the manager always has a loader; a second call without an intervening
        /// Release throws.
        /// </summary>
        public static void Initialize(NamedImageLoader namedIconLoader)
        {
            if( namedIconLoader == null )
            {
                throw new ArgumentNullException("namedIconLoader");
            }

            if (s_instance == null)
            {
                s_instance = new NamedImageManager(namedIconLoader);
            }
            else
            {
                throw new System.InvalidOperationException("NamedIconManager already initialized");
            }
        }

        public static void Release()
        {
            if (s_instance != null)
            {
                // The loader is disposed before the reference is dropped; with no instance, this
                // only leaves the field null.
                s_instance.m_namedImageLoader.Dispose();
            }
            s_instance = null;
        }

        #endregion

        #region Property Accessors
        // singleton instance
        public static NamedImageManager Instance
        {
            get
            {
                if (s_instance != null)
                {
                    return s_instance;
                }

                throw new System.InvalidOperationException("NamedIconManager not yet initialized");
            }

        }
        #endregion

        #region Public Methods

        public System.Drawing.Image GetImage(String name)
        {
            System.Drawing.Icon icon = GetIcon(name);
            if (icon != null)
            {
                // ToBitmap builds a new Bitmap on each call, which the caller then owns.
                return icon.ToBitmap();
            }
            else
            {
                return null;
            }
        }

        public System.Drawing.Image GetImageBySize(String name, System.Drawing.Size size)
        {
            System.Drawing.Icon icon = GetIconBySize(name, size);
            if (icon != null)
            {
                return icon.ToBitmap();
            }
            else
            {
                return null;
            }
        }

        public System.Drawing.Icon GetIcon(String name)
        {
            System.Drawing.Icon icon = null;

            // Null or empty names return null without calling the loader.
            if (m_namedImageLoader != null && !string.IsNullOrEmpty(name))
            {
                icon = m_namedImageLoader.GetNamedIcon(name);
            }

            return icon;
        }

        public System.Drawing.Icon GetIconBySize(String name, System.Drawing.Size size)
        {
            System.Drawing.Icon icon = null;

            if (m_namedImageLoader != null && !string.IsNullOrEmpty(name))
            {
                icon = m_namedImageLoader.GetNamedIconBySize(name, size);
            }

            return icon;
        }

        /// <summary>
        /// Returns whatever dictionary the loader exposes for that size; the manager adds no
        /// caching of its own.
        /// </summary>
        public System.Collections.Generic.IDictionary<String, System.Drawing.Icon> GetCachedIcons(System.Drawing.Size size)
        {
            if (m_namedImageLoader != null)
            {
                return m_namedImageLoader.GetCachedImages(size);
            }
            else
            {
                return null;
            }
        }
        #endregion
    }


}
