/*
 * Holds one textured rectangle: its world size and canvas color (1x1 and black unless given), a
 * texture loaded through one of the LoadImageW overloads, and a display list that draws it. All
 * the byte-array overloads funnel into CreateImageFromByteArray, and all the Bitmap overloads into
 * CreateImageFromBitmap. The defaults filled in are clamp wrapping, nearest filtering, replace
 * mode and no mipmaps. MakeDisplayList builds the list from the size and image ID held at the
 * moment it is called. It must therefore be called again after WorldSize or the image changes.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using System.Drawing;
using Syrofen.Support.Library;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CTextureManager and CDisplayListManager.
    /// </summary>
    public partial class ImageNode : IImageNode
    {
        #region Fields
        /// <summary>
        /// Native managers that create and delete the texture and display list IDs stored in the
        /// fields below.
        /// </summary>
        private unsafe CTextureManager* m_textureManager;
        private unsafe CDisplayListManager* m_displayListManager;
        private uint m_imageId;
        private uint m_displayListId;
        /// <summary>
        /// Exposed read-only through IsImageLoaded; nothing in this part of the class sets it.
        /// </summary>
        private bool m_isImageLoaded;
        private SizeF m_size;
        private Color m_color;
        #endregion

        public ImageNode(SizeF size, Color color)
        {
            // Every constructor goes through InitializeFields, so any added setup belongs there.
            InitializeFields(size, color);
        }

        public ImageNode(Color color)
        {
            // A 1x1 world size is used whenever no size is given.
            SizeF defaultSizeOf1 = new SizeF(1, 1);
            InitializeFields(defaultSizeOf1, color);
        }

        public ImageNode(SizeF size)
        {
            InitializeFields(size, Color.Black);
        }

        public ImageNode()
        {
            SizeF defaultSizeOf1 = new SizeF(1, 1);
            InitializeFields(defaultSizeOf1, Color.Black);
        }

        #region IImageNode Members
        public virtual SizeF WorldSize
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public virtual Color CanvasColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        #region Image
        /// <summary>
        /// The fully specified form; the shorter overloads call the same helper with fixed
        /// defaults.
        /// </summary>
        public virtual void LoadImageW(byte[] imageData,
                                int width, int height,
                                 PixelFormat pixelFormat,
                                  bool genMipmaps,
                                  WrapStyle wrapS,
                                  WrapStyle wrapT,
                                  MagnificationFilter magFilter,
                                  MinificationFilter minFilter,
                                  EnvironmentMode envMode)
        {
            CreateImageFromByteArray(imageData, width, height, pixelFormat,
                    genMipmaps, wrapS, wrapT, magFilter, minFilter, envMode);
        }

        public virtual void LoadImageW(byte[] imageData,
                                int width, int height,
                                 PixelFormat pixelFormat,
                                  bool genMipmaps)
        {
            // Keeps the caller's mipmap choice and fills in clamp wrapping, nearest filtering and
            // replace mode.
            CreateImageFromByteArray(imageData, width, height, pixelFormat,
                    genMipmaps, WrapStyle.Clamp, WrapStyle.Clamp, MagnificationFilter.Nearest,
                    MinificationFilter.Nearest, EnvironmentMode.Replace);
        }

        public virtual void LoadImageW(byte[] imageData,
                                int width, int height,
                                 PixelFormat pixelFormat)
        {
            // Same as above, but with mipmap generation turned off.
            CreateImageFromByteArray(imageData, width, height, pixelFormat,
                    false, WrapStyle.Clamp, WrapStyle.Clamp, MagnificationFilter.Nearest,
                    MinificationFilter.Nearest, EnvironmentMode.Replace);
        }

        public virtual void LoadImageW(Bitmap bitmap,
                                       bool genMipmaps,
                                        WrapStyle wrapS,
                                         WrapStyle wrapT,
                                          MagnificationFilter magFilter,
                                           MinificationFilter minFilter,
                                           EnvironmentMode envMode,
                                            Color colorKey)
        {
            // The final true tells the helper to use colorKey; this is the only Bitmap overload
            // that passes true.
            CreateImageFromBitmap(bitmap, genMipmaps, wrapS, wrapT, magFilter,
                minFilter, envMode, colorKey, true);
        }

        public virtual void LoadImageW(Bitmap bitmap,
                                        bool genMipmaps,
                                        WrapStyle wrapS,
                                         WrapStyle wrapT,
                                          MagnificationFilter magFilter,
                                           MinificationFilter minFilter,
                                           EnvironmentMode envMode)
        {
            // Passes false along with Color.Black; the other two Bitmap overloads do the same.
            CreateImageFromBitmap(bitmap, genMipmaps, wrapS, wrapT, magFilter,
                minFilter, envMode, Color.Black, false);
        }

        public virtual void LoadImageW(Bitmap bitmap, bool genMipmaps)
        {
            CreateImageFromBitmap(bitmap, genMipmaps, WrapStyle.Clamp, WrapStyle.Clamp,
                MagnificationFilter.Nearest, MinificationFilter.Nearest,
                EnvironmentMode.Replace, Color.Black, false);
        }

        public virtual void LoadImageW(Bitmap bitmap)
        {
            CreateImageFromBitmap(bitmap, false, WrapStyle.Clamp, WrapStyle.Clamp,
                MagnificationFilter.Nearest, MinificationFilter.Nearest,
                EnvironmentMode.Replace, Color.Black, false);
        }


        public virtual bool IsImageLoaded { get { return m_isImageLoaded; } }
        #endregion
        #endregion

        #region Internal Properties
        /// <summary>
        /// Hands out the raw manager pointer; this object keeps ownership, and callers must not
        /// outlive it with the pointer.
        /// </summary>
        internal unsafe CTextureManager* TextureManager { get { return m_textureManager; } }
        internal uint ImageID { get { return m_imageId; } }
        /// <summary>
        /// Zero until MakeDisplayList has run, and also after a list was deleted without a new one
        /// replacing it.
        /// </summary>
        internal uint DisplayListID { get { return m_displayListId; } }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Replaces any existing list with a new one built from the current size and ImageID, and
        /// returns the new list ID. If awt fails, the old list is already gone at that point.
        /// </summary>
        internal unsafe uint MakeDisplayList()
        {
            uint result;

            //if the display list already exists, then delete it.
            if (Module1.IsDisplayList(m_displayListManager, m_displayListId))
            {
                Module1.DeleteDisplayList(m_displayListManager, m_displayListId);
                // Clearing the ID means awt receives 0 instead of the ID of the list just deleted.
                m_displayListId = 0;
            }

            // Width and height are read now, so later WorldSize changes are not reflected until
            // this runs again.
            m_displayListId = Module1.awt(m_displayListManager, m_displayListId, m_size.Width, m_size.Height, ImageID);
            result = m_displayListId;
            return result;
        }
        #endregion

        public void DestroyImageNode()
        {
            // Only suppresses finalization; the texture and the display list are not deleted here.
            GC.SuppressFinalize(this);
        }
    }
}
