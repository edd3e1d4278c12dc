using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.Mapping;
using Syrofen.Maps;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Manages the background layer logo for Bing Maps/Analytics Object Maps.
	/// </summary>
	public partial class BackgroundLayerVirtualMapsLogo : IBackgroundLayerVirtualMapsLogo
	{
		#region Data Members

		/// <summary>
		/// Loaded on first access to Bitmap; stays null until then.
		/// </summary>
		Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap	m_virtualMapLogo;
		/// <summary>
		/// Not set by any code in this class, so it reads null unless filled elsewhere.
		/// </summary>
		ImagePointMap[]		m_logoImagePointMap;

		uint				m_logoImageID;
		bool				m_isLoaded;
		bool				m_isGenerated;

		string				m_resourceName;

		#endregion


		#region Construction
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BackgroundLayerVirtualMapsLogo"/> class. 
		/// </summary>
		public BackgroundLayerVirtualMapsLogo(string resourceName)
		{
			m_resourceName = resourceName;
		}
		
		#endregion


		#region Properties

		/// <summary>
		/// Exposes a flag that indicates whether or not the logo is loaded.
		/// </summary>
		/// <value>The is loaded.</value>
		public bool IsLoaded
		{
			get { return m_isLoaded; }
		}

		/// <summary>
		/// Exposes a flag that indicates whether or not the logo has been generated.
		/// </summary>
		/// <value>The is generated.</value>
		public bool IsGeneratered
		{
			get { return m_isGenerated; }
		}

		/// <summary>
		/// Exposes the Bitmap of the logo.
		/// </summary>
		public Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap Bitmap
		{
			// The first access loads the logo, so reading Bitmap can cost a resource load.
			get
			{
				if (m_virtualMapLogo == null)
				{
					LoadVirtualMapLogo();
				}
				return m_virtualMapLogo;
			}
		}

		/// <summary>
		/// Exposes the list of image point maps that position the logo on the BackgroundLayerImage.
		/// </summary>
		public ImagePointMap[] ImagePointMap
		{
			get { return m_logoImagePointMap; }
		}

		/// <summary>
		/// Exposes the image ID of the logo.
		/// </summary>
		/// <value>The image ID.</value>
		public uint ImageID
		{
			get { return m_logoImageID; }
		}

		/// <summary>
		/// Sets the image ID, and flags the logo as generated.
		/// </summary>
		/// <param name="imageId">The image id.</param>
		public void SetImageID(uint imageId)
		{
			// Any call, including one with id 0, marks the logo as generated.
			m_logoImageID = imageId;
			m_isGenerated = true;
		}

		#endregion

		/// <summary>
		/// Reads the logo from this part's resources (Resources/&lt;resource name&gt;).
		/// </summary>
		private void LoadVirtualMapLogo()
		{
			using (System.IO.Stream stream = typeof(BackgroundLayerVirtualMapsLogo).Assembly.GetManifestResourceStream("Syrofen.Drawing.Domain.Resources." + m_resourceName))
			{
				byte[] bytes = new byte[stream.Length];
				stream.Read(bytes, 0, bytes.Length);
				m_virtualMapLogo = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.LoadBitmapFromMemory(bytes);
			}
			m_isLoaded = true;
		}
	}
}
