#define DEBUG
using Syrofen.Support.User;
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsLibrary.OpenGL;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// RasterFileDrawingHelper
	/// Class for drawing raster files.
	/// </summary>
	internal partial class RasterFileDrawingHelper : IAdvancedRasterFileDrawingHelper, ITextureStorage
	{
		#region members

		unsafe private CTextureManager* m_textureManager = null;
		unsafe private CPrimitiveDrawing* m_primitiveDrawing = null;
		private Hashtable m_idToBitmapDrawingDataMap = null;
		private uint m_nextId = 0;
		private string m_textureStorageFolder;

		#endregion members

		#region IAdvancedRasterFileDrawingHelper Properties

		/// <summary>
		/// Gets or sets whether the device can use any internal compression 
		/// methods for creating, storing, and displaying textures.
		/// </summary>
		public virtual unsafe bool UseCompressionHint
		{
			get
			{
				return NativeMethods.GetTextureFlag( m_textureManager );
			}

			set
			{
				NativeMethods.SetTextureFlag( m_textureManager, value );
			}
		}

		/// <summary>
		/// Gets or sets whether the device will use the optimal 
		/// method of texture storage and display.
		/// </summary>
		public virtual unsafe bool UseOptimalRasterMode
		{
			get
			{
				return NativeMethods.CTextureManager_GetUseOptimalRasterMode( m_textureManager );
			}

			set
			{
				NativeMethods.CTextureManager_SetUseOptimalRasterMode( m_textureManager, value );
			}
		}

		#endregion
		#region IRasterFileDrawingHelper Members

		/// <summary>
		/// Generates a drawing from the given image. The supplied image spaced points 
		/// are used to create a texture, and are mapped to the supplied world coordinates.
		/// </summary>
		/// <param name="bitmap">bitmap</param>
		/// <param name="imageSpacePoints">image space points to map to world points</param>
		/// <param name="worldSpacePoints">world points to map to image points</param>
		/// <returns>identifier for the newly created drawing; 0 is an invalid export id</returns>
		public virtual uint GenerateDrawingFromBitmap(
			IBitmap bitmap,
			GeometryPoint[] imageSpacePoints,
			GeometryPoint[] worldSpacePoints ) 
		{
			// The result stays 0 when the bitmap is null or is neither a file-backed nor a
			// memory-backed bitmap, and 0 is never handed out as a drawing id.
			uint id;
            IBitmapFromMemory bitmapFromMemory = null;
            IBitmapFromFile bitmapFromFile = bitmap as IBitmapFromFile;
			// File-backed bitmaps are tested first, so an object that implements both interfaces
			// goes down the file path.
			if( bitmapFromFile != null)
			{
				id = this.GenerateDrawingFromBitmapFromFile(
					(IBitmapFromFile)bitmap,
					imageSpacePoints,
					worldSpacePoints);
			}
			else
			{
				bitmapFromMemory = bitmap as IBitmapFromMemory;
                if ( bitmapFromMemory != null )
				{
					id = this.GenerateDrawingFromBitmapFromMemory(
						(IBitmapFromMemory)bitmap,
						imageSpacePoints,
						worldSpacePoints);
				}
				else
				{
					id = 0;
				}
			}

			
			return id;
		}

		/// <summary>
		/// Deletes the texture assoicated with the drawing and the map keeping 
		/// track of the drawing id (m_idToBitmapDrawingDataMap).
		/// </summary>
		/// <param name="drawingId">id of the drawing to delete</param>
		/// <returns>true - if the drawing was found and deleted
		/// false - if was not found and deletion could not be performed</returns>
		[return : MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool DeleteBitmapDrawing( uint drawingId )
		{
			object key = null;
			bool foundDrawing;
			BackgroundBitmapDrawingData bitmapDrawingData = null;

            // The key is the boxed uint, so it only matches entries that were added under a uint
            // key; a boxed int with the same value is a different Hashtable key.
            key = drawingId;

			// get the corresponding BackgroundBitmapDrawingData for the drawing 
			foundDrawing = m_idToBitmapDrawingDataMap.Contains( key );
			if ( foundDrawing )
			{
				// The entry comes out before the native texture is removed, so a failure inside
				// the native call still leaves the map without the id.
				bitmapDrawingData = m_idToBitmapDrawingDataMap[ key ] as BackgroundBitmapDrawingData;

				// delete corresponding id/BackgroundBitmapDrawingData from map
				m_idToBitmapDrawingDataMap.Remove( key );

				// delete the texture as described by associated drawingId
				NativeMethods.CTextureManager_RemoveTexture( m_textureManager, drawingId );

				// release the resources behind the BackgroundBitmapDrawingData object.
                bitmapDrawingData.Dispose();
			}

			return foundDrawing;
		}

		/// <summary>
		/// Updates minification and magnification filters associated with the
		/// drawing.  
		/// </summary>
		/// <param name="drawingId">id of the drawing to modify</param>
		/// <param name="magFilter">specifies the mag filter to apply to the
		/// drawing</param>
		/// <param name="minFilter">specifies the min filter to apply to the drawing.
		/// </param>
		public virtual unsafe void UpdateImageFilters( 
			uint drawingId,
			MagnificationFilter magFilter,
			MinificationFilter minFilter )
		{
			NativeMethods.SetTextureFilters(
				m_textureManager,
				drawingId,
				(int) magFilter,
				(int) minFilter );
		}

		/// <summary>
		/// Updates the transparency of the image associated with the
		/// drawing.  
		/// </summary>
		/// <param name="drawingId">id of the drawing to modify</param>
		/// <param name="transparency">specifies the transparency to apply to the
		/// drawing. Valid range 0-100</param>
		public virtual void UpdateImageTransparency( 
			uint drawingId,
			double transparency )
		{
			// Out-of-range input is clamped instead of rejected, so -5 behaves like 0 and 150
			// behaves like 100.
			double transparencyClamped = transparency;

			if ( transparencyClamped < 0.0 )
			{
				transparencyClamped = 0.0;
			}
			else if ( transparencyClamped > 100.0 )
			{
				transparencyClamped = 100.0;
			}

			DrawingColor color;
			unsafe
			{
				// The alpha is the opacity scaled to a byte and truncated. For example, 0 gives
				// 255, 100 gives 0, and 25 gives 255 * 0.75 = 191.25, which becomes 191.
				byte alpha = (byte) ( 255.0
					* ( ( 100.0 - transparencyClamped ) * 0.01 ) );

				// The colour is white, so only the alpha changes the image and its colour channels
				// pass through unchanged.
				color = new DrawingColor(
					255, 255, 255, alpha );
			}

			// An unknown id gives null here, and the assignment below then throws a
			// NullReferenceException. This method does not check that the id exists.
			BackgroundBitmapDrawingData bitmapDrawingData 
				= m_idToBitmapDrawingDataMap[ drawingId ] 
					as BackgroundBitmapDrawingData;

			bitmapDrawingData.FragmentColor = color;
		}

		#endregion RasterFileDrawingHelper Members

		#region ITextureStorage Members

		/// <summary>
		/// Gets and sets the folder name where textures will be 
		/// stored for relocation onto the GPU
		/// </summary>
		public virtual string TextureStorageFolder
		{
			get
			{
				// The folder is resolved on first read, so a null assignment falls back to the
				// system temp path the next time it is read.
				if ( this.m_textureStorageFolder == null)
				{
					this.m_textureStorageFolder = Path.GetTempPath();
				}
				return this.m_textureStorageFolder;
			}

			set
			{
				this.m_textureStorageFolder = value;
			}
		}

		/// <summary>
		/// Given a filename string, will construct a full path that is used for 
		/// texture storage and relocation onto the GPU.  
		/// </summary>
		/// <param name="filename">valid string used for storing texture</param>
		/// <returns>full path of the texture filename</returns>
		public virtual string BuildTextureFilename(
			string filename )
		{
			// Path separators and the drive colon are flattened to underscores, so a full source
			// path becomes a single file name. For example, "C:\maps\a.tif" becomes
			// "C__maps_a.tif.cache".
			StringBuilder sb = new StringBuilder( filename );
			// replace characters that do not work in filename
			sb.Replace("\\", "_");
			sb.Replace("/", "_");
			sb.Replace(":", "_");
			sb.Append( ".cache" );
			
			// Path.Combine returns the second argument unchanged if it is rooted; the replacements
			// above keep it relative.
			string filepath = Path.Combine(
				this.TextureStorageFolder,
				sb.ToString());

			return filepath;
		}

		#endregion ITextureStorage Members

		#region private methods

		/// <summary>
		/// Gets the next unique id for a drawing.
		/// </summary>
		/// <returns>unique id for a drawing</returns>
		private uint GetNextID()
		{
			// The id is incremented before it is returned, so the first id is 1 and 0 stays free
			// as the invalid id. Unchecked uint arithmetic wraps around after 4294967295.
			m_nextId++;
			return this.m_nextId;
		}

		/// <summary>
		/// Creates new GeometryPoints by scaling each point in the given array 
		/// to the corresponding percentage into the image given the 
		/// supplied dimensions of the image.
		/// </summary>
		/// <param name="imageSpacePoints">
		/// points representing coordinates within the image</param>
		/// <param name="imageWidth">width of the image</param>
		/// <param name="imageHeight">height of the image</param>
		/// <returns>new points containing the coordinates of the image points
		/// as percentages within the image</returns>
		private GeometryPoint[] CalculateTextureSpacePoints(            
			GeometryPoint[] imageSpacePoints,
			double imageWidth,
			double imageHeight )
		{
			// The assert is only active in debug builds. In release builds a null array returns
			// null and an empty array returns an empty array.
			System.Diagnostics.Debug.Assert(null != imageSpacePoints && 
				       imageSpacePoints.Length > 0);
			
			GeometryPoint[] textureSpacePoints = null;

			if ( imageSpacePoints == null )
				return null;

			textureSpacePoints = new GeometryPoint[ imageSpacePoints.Length ];

			for ( int i= 0; i < imageSpacePoints.Length; i++ )
			{
				GeometryPoint imageSpacePoint = imageSpacePoints[ i ];

				GeometryPoint texturePoint = GeometryPoint.Empty;

				// Image coordinates are divided by the image size into the 0..1 texture range. For
				// example, x = 256 in an image 1024 wide gives 0.25. A zero width or height gives
				// Infinity or NaN.
				texturePoint.X = imageSpacePoint.X / imageWidth;
				texturePoint.Y = imageSpacePoint.Y / imageHeight;

				textureSpacePoints[ i ] = texturePoint;
			}

			return textureSpacePoints;
		}

		/// <summary>
		/// Suppresses finalization and runs the finalizer immediately.
		/// </summary>
		public void ReleaseUnmanagedRasterHelper()
		{
			// Finalization is suppressed before the finalizer is called by reflection, so the
			// native release runs exactly once and the GC does not repeat it later.
			GC.SuppressFinalize( this );
			typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic )
				.Invoke( this, null );
		}
		#endregion Methods
	}
}
