/*
 * Wraps the Bing Maps imagery service for a single key and imagery set. Initialize fetches imagery
 * metadata through BingMapsLibrary, checks it, and stores it under a lock before setting the
 * initialized flag. Each tile request turns its input into a quad key and builds the tile URL from
 * four parts: the stored base image URL, a randomly chosen subdomain, the calling thread's UI
 * culture name and the quad key. It then downloads the bytes. The tile methods need Initialize to
 * have stored metadata first. Update resets the flag, but the previously stored metadata stays in
 * use until Initialize runs again.
 */
using System;
using System.Threading;

using Syrofen.Maps.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Maps.BingMaps
{
	internal sealed class BingMapsFacade
	{
		#region Fields

		private string m_key;
		private ImageryMetadata m_imageryMetadata;
		private bool m_isInitialized;
		/// <summary>
		/// Guards the shared Random, because System.Random instances are not thread-safe when
		/// concurrent tile requests pick subdomains.
		/// </summary>
		private object m_nextIndexLock = new object();
		private EnumBingMapsImagerySet m_imagerySet;
		/// <summary>
		/// Created lazily by the Random property with a fixed seed, so the subdomain sequence
		/// repeats from run to run.
		/// </summary>
		private Random m_random;
		/// <summary>
		/// Guards reads and writes of m_imageryMetadata, so readers see either the old metadata
		/// object or the new one.
		/// </summary>
		private object m_imagerySetLock;

		#endregion
		
		#region Constructor

		public BingMapsFacade(string key, EnumBingMapsImagerySet imagerySet)
		{
            m_key = key;
            m_imagerySet = imagerySet;
			// Stays null until Initialize succeeds, and ImageURL and ImageUrlSubdomains
			// dereference it without a null check.
			m_imageryMetadata = null;
			m_imagerySetLock = new object();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes the BingMaps APIs.
		/// </summary>
		public void Initialize()
		{
			ImageryMetadata imageryMetaData = null;
			try
			{
				bool isValid = false;
				// Because of short-circuiting, isValid is only assigned when the fetch returned
				// true, so a failed fetch logs IsValid as False.
				if (GetImageryMetadata(ImagerySet, out imageryMetaData) &&
						(isValid = IsValidateMetaData(imageryMetaData)) == true)
				{// Success

					object lockObject = m_imagerySetLock;
					Monitor.Enter(lockObject);
					try
					{
						m_imageryMetadata = imageryMetaData;
					}
					finally
					{
						Monitor.Exit(lockObject);
					}
					// Set only after the metadata is stored, so a true IsInitialized means the
					// tile methods have a URL and subdomains to read.
					m_isInitialized = true;
				}
				else
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Initialize()",
							string.Format("Failed to initialize the Bing Maps APIs.\n imageryMetadata: {0}\n IsValid:{1}", 
							imageryMetaData != null ? imageryMetaData.ToString() : string.Empty, isValid.ToString()));
				}
			}
			catch (Exception ex)
			{
				// The exception is swallowed, and IsInitialized keeps whatever value it had. A
				// non-numeric ImageWidth also ends up here, via the FormatException from
				// Convert.ToInt32.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Initialize()", ex,
							string.Format("Failed to initialize the Bing Maps APIs"));
				return;
			}
		}

		// http://msdn.microsoft.com/en-us/library/bb259689.aspx
		// - Call the Get Imagery Metadata operation
		// - Parse out the Base Image URL and subdomains
		// - Construct tile map URL using returned baseURL and subdomains
		// - Call the Get Tile service to retrieve individual tiles
		public byte[] GetTileImageFromLatLong(double latitiude, double longitude, int levelOfDetail)
		{
			// This read happens before validation, so with no metadata stored the call fails here
			// first. Unlike GetTileImageFromTileXY, this method catches nothing, so every failure
			// reaches the caller.
			string imageUrl = ImageURL;
			ValidateTileImageFromLatLongParameters(latitiude, longitude, levelOfDetail);
			int pixelX, pixelY, tileX, tileY;
			string quadKey;

			BingMapsTileSystemLibrary.LatLongToPixelXY(latitiude, longitude, levelOfDetail, out pixelX, out pixelY);

			BingMapsTileSystemLibrary.PixelXYToTileXY(pixelX, pixelY, out tileX, out tileY);

			quadKey = BingMapsTileSystemLibrary.TileXYToQuadKey(tileX, tileY, levelOfDetail);

			string tileUrl = BingMapsRESTServicesLibrary.GetTileURL(imageUrl, GetSubdomain(), GetCulture(), quadKey);
			byte[] image = null;
			// The downloaded bytes are returned as given, which may be null if nothing was
			// retrieved.
			BingMapsLibrary.GetTileImageFromTileURL(tileUrl, out image);
			return image;			
		}

		public byte[] GetTileImageFromTileXY(
				int tileX,
				int tileY,
				int levelOfDetail)
		{
			byte[] image = null;
			string imageUrl =string.Empty;

			try
			{
				// Validation runs inside the try, so out-of-range arguments are traced and turned
				// into a null return instead of an exception.
				ValidateTileImageFromTileXYParameters(tileX, tileY, levelOfDetail);
				string quadKey = BingMapsTileSystemLibrary.TileXYToQuadKey(tileX, tileY, levelOfDetail);
				imageUrl = ImageURL;
				BingMapsLibrary.GetTileImageFromTileURL(
					BingMapsRESTServicesLibrary.GetTileURL(
							imageUrl, GetSubdomain(), GetCulture(), quadKey),
							out image);
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetTileImageFromTileXY()", ex,
						string.Format("Failed to retrieve the tile.\n imageUrl: {0}\n tileX:{1}, tileY:{2}, LevelOfDetail:{3}",
						imageUrl, tileX, tileY, levelOfDetail));
				return null;
			}
			return image;
		}

		/// <summary>
		/// Update the imagery set
		/// </summary>
		/// <param name="imagerySet"></param>
		public void Update(string key, EnumBingMapsImagerySet imagerySet)
		{
			// The stored metadata is neither cleared nor refetched. Tile calls keep using the old
			// ImageUrl and subdomains until Initialize is called again.
			m_key = key;
			m_imagerySet = imagerySet;
			m_isInitialized = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether IsInitialized.
		/// </summary>
		public bool IsInitialized
		{
			get { return m_isInitialized; }
		}

		/// <summary>
		/// Gets a value of CurrentThread UI Language.
		/// </summary>
        /// <example>ja-JP </example>
        /// <example>en-US </example>
		private string GetCulture()
		{
			// Read per call from the calling thread, so two threads with different UI cultures,
			// such as en-US and ja-JP, request differently localized tiles.
			return Thread.CurrentThread.CurrentUICulture.Name;
		}

		/// <summary>
		/// Gets one of the ImageUrlSubdomains from the imagery metadata.
		/// If ImageUrlSubdomains is { "t0", "t1", "t2", "t3" }, one of them is picked at random
		/// by GetNextIndex(), which is thread safe.
		/// </summary>
        /// <example>t0 </example>
        /// <example>t1 </example>
        /// <example>t2 </example>
        /// <example>t3 </example>
		private string GetSubdomain()
		{
			// The array reference is taken once, so the random index stays within this array even
			// if Initialize swaps in new metadata meanwhile.
			string[] imageUrlSubdomains = ImageUrlSubdomains;
			int index = GetNextIndex(imageUrlSubdomains);
			return imageUrlSubdomains[index];
        }

		/// <summary>
		/// Gets a random index for a given array.
		/// </summary>
		/// <param name="imageUrlSubDomains"></param>
		/// <returns></returns>
		private int GetNextIndex(string[] imageUrlSubDomains)
		{
			object lockObject = m_nextIndexLock;
			Monitor.Enter(lockObject);
			try
			{
				// The upper bound of Next is exclusive. With four subdomains, Next(0, 4) yields 0
				// to 3, which are always valid indexes.
				return this.Random.Next(0, imageUrlSubDomains.Length);
			}
			finally
			{
				Monitor.Exit(lockObject);
			}
		}

		/// <summary>
		/// Gets the imagery metadata and stores it into the allocated cells.
		/// </summary>
		/// <returns></returns>
		private bool GetImageryMetadata(EnumBingMapsImagerySet imagerySet,
				out ImageryMetadata imageryMetaData)
		{
			return BingMapsLibrary.GetImageryMetaData(this.Key, imagerySet, out imageryMetaData);
		}

		/// <summary>
		/// Verifies imagery metadata.
		/// </summary>
		/// <returns></returns>
		private bool IsValidateMetaData(ImageryMetadata imageryMetadata)
		{
			// An empty subdomain array is rejected here, which keeps GetNextIndex from producing
			// index 0 into an empty array. A width of "256" passes, while "0" or "-1" fails the
			// check.
			if (string.IsNullOrEmpty(imageryMetadata.ImageUrl) ||
				imageryMetadata.ImageUrlSubdomains == null || imageryMetadata.ImageUrlSubdomains.Length == 0 ||
				string.IsNullOrEmpty(imageryMetadata.ImageWidth) ||
				string.IsNullOrEmpty(imageryMetadata.ImageHeight) ||
				Convert.ToInt32(imageryMetadata.ImageWidth) <= 0 ||
				Convert.ToInt32(imageryMetadata.ImageHeight) <= 0)
			{
				return false;
			}
			return true;
		}

		private void ValidateTileImageFromTileXYParameters(
				int tileX,
				int tileY,
				int levelOfDetail)
		{
			// Only the lower bounds are checked. An X or Y too large for the level of detail still
			// passes through to the quad key conversion.
			if (tileX < 0)
			{
				throw new ArgumentOutOfRangeException("tileX", tileX, string.Format("tileX is invalid"));
			}
			if (tileY < 0)
			{
				throw new ArgumentOutOfRangeException("tileY", tileY, string.Format("tileY is invalid"));
			}
			if (levelOfDetail < BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS ||
				levelOfDetail > BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS)
			{
				// The exception reports the parameter name "zoomLevel" rather than levelOfDetail.
				throw new ArgumentOutOfRangeException("zoomLevel", levelOfDetail,
						string.Format("Valid zoomLevel range {0} - {1}",
						BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS,
						BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS));
			}
		}

		private void ValidateTileImageFromLatLongParameters(
				double latitiude, double longitude, int levelOfDetail)
		{
			// Latitude is limited to the range of BingMapsTileSystemLibrary, and out-of-range
			// values throw instead of being clamped.
			if (latitiude < BingMapsTileSystemLibrary.MIN_LATITUDE ||
				latitiude > BingMapsTileSystemLibrary.MAX_LATITUDE)
			{
				throw new ArgumentOutOfRangeException("latitude", latitiude,
						string.Format("Valid latitude range {0} - {1}",
						BingMapsTileSystemLibrary.MIN_LATITUDE,
						BingMapsTileSystemLibrary.MAX_LATITUDE));
			}
			if (longitude < BingMapsTileSystemLibrary.MIN_LONGITUDE ||
					longitude > BingMapsTileSystemLibrary.MAX_LONGITUDE)
			{
				throw new ArgumentOutOfRangeException("longitude", longitude,
						string.Format("Valid longitude range {0} - {1}",
						BingMapsTileSystemLibrary.MIN_LONGITUDE,
						BingMapsTileSystemLibrary.MAX_LONGITUDE));
			}
			if (levelOfDetail < BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS ||
					levelOfDetail > BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS)
			{
				throw new ArgumentOutOfRangeException("zoomLevel", levelOfDetail,
						string.Format("Valid zoomLevel range {0} - {1}",
						BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS,
						BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS));
			}
		}

		#endregion

		#region Attributes

		private string Key
		{
			get { return m_key; }
		}
		private EnumBingMapsImagerySet ImagerySet
		{
			get { return m_imagerySet; }
		}

		private Random Random
		{
			get
			{
				if (m_random == null)
				{
					// The seed is fixed, so every instance and every run picks subdomains in the
					// same order.
					const int RANDOMSEED = 123;
					m_random = new Random(RANDOMSEED);
				}
				return m_random;
			}
		}
		private string ImageURL
		{
			get
			{
				object lockObject = m_imagerySetLock;
				Monitor.Enter(lockObject);
				try
				{
					// This throws NullReferenceException when no metadata has been stored yet,
					// because m_imageryMetadata is still null.
					return m_imageryMetadata.ImageUrl;
				}
				finally
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		private string[] ImageUrlSubdomains
		{
			get
			{
				object lockObject = m_imagerySetLock;
				Monitor.Enter(lockObject);
				try
				{
					return m_imageryMetadata.ImageUrlSubdomains;
				}
				finally
				{
					Monitor.Exit(lockObject);
				}
			}
		}	

		#endregion
	}
}
