/*
 * Keeps integer-keyed references to the canvas layers and canvas objects that make up a drawn
 * profile, and saves them to canvas storage and restores them from it. Callers fill and query the
 * maps through Update/Get/Remove methods. Write and Read must handle the fields in the same order:
 * version, layer map, grid flag and grid, then the object maps, with the tap map last. Objects are
 * stored only as a layer id plus object id and are looked up again in the given canvas on Read, so
 * entries that no longer resolve are dropped. The Get…Excluding methods return map entries not in
 * an exclusion set, plus objects on a chosen layer that the matching map does not already
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using System.IO;

namespace Syrofen.StormSewer.Support.Profiling
{
  /// <summary>
  /// Serves as both the storage user data and its own storage atom, so the canvas storage saves and
  /// restores this instance directly.
  /// </summary>
  public class ProfileCanvasContainer : ICanvasStorageUserData, ICanvasStorageAtom
  {
    private
    IGridCanvasObject m_gridObject;
    /// <summary>
    /// Keyed by each layer's own ID (see UpdateCanvasLayer); only the keys are saved, and layers
    /// are fetched again from the canvas on Read.
    /// </summary>
    Dictionary<int, ICanvasLayer> m_idToCanvasLayerMap = new Dictionary<int, ICanvasLayer>();
    Dictionary<int, IPolylineCanvasObject> m_idToCrownObjectMap = new Dictionary<int, IPolylineCanvasObject>();
    Dictionary<int, ICircleCanvasObject> m_idToTapObjectMap = new Dictionary<int, ICircleCanvasObject>();
    Dictionary<int, IPolylineCanvasObject> m_idToInvertObjectMap = new Dictionary<int, IPolylineCanvasObject>();
    /// <summary>
    /// Each id maps to several polylines, so this map has its own array-based write and read
    /// format.
    /// </summary>
    Dictionary<int, IPolylineCanvasObject[]> m_idToStructureObjectsMap = new Dictionary<int, IPolylineCanvasObject[]>();
    Dictionary<int, IPolylineCanvasObject> m_idToRENDATIAObjectMap = new Dictionary<int, IPolylineCanvasObject>();
    Dictionary<int, IPolylineCanvasObject> m_idToEGLObjectMap = new Dictionary<int, IPolylineCanvasObject>();
    Dictionary<int, IPolylineCanvasObject> m_idToGroundElevationObjectMap = new Dictionary<int, IPolylineCanvasObject>();
    Dictionary<int, ITextToPolylineLeaderLineCanvasObject> m_idToLeaderLineObjectMap = new Dictionary<int,ITextToPolylineLeaderLineCanvasObject>();

    public ProfileCanvasContainer()
    {
    }

    public IGridCanvasObject GridObject
    {
      get
      {
        return m_gridObject;
      }
      set
      {
        m_gridObject = value;
      }
    }

    /// <summary>
    /// Returns the same instance, so the user data and the storage atom share one set of maps.
    /// </summary>
    public ICanvasStorageAtom GetCanvasStorageAtom()
    {
      return this;
    }

    /// <summary>
    /// The order of the writes below is the file format; ReadMap calls in Read must run in exactly
    /// this sequence or every later field is read from the wrong position.
    /// </summary>
    public void Write(ICanvas canvas, IStorageBinaryWriteStream stream)
    {
      stream.Write(Version);
      WriteMap(stream,IDToCanvasLayerMap);
      // The presence flag goes first so Read knows whether a grid identifier follows.
      stream.Write(GridObject != null);
      if (GridObject != null)
      {
        WriteCanvasObjectIdentifier(stream, GridObject);
      }
      WriteMap(stream, IDToCrownObjectMap);
      WriteMap(stream, IDToInvertObjectMap);
      WriteMap(stream, IDToStructureObjectsMap);
      WriteMap(stream, IDToRENDATIAObjectMap);
      WriteMap(stream, IDToEGLObjectMap);
      WriteMap(stream, IDToGroundElevationObjectMap);
      WriteMap(stream, IDToLeaderLineObjectMap);
      // The tap map comes last because version 1 streams end before it; Read only reads it when
      // the stored version is at least 2.
      WriteMap(stream, IDToTapObjectMap);
    }

    public void Read(ICanvas canvas, IStorageBinaryReadStream stream)
    {
      // Accepts versions 1 through Version (currently 2); a stored 0 or 3 throws here, before
      // ClearAllData, so the existing contents stay as they were.
      int version = stream.ReadInt();
      if (version < 1 || version > Version)
        throw new IOException("Profile storage file version: " + version + " not valid.");

      // Clearing first keeps entries from earlier contents out of the result, because every
      // ReadMap only adds or overwrites keys.
      ClearAllData();

      ReadMap(canvas, stream, IDToCanvasLayerMap);

      bool gridIsPresent = stream.ReadBoolean();
      if ( gridIsPresent )
      {
        CanvasObjectIdentifier id = ReadCanvasObjectIdentifier(stream);
        // The grid is looked up in the canvas passed in rather than rebuilt, so that canvas must
        // already hold its objects when Read runs.
        GridObject = canvas.GetCanvasObjectAs<IGridCanvasObject>(id);
      }

      ReadMap(canvas, stream, IDToCrownObjectMap);
      ReadMap(canvas, stream, IDToInvertObjectMap);
      ReadMap(canvas, stream, IDToStructureObjectsMap);
      ReadMap(canvas, stream, IDToRENDATIAObjectMap);
      ReadMap(canvas, stream, IDToEGLObjectMap);
      ReadMap(canvas, stream, IDToGroundElevationObjectMap);
      ReadMap(canvas, stream, IDToLeaderLineObjectMap);
      // A version 1 stream has no tap section; the tap map stays empty after ClearAllData.
      if (version >= 2)
      {
        ReadMap(canvas, stream, IDToTapObjectMap);
      }
    }

    /// <summary>
    /// Nothing is left to do here, because Read has already resolved every reference against the
    /// canvas.
    /// </summary>
    public void PostRead(ICanvas canvas)
    {
    }

    /// <summary>
    /// Adds or replaces the entry under the layer's own ID, so a second layer with the same ID
    /// replaces the first.
    /// </summary>
    public void UpdateCanvasLayer( ICanvasLayer canvasLayer )
    {
      IDToCanvasLayerMap[canvasLayer.ID] = canvasLayer;
    }

    /// <summary>
    /// Returns null for an unknown id; the Get…Excluding methods rely on this to skip the layer
    /// step.
    /// </summary>
    public ICanvasLayer GetCanvasLayer(int id)
    {
      if (IDToCanvasLayerMap.ContainsKey(id))
        return IDToCanvasLayerMap[id];
      return null;
    }

    /// <summary>
    /// Picks layers by key alone, in dictionary order. Example: with base 100 and keys 1, 100 and
    /// 105, it returns the layers under 100 and 105.
    /// </summary>
    public ICanvasLayer[] GetAllAnnotationLayers(int annotationLayerBaseId)
    {
      List<ICanvasLayer> allLayers = new List<ICanvasLayer>();
      foreach( var kvp in IDToCanvasLayerMap)
      {
        if (kvp.Key >= annotationLayerBaseId)
        {
          allLayers.Add(kvp.Value);
        }
      }

      return allLayers.ToArray();
    }

    /// <summary>
    /// Adds or replaces the circle for this id.
    /// </summary>
    public void UpdateTapObject(int id, ICircleCanvasObject tapObject)
    {
      IDToTapObjectMap[id] = tapObject;
    }

    public ICircleCanvasObject GetTapObject(int id)
    {
      if (IDToTapObjectMap.ContainsKey(id))
        return IDToTapObjectMap[id];
      return null;
    }

    /// <summary>
    /// ids lists the keys of non-excluded map entries, and objects starts with their circles in the
    /// same order. Circles on the layer that no map entry holds follow after them, with no id, so
    /// objects can be longer than ids. Example: map {1:A, 2:B}, exclusion {2}, layer holds A, B, C
    /// gives ids [1] and objects [A, C].
    /// </summary>
    public void GetTapObjectsExcluding(HmIDCollection exclusionIds, int layerId, out int[] ids, out ICircleCanvasObject[] objects)
    {
      List<int> idsList = new List<int>();
      List<ICircleCanvasObject> objectsList = new List<ICircleCanvasObject>();
      // Used only as a set of canvas object IDs; the values are never read.
      Dictionary<int, Object> objectIds = new Dictionary<int, Object>(); //To be used for a hash lookup to see if this object has been added yet

      foreach (var kvp in IDToTapObjectMap)
      {
        if (!exclusionIds.Contains(kvp.Key))
        {
          idsList.Add(kvp.Key);
          objectsList.Add(kvp.Value);
        }
        // Recorded for excluded entries too, so an excluded circle is not brought back from the
        // layer.
        objectIds[kvp.Value.ID] = null; //Cache this so we can be sure we don't add it later.
      }

      ICanvasLayer layerObj = GetCanvasLayer(layerId);
      if (layerObj != null)
      {
        // The layer may return null, which means no extra circles.
        ICircleCanvasObject[] circleObjectArray = layerObj.GetAllCanvasObjectsOfType<ICircleCanvasObject>(CanvasObjectType.CircleCanvasObject);
        if (circleObjectArray != null)
        {
          for (int i = 0; i < circleObjectArray.Length; i++)
          {
            ICircleCanvasObject circleObj = circleObjectArray[i];
            // Matches on the canvas object's ID, not on the map key.
            if (!objectIds.ContainsKey(circleObj.ID))
              objectsList.Add(circleObj);
          }
        }
      }
      ids = idsList.ToArray();
      objects = objectsList.ToArray();
    }

    public void RemoveTapObject(int id)
    {
      IDToTapObjectMap.Remove(id);
    }

    public void UpdateCrownObject(int id, IPolylineCanvasObject crownObject)
    {
      IDToCrownObjectMap[id] = crownObject;
    }

    public IPolylineCanvasObject GetCrownObject(int id)
    {
      if (IDToCrownObjectMap.ContainsKey(id))
        return IDToCrownObjectMap[id];
      return null;
    }

    /// <summary>
    /// Follows the same pattern as GetTapObjectsExcluding for crown polylines. Only the crown map
    /// is checked, so layer polylines held in other maps still appear among the extra objects.
    /// </summary>
    public void GetCrownObjectsExcluding(HmIDCollection exclusionIds, int layerId, out int[] ids, out IPolylineCanvasObject[] objects)
    {
      List<int> idsList = new List<int>();
      List<IPolylineCanvasObject> objectsList = new List<IPolylineCanvasObject>();
      Dictionary<int, Object> objectIds = new Dictionary<int, Object>(); //To be used for a hash lookup to see if this object has been added yet

      foreach (var kvp in IDToCrownObjectMap)
      {
        if (!exclusionIds.Contains(kvp.Key))
        {
          idsList.Add(kvp.Key);
          objectsList.Add(kvp.Value);
        }
        // Recorded even when the entry is excluded, so its polyline is not added again from the
        // layer.
        objectIds[kvp.Value.ID] = null; //Cache this so we can be sure we don't add it later.
      }

      ICanvasLayer layerObj = GetCanvasLayer(layerId);
      if (layerObj != null)
      {
        IPolylineCanvasObject[] polylineObjectArray = layerObj.GetAllCanvasObjectsOfType<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject);
        if (polylineObjectArray != null)
        {
          for (int i = 0; i < polylineObjectArray.Length; i++)
          {
            IPolylineCanvasObject polylineObj = polylineObjectArray[i];
            if (!objectIds.ContainsKey(polylineObj.ID))
              objectsList.Add(polylineObj);
          }
        }
      }
      ids = idsList.ToArray();
      objects = objectsList.ToArray();
    }

    public void RemoveCrownObject(int id)
    {
      IDToCrownObjectMap.Remove(id);
    }

    public void UpdateInvertObject(int id, IPolylineCanvasObject invertObject)
    {
      IDToInvertObjectMap[id] = invertObject;
    }

    public IPolylineCanvasObject GetInvertObject(int id)
    {
      if (IDToInvertObjectMap.ContainsKey(id))
        return IDToInvertObjectMap[id];
      return null;
    }

    /// <summary>
    /// Follows the same pattern as GetCrownObjectsExcluding, checked against the invert map only.
    /// </summary>
    public void GetInvertObjectsExcluding(HmIDCollection exclusionIds, int layerId, out int[] ids, out IPolylineCanvasObject[] objects)
    {
      List<int> idsList = new List<int>();
      List<IPolylineCanvasObject> objectsList = new List<IPolylineCanvasObject>();
      Dictionary<int, Object> objectIds = new Dictionary<int, Object>(); //To be used for a hash lookup to see if this object has been added yet

      foreach (var kvp in IDToInvertObjectMap)
      {
        if (!exclusionIds.Contains(kvp.Key))
        {
          idsList.Add(kvp.Key);
          objectsList.Add(kvp.Value);
        }
        // Recorded for excluded entries too, so the layer pass skips their polylines.
        objectIds[kvp.Value.ID] = null; //Cache this so we can be sure we don't add it later.
      }

      ICanvasLayer layerObj = GetCanvasLayer(layerId);
      if (layerObj != null)
      {
        IPolylineCanvasObject[] polylineObjectArray = layerObj.GetAllCanvasObjectsOfType<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject);
        if (polylineObjectArray != null)
        {
          for (int i = 0; i < polylineObjectArray.Length; i++)
          {
            IPolylineCanvasObject polylineObj = polylineObjectArray[i];
            if (!objectIds.ContainsKey(polylineObj.ID))
              objectsList.Add(polylineObj);
          }
        }
      }
      ids = idsList.ToArray();
      objects = objectsList.ToArray();
    }

    public void RemoveInvertObject(int id)
    {
      IDToInvertObjectMap.Remove(id);
    }

    public void UpdateStructureObjects(int id, IPolylineCanvasObject[] structureObjects)
    {
      IDToStructureObjectsMap[id] = structureObjects;
    }

    public IPolylineCanvasObject[] GetStructureObjects(int id)
    {
      if (IDToStructureObjectsMap.ContainsKey(id))
        return IDToStructureObjectsMap[id];
      return null;
    }

    /// <summary>
    /// Works like the other Get…Excluding methods, but each entry is an array of polylines. Every
    /// element's ID is recorded. Each unmapped layer polyline is returned as its own one-element
    /// array after the mapped entries, with no matching id.
    /// </summary>
    public void GetStructureObjectsExcluding(HmIDCollection exclusionIds, int layerId, out int[] ids, out IPolylineCanvasObject[][] objects)
    {
      List<int> idsList = new List<int>();
      List<IPolylineCanvasObject[]> objectsList = new List<IPolylineCanvasObject[]>();
      Dictionary<int, Object> objectIds = new Dictionary<int, Object>(); //To be used for a hash lookup to see if this object has been added yet

      foreach (var kvp in IDToStructureObjectsMap)
      {
        if (!exclusionIds.Contains(kvp.Key))
        {
          idsList.Add(kvp.Key);
          objectsList.Add(kvp.Value);
        }
        // Every polyline of every entry is recorded, whether the entry is excluded or not, so no
        // part of a mapped structure reappears as a separate item.
        foreach (IPolylineCanvasObject polylineObj in kvp.Value)
        {
          objectIds[polylineObj.ID] = null; //Cache this so we can be sure we don't add it later.
        }
      }

      ICanvasLayer layerObj = GetCanvasLayer(layerId);
      if (layerObj != null)
      {
        IPolylineCanvasObject[] polylineObjectArray = layerObj.GetAllCanvasObjectsOfType<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject);
        if (polylineObjectArray != null)
        {
          for (int i = 0; i < polylineObjectArray.Length; i++)
          {
            IPolylineCanvasObject polylineObj = polylineObjectArray[i];
            // Wraps the single polyline in an array so it fits the same shape as the mapped
            // structure entries.
            if (!objectIds.ContainsKey(polylineObj.ID))
              objectsList.Add(new IPolylineCanvasObject[]{polylineObj});
          }
        }
      }
      ids = idsList.ToArray();
      objects = objectsList.ToArray();
    }

    public void RemoveStructureObjects(int id)
    {
      IDToStructureObjectsMap.Remove(id);
    }

    /// <summary>
    /// Adds or replaces the RENDATIA polyline for this id.
    /// </summary>
    public void UpdateRENDATIAObject(int id, IPolylineCanvasObject rendatiaObject)
    {
      IDToRENDATIAObjectMap[id] = rendatiaObject;
    }

    public IPolylineCanvasObject GetRENDATIAObject(int id)
    {
      if (IDToRENDATIAObjectMap.ContainsKey(id))
        return IDToRENDATIAObjectMap[id];
      return null;
    }

    /// <summary>
    /// RENDATIA, EGL and ground lines are only cleared as a whole and have no per-element Remove.
    /// </summary>
    public void RemoveAllRENDATIAObjects()
    {
      IDToRENDATIAObjectMap.Clear();
    }

    /// <summary>
    /// Adds or replaces the EGL polyline for this id.
    /// </summary>
    public void UpdateEGLObject(int id, IPolylineCanvasObject eglObject)
    {
      IDToEGLObjectMap[id] = eglObject;
    }

    public IPolylineCanvasObject GetEGLObject(int id)
    {
      if (IDToEGLObjectMap.ContainsKey(id))
        return IDToEGLObjectMap[id];
      return null;
    }

    public void RemoveAllEGLObjects()
    {
      IDToEGLObjectMap.Clear();
    }

    /// <summary>
    /// Adds or replaces the ground line polyline for this id.
    /// </summary>
    public void UpdateGroundElevationObject(int id, IPolylineCanvasObject groundElevationObject)
    {
      IDToGroundElevationObjectMap[id] = groundElevationObject;
    }

    public IPolylineCanvasObject GetGroundElevationObject(int id)
    {
      if (IDToGroundElevationObjectMap.ContainsKey(id))
        return IDToGroundElevationObjectMap[id];
      return null;
    }

    public void RemoveAllGroundElevationObjects()
    {
      IDToGroundElevationObjectMap.Clear();
    }

    /// <summary>
    /// Adds or replaces the leader line for this id; leader lines can be removed one at a time.
    /// </summary>
    public void UpdateLeaderLineObject(int id, ITextToPolylineLeaderLineCanvasObject leaderLineObject)
    {
      IDToLeaderLineObjectMap[id] = leaderLineObject;
    }

    public ITextToPolylineLeaderLineCanvasObject GetLeaderLineObject(int id)
    {
      if (IDToLeaderLineObjectMap.ContainsKey(id))
        return IDToLeaderLineObjectMap[id];
      return null;
    }

    public void RemoveLeaderLineObject(int id)
    {
      IDToLeaderLineObjectMap.Remove(id);
    }

    /// <summary>
    /// The format version written by Write. Read accepts anything from 1 up to this value; version
    /// 2 is the first that stores the tap map.
    /// </summary>
    int Version
    {
      get
      {
        return 2;
      }
    }

    /// <summary>
    /// The private map accessors return the backing fields themselves, so changes made through them
    /// change the stored state.
    /// </summary>
    Dictionary<int, ICanvasLayer> IDToCanvasLayerMap
    {
      get
      {
        return m_idToCanvasLayerMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject> IDToCrownObjectMap
    {
      get
      {
        return m_idToCrownObjectMap;
      }
    }

    Dictionary<int, ICircleCanvasObject> IDToTapObjectMap
    {
      get
      {
        return m_idToTapObjectMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject> IDToInvertObjectMap
    {
      get
      {
        return m_idToInvertObjectMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject[]> IDToStructureObjectsMap
    {
      get
      {
        return m_idToStructureObjectsMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject> IDToRENDATIAObjectMap
    {
      get
      {
        return m_idToRENDATIAObjectMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject> IDToEGLObjectMap
    {
      get
      {
        return m_idToEGLObjectMap;
      }
    }

    Dictionary<int, IPolylineCanvasObject> IDToGroundElevationObjectMap
    {
      get
      {
        return m_idToGroundElevationObjectMap;
      }
    }

    Dictionary<int, ITextToPolylineLeaderLineCanvasObject> IDToLeaderLineObjectMap
    {
      get
      {
        return m_idToLeaderLineObjectMap;
      }
    }

    /// <summary>
    /// Also sets the grid to null, so a stream without a grid leaves the container without one.
    /// </summary>
    private void ClearAllData()
    {
      IDToCanvasLayerMap.Clear();
      GridObject = null;
      IDToCrownObjectMap.Clear();
      IDToTapObjectMap.Clear();
      IDToInvertObjectMap.Clear();
      IDToStructureObjectsMap.Clear();
      IDToRENDATIAObjectMap.Clear();
      IDToEGLObjectMap.Clear();
      IDToGroundElevationObjectMap.Clear();
      IDToLeaderLineObjectMap.Clear();
    }

    /// <summary>
    /// An object identifier is stored as two ints, layer ID then object ID, in the order
    /// ReadCanvasObjectIdentifier reads them.
    /// </summary>
    private void WriteCanvasObjectIdentifier(IStorageBinaryWriteStream stream, ICanvasObject canvasObject)
    {
      CanvasObjectIdentifier id = canvasObject.GetCanvasObjectIdentifier();
      stream.Write(id.LayerID);
      stream.Write(id.CanvasObjectID);
    }

    private CanvasObjectIdentifier ReadCanvasObjectIdentifier(IStorageBinaryReadStream stream)
    {
      int layerId = stream.ReadInt();
      int canvasObjectId = stream.ReadInt();
      CanvasObjectIdentifier id = new CanvasObjectIdentifier(layerId, canvasObjectId);
      return id;
    }

    /// <summary>
    /// The layer map is stored as a count followed by the keys only.
    /// </summary>
    private void WriteMap(IStorageBinaryWriteStream stream, Dictionary<int, ICanvasLayer> map)
    {
      stream.Write(map.Count);
      foreach (KeyValuePair<int, ICanvasLayer> kvp in map)
      {
        stream.Write(kvp.Key);
      }
    }

    /// <summary>
    /// A key whose layer the canvas cannot find is skipped, so the map can end up smaller than the
    /// stored count; every key is still read, which keeps the stream aligned.
    /// </summary>
    private void ReadMap(ICanvas canvas, IStorageBinaryReadStream stream, Dictionary<int, ICanvasLayer> map)
    {
      int count = stream.ReadInt();
      for (int i = 0; i < count; i++)
      {
        int key = stream.ReadInt();
        ICanvasLayer layer = canvas.GetLayer(key);
        if (layer != null)
        {
          map[key] = layer;
        }
      }
    }

    /// <summary>
    /// Each entry is stored as its key followed by the circle's identifier.
    /// </summary>
    private void WriteMap(IStorageBinaryWriteStream stream, Dictionary<int, ICircleCanvasObject> map)
    {
      stream.Write(map.Count);
      foreach (KeyValuePair<int, ICircleCanvasObject> kvp in map)
      {
        stream.Write(kvp.Key);
        WriteCanvasObjectIdentifier(stream, kvp.Value);
      }
    }

    /// <summary>
    /// Both ints of the identifier are always read before the lookup, so an entry that does not
    /// resolve is dropped without shifting later reads.
    /// </summary>
    private void ReadMap(ICanvas canvas, IStorageBinaryReadStream stream, Dictionary<int, ICircleCanvasObject> map)
    {
      int count = stream.ReadInt();
      for (int i = 0; i < count; i++)
      {
        int key = stream.ReadInt();
        CanvasObjectIdentifier id = ReadCanvasObjectIdentifier(stream);
        ICircleCanvasObject canvasObj = canvas.GetCanvasObjectAs<ICircleCanvasObject>(id);
        if (canvasObj != null)
        {
          map[key] = canvasObj;
        }
      }
    }

    /// <summary>
    /// Each entry is stored as its key followed by the polyline's identifier.
    /// </summary>
    private void WriteMap(IStorageBinaryWriteStream stream, Dictionary<int, IPolylineCanvasObject> map)
    {
      stream.Write(map.Count);
      foreach (KeyValuePair<int, IPolylineCanvasObject> kvp in map)
      {
        stream.Write(kvp.Key);
        WriteCanvasObjectIdentifier(stream, kvp.Value);
      }
    }

    /// <summary>
    /// An entry whose polyline does not resolve is dropped after its identifier has been read in
    /// full.
    /// </summary>
    private void ReadMap(ICanvas canvas, IStorageBinaryReadStream stream, Dictionary<int, IPolylineCanvasObject> map)
    {
      int count = stream.ReadInt();
      for (int i = 0; i < count; i++)
      {
        int key = stream.ReadInt();
        CanvasObjectIdentifier id = ReadCanvasObjectIdentifier(stream);
        IPolylineCanvasObject canvasObj = canvas.GetCanvasObjectAs<IPolylineCanvasObject>(id);
        if (canvasObj != null)
        {
          map[key] = canvasObj;
        }
      }
    }

    /// <summary>
    /// Each entry is stored as its key, the array length, then one identifier per element.
    /// </summary>
    private void WriteMap(IStorageBinaryWriteStream stream, Dictionary<int, IPolylineCanvasObject[]> map)
    {
      stream.Write(map.Count);
      foreach (KeyValuePair<int, IPolylineCanvasObject[]> kvp in map)
      {
        stream.Write(kvp.Key);
        stream.Write(kvp.Value.Length);
        for (int i = 0; i < kvp.Value.Length; i++)
        {
          WriteCanvasObjectIdentifier(stream, kvp.Value[i]);
        }
      }
    }

    /// <summary>
    /// Elements that do not resolve are dropped, and if none resolve the whole entry is left out.
    /// Example: stored length 3 with one resolvable polyline gives a one-element array under that
    /// key.
    /// </summary>
    private void ReadMap(ICanvas canvas, IStorageBinaryReadStream stream, Dictionary<int, IPolylineCanvasObject[]> map)
    {
      int count = stream.ReadInt();
      for (int i = 0; i < count; i++)
      {
        int key = stream.ReadInt();
        int length = stream.ReadInt();
        List<IPolylineCanvasObject> canvasObjectList = new List<IPolylineCanvasObject>();
        for (int j = 0; j < length; j++)
        {
          CanvasObjectIdentifier id = ReadCanvasObjectIdentifier(stream);
          IPolylineCanvasObject canvasObj = canvas.GetCanvasObjectAs<IPolylineCanvasObject>(id);
          if (canvasObj != null)
          {
            canvasObjectList.Add(canvasObj);
          }
        }
        if (canvasObjectList.Count > 0)
          map[key] = canvasObjectList.ToArray();
      }
    }

    /// <summary>
    /// Each entry is stored as its key followed by the leader line's identifier.
    /// </summary>
    private void WriteMap(IStorageBinaryWriteStream stream, Dictionary<int, ITextToPolylineLeaderLineCanvasObject> map)
    {
      stream.Write(map.Count);
      foreach (KeyValuePair<int, ITextToPolylineLeaderLineCanvasObject> kvp in map)
      {
        stream.Write(kvp.Key);
        WriteCanvasObjectIdentifier(stream, kvp.Value);
      }
    }

    /// <summary>
    /// Leader lines that do not resolve in the canvas are dropped after their identifier has been
    /// read.
    /// </summary>
    private void ReadMap(ICanvas canvas, IStorageBinaryReadStream stream, Dictionary<int, ITextToPolylineLeaderLineCanvasObject> map)
    {
      int count = stream.ReadInt();
      for (int i = 0; i < count; i++)
      {
        int key = stream.ReadInt();
        CanvasObjectIdentifier id = ReadCanvasObjectIdentifier(stream);
        ITextToPolylineLeaderLineCanvasObject canvasObj = canvas.GetCanvasObjectAs<ITextToPolylineLeaderLineCanvasObject>(id);
        if (canvasObj != null)
        {
          map[key] = canvasObj;
        }
      }
    }
  }
}
