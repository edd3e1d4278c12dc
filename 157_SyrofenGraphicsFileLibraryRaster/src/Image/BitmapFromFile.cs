/*
 * Loads an image file into the native record through several load variants and records the outcome
 * in LoadState. Each load first calls Unload, passes the file name as a temporary ANSI copy in
 * unmanaged memory and frees that copy after the native call. The lazy variant reads only the
 * image's dimensions up front and marks the texture loaded, deferring decoding until
 * TryLoadPixmap; if the dimensions cannot be read it falls back to a full load.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    internal partial class BitmapFromFile : BitmapBase, IBitmapFromFile
    {
        #region IBitmapFromFile Members

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LoadFromFile(string fileName, int width, int height)
        {
            Unload();

            bool result;
            // The native loader takes an ANSI char pointer, so the name is copied to unmanaged
            // memory and released once the call returns.
            IntPtr pa = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
            result = CBitmapFromFile_LoadFromFile(GetBitmapFromFile(), (sbyte *)pa.ToPointer(), width, height);

            // LoadState changes only on success; a failed load leaves it as it was, and the cause
            // is read through LastError.
            if (result)
                this.LoadState = EnumLoadState.NormallyLoaded;
            
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pa);

            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LoadFromFile(string fileName)
        {
            Unload();

            bool result;
            IntPtr pa = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
            result = CBitmapFromFile_LoadFromFile(GetBitmapFromFile(), (sbyte*)pa.ToPointer());
            if (result)
                LoadState = EnumLoadState.NormallyLoaded;
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pa);

            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LoadFromFileForTiling32(string fileName, int width, int height)
        {
            Unload();

            bool result;
            IntPtr pa = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
            result = CBitmapFromFile_LoadFromFileForTiling32(GetBitmapFromFile(), (sbyte *)(pa.ToPointer()), width, height);
            if (result)
                this.LoadState = EnumLoadState.NormallyLoaded;

            System.Runtime.InteropServices.Marshal.FreeHGlobal(pa);

            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LoadFromFileForTiling32(string fileName)
        {
            Unload();

            bool result;
            IntPtr pa = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
            result = CBitmapFromFile_LoadFromFileForTiling32(GetBitmapFromFile(), (sbyte*)(pa.ToPointer()));
            if (result)
                LoadState = EnumLoadState.NormallyLoaded;
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pa);

            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LazyLoadFromFile(string fileName, int width, int height)
        {
            Unload();

            CBitmapFromFile* bitmap;
            bool result = false;
            // An invalid file returns false before any unmanaged copy is made, so that path has
            // nothing to free.
            if (IsImageFileValid(fileName))
            {
                IntPtr pfileName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(fileName);
                // When the size can be read it is written into width and height, so the native
                // record reports the file's size without decoding any pixels.
                if (GetImageDimension(fileName, ref width, ref height))
                {
                    bitmap = GetBitmapFromFile();
                    CBitmapFromFile_LazyLoadFromFile(bitmap, (sbyte*)pfileName.ToPointer());
                    // Setting the loaded flag by hand makes Width, Height and BitmapLoaded report
                    // the file's size before decoding.
                    bitmap->m_textureLoaded = 1;
                    bitmap->m_originalTextureWidth = width;
                    bitmap->m_originalTextureHeight = height;
                    result = true;
                    LoadState = EnumLoadState.LazyLoading;
                }
                else
                {
                    // Without readable dimensions a lazy load cannot proceed, so the file is
                    // decoded now with the width and height given.
                    result = CBitmapFromFile_LoadFromFile(GetBitmapFromFile(), (sbyte *)pfileName.ToPointer(), width, height);
                    if (result)
                        LoadState = EnumLoadState.NormallyLoaded;
                }

                System.Runtime.InteropServices.Marshal.FreeHGlobal(pfileName);
            }
            return result;
        }

        public override unsafe IntPtr TryLoadPixmap()
        {
            if (LoadState == EnumLoadState.NotLoaded)
                return System.IntPtr.Zero;
            if (LoadState == EnumLoadState.LazyLoading)
            {
                // The state moves to LazyLoaded before the decode attempt, so a failed lazy decode
                // is tried once; later calls go straight to the base check.
                LoadState = EnumLoadState.LazyLoaded;
                if (!CBitmapFromFile_TryLazyLoadFromFile(this.GetBitmapFromFile()))
                    return System.IntPtr.Zero;
            }
            return base.TryLoadPixmap();
        }

        public virtual unsafe string FileName
        {
            get
            {
                // Reads the name stored in the native record, not the string passed to a load
                // call.
                IntPtr filename = new IntPtr(this.GetBitmapFromFile()->m_psFileName);
                return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(filename);
            }
        }
        #endregion

        #region Helper Methods

        protected unsafe CBitmapFromFile* GetBitmapFromFile()
        {
            return (CBitmapFromFile*)GetBitmap();
        }

        #endregion
    }

}
