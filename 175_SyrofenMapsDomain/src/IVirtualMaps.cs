using System;
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Maps.Domain
{
	public interface IVirtualMaps : IDisposable
	{
		#region Properties (3)

		bool IsInitialized { get; }

		/// <summary>
		///Getter: Units of measurement of the image values.
		///Setter: Set the unit the method caller is using.
		///IVirtualMaps will translate the values for its own internals. 
		/// </summary>
		Unit ImageUnit { get; set; }

		IVirtualMapsProvider VirtualMapsProvider { get; }

		#endregion Properties

		#region Events (1)

		
		/// <summary>
		/// Raised when asynchronously fetched tiles arrive and the view should be redrawn.
		/// </summary>
		event RefreshVirtualMapDelegate RefreshVirtualMapHandler;

		#endregion Events

		#region Methods (8)

        ///<summary>
        /// Synchronously query for images for the given viewExtents and cache them
        ///</summary>
		void Initialize();

		///<summary>
		///Queries for tiles asynchronously (if they are not already available in the shared Cache )
		///Caches the tiles, and does pre-rendering to the given acceleration image container so that GetAvailableTiles()
		///returns almost immediately.
		///</summary>
		bool QueryForTiles(GeometryRectangle cameraExtents, Size deviceSize, GeometryPoint drawingOffset);

        /// <summary>
        /// Returns the number of tiles requested, and the number available from the cache immediately
        /// If no tiles are available, registered event delegate(s) is/are invoked when tiles become available
        /// </summary>
        IVirtualTileRequest RequestForTiles();
        
		/// <summary>
        /// Reads from cache to get an collection of tiles to alter the opacity of asynchrounous redraws,
		/// Returns the number of tiles available (if the entire DOC is in cache)
		/// </summary>
		IDictionary<IVirtualTileInformation, IVirtualTile> GetAvailableTiles();

		void Clear();

		///<summary>
		///Allocate memory and init to 0 for control points
		///</summary>
		void SetNumberOfControlPoints(int numberOfControlPoints);

		/// <summary>
		/// The index must lie within the count last set by SetNumberOfControlPoints.
		/// </summary>
		void UpdateControlPoint(int index, double longitude, double latitude, double X, double Y);

		/// <summary>
		/// The blocking counterpart of RequestForTiles; it returns only after the tiles have been
		/// fetched.
		/// </summary>
		void RequestForTilesSynchronous();

		#endregion Methods
	}
}
