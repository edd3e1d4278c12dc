/*
 * Keeps a bounded least-recently-used cache of map tiles that have already been turned into device
 * drawings. The cache is keyed by tile metadata and holds the texture ID the device returns.
 * AddTileToCache decodes a tile and creates its drawing only on a miss, and GetImageIDToBitMap
 * then pairs each requested tile with its texture ID and decoded bitmap. When the cache drops an
 * entry, the ItemRemoved handler deletes the drawing and forgets the bitmap; the handler runs only
 * between InitializeEvents and UnitializeEvents. Clear and UpdateDrawingOffset work on every
 * cached texture.
 */
using System;
using System.Collections.Generic;
using Syrofen.Maps.Domain;
using Syrofen.Maps.Domain.Generic;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.Support.Support;


namespace Syrofen.Drawing.Control.Support
{
	using IBitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap;
   public class VirtualMapDrawingCacheManager
   {
      #region Private Properties
      /// <summary>
      /// Maps tile metadata to device texture ID; its capacity limits how many tile drawings stay
      /// cached.
      /// </summary>
      private LRUCache<IVirtualTileMetadata, uint> m_virtualMapLRUOpenGLCache;
      private IDictionary<uint, IBitmap> m_imageIDToBitMapMap;	 // we need to maintain a reference to every bitmap we place in an image
 
      private readonly int m_capacity;

      private Syrofen.GraphicsLibrary.Support.DeviceBase m_device;
      #endregion
      #region Constructors
      public VirtualMapDrawingCacheManager(Syrofen.GraphicsLibrary.Support.DeviceBase device, int capacity)
      {
         m_capacity = capacity;
         m_device = device;
         m_virtualMapLRUOpenGLCache = new LRUCache<IVirtualTileMetadata, uint>(capacity);
         m_imageIDToBitMapMap = new Dictionary<uint, IBitmap>(capacity);  
      }

      #endregion
      #region Public Methods

      public void InitializeEvents()
      {
         // Call this before tiles are added. Without the subscription, entries dropped by the
         // cache keep their drawing and bitmap entry.
         VirtualMapLRUOpenGLCache.ItemRemoved += new LRUCache<IVirtualTileMetadata, uint>.ItemRemovedDelegate(virtualMapLRUOpenGLCache_ItemRemoved);
      }

      public void UnitializeEvents()
      {
         // Removing a new delegate works because delegates for the same method and target compare
         // equal.
         VirtualMapLRUOpenGLCache.ItemRemoved -= new LRUCache<IVirtualTileMetadata, uint>.ItemRemovedDelegate(virtualMapLRUOpenGLCache_ItemRemoved);
      }

      public void Clear()
      {
         // Each drawing and its bitmap entry are released before the cache is emptied, while their
         // texture IDs are still reachable.
         foreach (KeyValuePair<IVirtualTileMetadata, uint> vtcPair in VirtualMapLRUOpenGLCache)
         {
            uint textureID = vtcPair.Value;
            GlMDevice.RasterFileDrawingHelper.DeleteBitmapDrawing(textureID);
            m_imageIDToBitMapMap.Remove(textureID);
         }

         VirtualMapLRUOpenGLCache.Clear();
      }


      /// <summary>
      /// The device helper shifts each cached drawing from the old offset to the new one.
      /// </summary>
      public void UpdateDrawingOffset(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
      {  
         // Update the offset for each bitmap
         foreach (KeyValuePair<IVirtualTileMetadata, uint> vtcPair in VirtualMapLRUOpenGLCache)
         {
            uint textureID = vtcPair.Value;
            GlMDevice.RasterFileDrawingHelper.UpdateDrawingOffset(textureID, oldDrawingOffset, newDrawingOffset);
         }
      }

      public uint AddTileToCache(IVirtualTileInformation virtualTileInformation, IVirtualTile virtualTile)
      {
         // On a hit nothing is decoded or generated.
         if (!VirtualMapLRUOpenGLCache.Exists(virtualTileInformation.TileMetadata))
         {
            var bitmap = RasterFileLibrary.LoadBitmapFromMemory(virtualTile.ImageBuffer);

            var textureId = GlMDevice.RasterFileDrawingHelper.GenerateDrawingFromBitmap(bitmap, 
               virtualTileInformation.ImageVertices, virtualTileInformation.TileVertices);

            VirtualMapLRUOpenGLCache.Add(virtualTileInformation.TileMetadata, textureId);
            // The bitmap is recorded under the new texture ID, so GetImageIDToBitMap can return it
            // alongside the ID.
            m_imageIDToBitMapMap[textureId] = bitmap;
         }

         // Returns the texture ID whether the tile was just created or was already cached.
         return VirtualMapLRUOpenGLCache[virtualTileInformation.TileMetadata];
         
      }

      /// <summary>
      /// Every listed tile must already be cached, for example through AddTileToCache. The bitmap
      /// lookup throws KeyNotFoundException for a texture ID that has no entry.
      /// </summary>
      public IDictionary<IVirtualTileInformation, KeyValuePair<uint, IBitmap>> GetImageIDToBitMap(IList<IVirtualTileInformation> virtualTileInformationList)
      {
         IDictionary<IVirtualTileInformation, KeyValuePair<uint, IBitmap>> tileInformationToDrawingDictionary
            = new Dictionary<IVirtualTileInformation, KeyValuePair<uint, IBitmap>>(m_imageIDToBitMapMap.Count);

         for (int i = 0; i < virtualTileInformationList.Count; i++)
         {
            IVirtualTileInformation virtualTileInformation = virtualTileInformationList[i];
            IVirtualTileMetadata virtualTileMetadata = virtualTileInformation.TileMetadata;
            uint textureId = VirtualMapLRUOpenGLCache[virtualTileMetadata];
            IBitmap bitmap = m_imageIDToBitMapMap[textureId];

            tileInformationToDrawingDictionary[virtualTileInformation] = new KeyValuePair<uint, IBitmap>(textureId, bitmap);
         }

         return tileInformationToDrawingDictionary;
      }
      #endregion
      #region Private Methods

      /// <summary>
      /// Frees the device texture and drops the bitmap map entry for this id.
      /// </summary>
      private void virtualMapLRUOpenGLCache_ItemRemoved(IVirtualTileMetadata virtualTileMetadata, uint imageID)
      {
         GlMDevice.RasterFileDrawingHelper.DeleteBitmapDrawing(imageID);
         m_imageIDToBitMapMap.Remove(imageID);
      }

      private Syrofen.GraphicsLibrary.Support.DeviceBase GlMDevice
      {
         get
         {
            return m_device;
         }
      }

      private LRUCache<IVirtualTileMetadata, uint> VirtualMapLRUOpenGLCache
      {
         get 
         { 
            return m_virtualMapLRUOpenGLCache;  
         }
      }
      #endregion
   }
}
