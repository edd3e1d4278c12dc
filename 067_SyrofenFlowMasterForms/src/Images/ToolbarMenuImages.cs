using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Images
{
	/// <summary>
	/// The images of the toolbars, menus and tab pages of the worksheet windows, by index, and the
	/// text and tooltip of the toolbar buttons. The pictures themselves are blank placeholders.
	/// </summary>
	public static class ToolbarMenuImages
	{
		public enum Icons
		{
			PrintPreview,
			PRINT,
			print,
			OPTIONS,
			RatingTableSetup
		}

		public enum ToolbarMenuImagesEnum
		{
			eMessagesImgIndex = 35,
			eMessagesNoImgIndex = 36
		}

		/// <summary>
		/// The messages tab when the worksheet has calculation messages, and when it has none.
		/// </summary>
		public const int Exclude = (int)ToolbarMenuImagesEnum.eMessagesImgIndex;
		public const int Message = (int)ToolbarMenuImagesEnum.eMessagesNoImgIndex;
		public const int MessagesTab = (int)ToolbarMenuImagesEnum.eMessagesImgIndex;
		public const int MessagesTabEmpty = (int)ToolbarMenuImagesEnum.eMessagesNoImgIndex;

		private const int ImageCount = 40;
		private static ImageList s_images;

		public static ImageList Images
		{
			get
			{
				if (s_images == null)
				{
					s_images = new ImageList();
					s_images.ImageSize = new Size(16, 16);
					for (int i = 0; i < ImageCount; i++)
						s_images.Images.Add(new Bitmap(16, 16));
				}
				return s_images;
			}
		}

		public static string ImageText(Icons icon)
		{
			return TextManager.Current["fmToolbar" + icon.ToString().ToUpperInvariant()];
		}

		public static string ImageTooltip(Icons icon)
		{
			return TextManager.Current["fmToolbar" + icon.ToString().ToUpperInvariant() + "Tooltip"];
		}
	}
}
