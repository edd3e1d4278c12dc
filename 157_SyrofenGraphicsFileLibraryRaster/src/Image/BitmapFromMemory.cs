/*
 * Holds a bitmap decoded from an in-memory byte stream together with its texture filter choices.
 * Tiles are cut through the base tile method with its last flag set to true, unlike the
 * file-backed class, and the one-argument loader treats the stream as having no alpha.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    internal partial class BitmapFromMemory : BitmapBase, IBitmapFromMemory, IBitmapTextureOptions
    {
        /// <summary>
        /// Public fields backing TextureMagFilter and TextureMinFilter; writing them directly
        /// bypasses the properties.
        /// </summary>
        public EnumTextureMagFilter m_magFilter;
        public EnumTextureMinFilter m_minFilter;

        #region IBitmapFromMemory Members

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool LoadBitmapFromMemory(byte[] byteStream)
        {
            return LoadBitmapFromMemory(byteStream, false);
        }

        public override System.Drawing.Bitmap GetBitmapTile32(int x, int y, int width, int height, byte alpha)
        {
            return base.GetBitmapTile32(x, y, width, height, alpha, true);
        }

        public unsafe CBitmapFromMemory* GetBitmapFromMemory()
        {
            return (CBitmapFromMemory*)GetBitmap();
        }
        #endregion

        #region IBitmapTextureOptions Members

        public virtual EnumTextureMagFilter TextureMagFilter
        {
            get
            {
                return m_magFilter;
            }
            set
            {
                m_magFilter = value;
            }
        }

        public virtual EnumTextureMinFilter TextureMinFilter
        {
            get
            {
                return m_minFilter;
            }
            set
            {
                m_minFilter = value;
            }
        }
        #endregion
    }
}
