using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.FlowMaster.Images
{
	/// <summary>
	/// The images of the project explorer and of the worksheet type list (small and large), by
	/// index. The pictures themselves are blank placeholders.
	/// </summary>
	public static class WorksheetImages
	{
		private const int ImageCount = 40;
		private static ImageList s_images;
		private static ImageList s_largeImages;

		public static ImageList Images
		{
			get
			{
				if (s_images == null)
					s_images = NewImageList(16);
				return s_images;
			}
		}

		public static ImageList LargeImages
		{
			get
			{
				if (s_largeImages == null)
					s_largeImages = NewImageList(32);
				return s_largeImages;
			}
		}

		private static ImageList NewImageList(int size)
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size(size, size);
			for (int i = 0; i < ImageCount; i++)
				images.Images.Add(new Bitmap(size, size));
			return images;
		}
	}
}
