using System;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Syrofen.Support.Win32Api;

namespace Syrofen.Framework.UI.Integration
{
	/// <summary>
	/// Holds only static members. The private constructor prevents instances.
	/// </summary>
	public sealed class ImageLibrary
	{
		/// <summary>
		/// Only static members should be used in this class.
		/// </summary>
		private ImageLibrary()
		{
		}

		/// <summary>
		/// Converts Bitmap to BitmapSource.
		/// </summary>
		/// <param name="bitmap">Bitmap to convert.</param>
		/// <returns>BitmapSource.</returns>
		internal static BitmapSource ConvertBitmapToBitmapSource(Bitmap bitmap)
		{
			// GetHbitmap creates a GDI bitmap owned by this method. The finally block deletes it
			// even when conversion throws.
			IntPtr hBitmap = bitmap.GetHbitmap();
			BitmapSource bitmapSource = null;

			try
			{
				bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
										hBitmap,
										IntPtr.Zero,
										System.Windows.Int32Rect.Empty,
										BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				Gdi32Dll.DeleteObject(hBitmap);
			}

			return bitmapSource;
		}

		/// <summary>
		/// Converts Icon to BitmapSource.
		/// </summary>
		/// <param name="icon">Icon to convert.</param>
		/// <returns>BitmapSource.</returns>
		public static BitmapSource ConvertBitmapToBitmapSource(Icon icon)
		{
			// The icon is converted through Bitmap and reuses the Bitmap overload.
			return ConvertBitmapToBitmapSource(icon.ToBitmap());
		}
	}
}
