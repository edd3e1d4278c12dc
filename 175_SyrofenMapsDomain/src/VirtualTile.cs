using System;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Maps.Domain
{
	/// <summary>
	/// A VirtualTile holds the image buffer of a single map tile.
	/// </summary>
	public class VirtualTile : IVirtualTile
	{
		#region Fields (1)

		/// <summary>
		/// The buffer is stored as passed, not copied, so changes made by the caller after
		/// construction show through ImageBuffer.
		/// </summary>
		private readonly byte[] m_imageBuffer;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the VirtualTile class.
		/// </summary>
		public VirtualTile(byte[] image)
		{
			m_imageBuffer = image;
		}

		#endregion Constructors

		#region Properties (1)

		/// <summary>
		/// The image buffer of this VirtualTile
		/// </summary>
		public byte[] ImageBuffer
		{
			get { return m_imageBuffer; }
		}

		#endregion Properties


		#region IDisposable Members

		/// <summary>
		/// Nothing is released here, so calling Dispose more than once or never calling it has no
		/// effect on the buffer.
		/// </summary>
		public void Dispose()
		{
			//allocated block is presumed to be finalized by the garbage collector
		}

		#endregion
	}

	/// <summary>
	/// This class defines all pertinent information about an IVirtualTile.  It denotes the literal
	/// ground vertices, the image vertices (how this tile was retrieved), and meta data.
	/// </summary>
	[DebuggerDisplay("X={m_virtualTileMetaData.TileX} Y={m_virtualTileMetaData.TileY} Level={m_virtualTileMetaData.LevelOfDetail}")]
	public class VirtualTileInformation : IVirtualTileInformation
	{
		#region Fields (3)

		private Syrofen.Support.Support.GeometryPoint[] m_tileVertices;
		private Syrofen.Support.Support.GeometryPoint[] m_imageVertices;
		private IVirtualTileMetadata m_virtualTileMetaData;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the VirtualTileInformation class.
		/// </summary>
		public VirtualTileInformation( Syrofen.Support.Support.GeometryPoint[] tileVertices,  Syrofen.Support.Support.GeometryPoint[] imageVertices, IVirtualTileMetadata virtualTileMetaData )
		{
			m_tileVertices = tileVertices;
			m_imageVertices = imageVertices;
			m_virtualTileMetaData = virtualTileMetaData;
		}

		#endregion Constructors

		#region Properties (3)

		/// <summary>
		/// Gets the image vertices.
		/// </summary>
		public Syrofen.Support.Support.GeometryPoint[] ImageVertices
		{
			get { return m_imageVertices; }
		}

		/// <summary>
		/// Gets the meta data for this instance.
		/// </summary>
		public IVirtualTileMetadata TileMetadata
		{
			get { return m_virtualTileMetaData; }
		}

		/// <summary>
		/// Gets the ground vertices.
		/// </summary>
		public Syrofen.Support.Support.GeometryPoint[] TileVertices
		{
			get { return m_tileVertices; }
		}

		#endregion Properties

		/// <summary>
		/// Both arrays must be non-null; a null on either side throws. Points are compared in order
		/// with the != operator, so the same points in a different order are not equal.
		/// </summary>
		private bool IsGeometryArrayEquals( Syrofen.Support.Support.GeometryPoint[] pointsA, Syrofen.Support.Support.GeometryPoint[] pointsB )
		{
			if( pointsA.Length != pointsB.Length )
				return false;

			for( int pointCounter = 0; pointCounter < pointsA.Length; pointCounter++ )
			{
				if( pointsA[pointCounter] != pointsB[pointCounter] )
					return false;
			}

			return true;
		}

		/// <summary>
		/// The hash comes from the metadata alone, so two instances with equal metadata but
		/// different vertices share a bucket and Equals tells them apart; this keeps hashing
		/// consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return TileMetadata.GetHashCode( );
		}

		/// <summary>
		/// The cast throws for an object of any other type, and a null argument throws on field
		/// access, so only VirtualTileInformation should be compared.
		/// </summary>
		public override bool Equals( object obj )
		{
			var vtis = (VirtualTileInformation)obj;

			return 
				IsGeometryArrayEquals( m_tileVertices, vtis.m_tileVertices ) &&
				IsGeometryArrayEquals( m_imageVertices, vtis.m_imageVertices ) &&
				m_virtualTileMetaData.Equals( vtis.m_virtualTileMetaData );
		}
	}

	/// <summary>
	/// This class defines basic components about a tile.  It defines the physical location of
	/// the tile (X,Y) and the Level of Detail of the tile  
	/// </summary>
	public class VirtualTileMetadata : IVirtualTileMetadata
	{
		private readonly int m_tileX;

		/// <summary>
		/// Gets the X location of this tile.
		/// </summary>
		public int TileX
		{
			get { return m_tileX; }
		}

		private readonly int m_tileY;

		/// <summary>
		/// Gets the Y location of this tile.
		/// </summary>
		public int TileY
		{
			get { return m_tileY; }
		}

		private readonly int m_levelOfDetail;

		/// <summary>
		/// Gets the level of detail of this tile.
		/// </summary>
		public int LevelOfDetail
		{
			get { return m_levelOfDetail; }
		}

		/// <summary>
		/// Initializes a new instance of the VirtualTileMetadata class.
		/// </summary>
		public VirtualTileMetadata(int tileX, int tileY, int levelOfDetail)
		{
			m_tileX = tileX;
			m_tileY = tileY;
			m_levelOfDetail = levelOfDetail;
		}

		/// <summary>
		/// Equality is by tile X, tile Y and level only. A null argument or another
		/// IVirtualTileMetadata type throws rather than returning false.
		/// </summary>
		public override bool Equals( object obj )
		{
			var vtm = (VirtualTileMetadata)obj;
			return ( ( vtm.m_tileX == m_tileX ) && ( vtm.m_tileY == m_tileY ) && ( vtm.m_levelOfDetail == m_levelOfDetail ) );
		}

		/// <summary>
		/// Example: for X=1, Y=2, level 3 the result is ((13*7+1)*7+2)*7+3 = 4525. Large values
		/// wrap silently, because C# int arithmetic is unchecked by default.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 13;
			hash = ( hash * 7 ) + m_tileX.GetHashCode();
			hash = ( hash * 7 ) + m_tileY.GetHashCode();
			hash = ( hash * 7 ) + m_levelOfDetail.GetHashCode();
			return hash;
		}
	}

	/// <summary>
	/// Holds the counts reported by IVirtualMaps.RequestForTiles; AvailableTiles is the part of
	/// RequestedTiles that the cache can supply right away.
	/// </summary>
	public class VirtualTileRequest : IVirtualTileRequest
	{
		private int m_tilesAvailable;
		private int m_tilesRequested;

		public VirtualTileRequest( int tilesAvailable, int tilesRequested )
		{
			m_tilesAvailable = tilesAvailable;
			m_tilesRequested = tilesRequested;
		}

		public int RequestedTiles
		{
			get { return m_tilesRequested; }
		}

		public int AvailableTiles
		{
			get { return m_tilesAvailable; }
		}
	}
}
