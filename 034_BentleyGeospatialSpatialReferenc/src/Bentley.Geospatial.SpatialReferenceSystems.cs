/*
 * Serves coordinate reference systems from three in-memory sorted caches (projected, geographic
 * and local), and passes most other queries to the dictionary held by an attached WKT converter.
 * Those queries cover projections, datums, ellipsoids, units, domains, axes and transformations.
 * PreloadAll runs PreloadAllPath on the search path only once both a search path and a converter
 * exist, so whichever of Open or SetWKTConverter supplies the second one triggers it. Close swaps
 * in empty caches but keeps the path and converter. Without a converter, forwarded queries yield
 * null, zero or false. The interfaces that follow declare an alias map for datums, a name/ID
 * converter, a cached dictionary contract and a parameter-type provider.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems {

  public partial class SRSWKTFileBasedPseudoDictionary : CDescribedObject, ISRSDictionary, ISRSCartographicProjectionParameterTypeProvider {

    /// <summary>
    /// Changed only through SetOpened, and checked by Open and Close so that each does its work
    /// only when the state actually changes.
    /// </summary>
    private  bool m_Opened;

    /// <summary>
    /// Null from construction until a subclass calls SetDictionaryName; nothing else here assigns
    /// it.
    /// </summary>
    private string m_dictionaryName;

    /// <summary>
    /// Assigned only a converter whose GetDictionary was non-null at the time of assignment; stays
    /// null until SetWKTConverter accepts one, which is why every forwarded query tests it first.
    /// </summary>
    private ISRSDictionaryBasedWKTConverter m_WKTConverter;

    /// <summary>
    /// Written only by Open on a closed instance; Close leaves it in place, so a later Open
    /// replaces it with its own argument.
    /// </summary>
    private string m_searchPath;

    /// <summary>
    /// Keyed by string code; SortedList keeps its entries in key order, and that order is what
    /// GetProjectedByIndex and the equivalence scan walk.
    /// </summary>
    private System.Collections.SortedList m_ProjectedCache;

    private System.Collections.SortedList m_GeographicCache;

    private System.Collections.SortedList m_LocalCache;

    /// <summary>
    /// Starts closed with three empty caches; the converter and search path keep their null
    /// defaults, so no preload can happen until both are supplied.
    /// </summary>
    public SRSWKTFileBasedPseudoDictionary ()  {

      m_Opened = false;

      m_dictionaryName = null;


      m_ProjectedCache = new System.Collections.SortedList ();
           

      m_GeographicCache = new System.Collections.SortedList ();
           

      m_LocalCache = new System.Collections.SortedList ();

    }

    public virtual ISRSDictionaryBasedWKTConverter GetWKTConverter ()  {

      return m_WKTConverter;

    }

    /// <summary>
    /// A null converter, or one whose dictionary is null, is ignored and the previous converter
    /// stays. The preload test below runs either way, so an instance that already has a path and an
    /// accepted converter preloads again even when the argument was rejected.
    /// </summary>
    public virtual void SetWKTConverter (ISRSDictionaryBasedWKTConverter converter)  {

      if ((converter != null) && (converter.GetDictionary () != null))  {     

        m_WKTConverter = converter;

      }

      // Preloads right away only if Open has already stored a path; otherwise the later Open call
      // does the preload.
      if ((m_searchPath != null) && (GetWKTConverter () != null))  {      

        PreloadAll ();

      }

    }

    public virtual string GetWKTFileSearchPath ()  {

      return m_searchPath;

    }

    public virtual string GetDictionaryName ()  {

      return m_dictionaryName;

    }

    /// <summary>
    /// Only the first call on a closed instance stores searchPath; while opened, the argument is
    /// ignored. The instance is marked opened even when searchPath is null or no converter is set,
    /// and in that case the caches stay empty until SetWKTConverter triggers a preload.
    /// </summary>
    public virtual bool Open (string searchPath)  {

      if (!IsOpened ())  {
           

        m_searchPath = searchPath;

                
        if ((searchPath != null) && (GetWKTConverter () != null))  {        

          PreloadAll ();

        }

               

        SetOpened (true);

      }

      // After the body above this is true on every path, so the return value does not signal
      // whether anything was loaded.
      return IsOpened ();

    }

    /// <summary>
    /// Replaces the three caches with new empty lists, dropping every cached system. The search
    /// path and converter are kept, so a later Open with a non-null path preloads again with the
    /// same converter.
    /// </summary>
    public virtual bool Close ()  {

      if (IsOpened ())  {

        m_ProjectedCache = new System.Collections.SortedList ();
             

        m_GeographicCache = new System.Collections.SortedList ();
             

        m_LocalCache = new System.Collections.SortedList ();

        SetOpened (false);

      }

      // True after the body whether or not the instance was open on entry.
      return !IsOpened ();

    }

    public virtual bool IsOpened ()  {

      return m_Opened;

    }

    /// <summary>
    /// The SortedList indexer returns null for a key that is absent, so an unknown code gives null
    /// here; a null key makes the indexer throw ArgumentNullException.
    /// </summary>
    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem GetProjectedCoordinateReferenceSystem (string pi_Key)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem)(m_ProjectedCache [pi_Key]);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem (string pi_Code)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicCoordinateReferenceSystem)(m_GeographicCache [pi_Code]);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcLocalCoordinateReferenceSystem GetLocalCoordinateReferenceSystem (string key)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcLocalCoordinateReferenceSystem)(m_LocalCache [key]);

    }

    /// <summary>
    /// Pure forwarding: the converter's dictionary answers, and without a converter the result is
    /// null. Every getter down to GetEllipsoidByIndex follows this pattern, returning 0 for counts
    /// and false for boolean queries when no converter is attached.
    /// </summary>
    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection GetProjection (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetProjection (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod GetProjectionMethod (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetProjectionMethod (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType GetProjectionParameterType (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetProjectionParameterType (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum GetHorizontalDatum (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetHorizontalDatum (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcLocalDatum GetLocalDatum (string key)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetLocalDatum (key));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcEllipsoid GetEllipsoid (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetEllipsoid (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcMeridian GetPrimeMeridian (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetPrimeMeridian (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.IOgcUnit GetUnit (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetUnit (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartesianDomain GetCartesianDomain (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetCartesianDomain (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain GetGeographicDomain (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetGeographicDomain (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCoordinateSystemAxis GetCoordinateSystemAxis (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetCoordinateSystemAxis (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCoordinateSystemKind GetCoordinateSystemKind (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetCoordinateSystemKind (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformation GetHorizontalDatumTransformation (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetHorizontalDatumTransformation (pi_Code));

      }


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationMethod GetHorizontalDatumTransformationMethod (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetHorizontalDatumTransformationMethod (pi_Code));

      }   


      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationParameterType GetHorizontalDatumTransformationParameterType (string pi_Code)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetHorizontalDatumTransformationParameterType (pi_Code));

      }


      return (null);

    }

    /// <summary>
    /// Looks up by an authority-independent enum value rather than a code string, still through the
    /// converter's dictionary.
    /// </summary>
    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod GetProjectionMethodByAuthorityIndependentID (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)  {

      if (GetWKTConverter () != null)  {

        return GetWKTConverter ().GetDictionary ().GetProjectionMethodByAuthorityIndependentID (methodID);

      }

      return (null);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID)  {

      if (GetWKTConverter () != null)  {

        return GetWKTConverter ().GetDictionary ().GetProjectionParameterTypeByAuthorityIndependentID (paramID);

      }

      return (null);

    }

    /// <summary>
    /// Without a converter, a datum reads as unknown, the same answer as a code the dictionary does
    /// not recognise.
    /// </summary>
    public virtual bool IsDatumKnown (string datumCode)  {

      if (GetWKTConverter () != null)
      {

        return GetWKTConverter().GetDictionary().IsDatumKnown(datumCode);

      }       

      return (false);

    }

    public virtual string PrimaryAuthorityName ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().PrimaryAuthorityName ());

      }

      return (null);

    }

    /// <summary>
    /// Appends matches to po_pEquivalentEllipsoids, as decided by the converter's dictionary;
    /// returns false without touching the list when no converter is set.
    /// </summary>
    public virtual bool GetEquivalentEllipsoids (System.Collections.ArrayList po_pEquivalentEllipsoids, Bentley.Ogc.SpatialReferenceSystems.IOgcEllipsoid ellipsoid)  {

      if (GetWKTConverter () != null)  {

        return GetWKTConverter ().GetDictionary ().GetEquivalentEllipsoids (po_pEquivalentEllipsoids, ellipsoid);

      }

      return (false);

    }

    /// <summary>
    /// Compares unit against every unit in the dictionary by position, appending each equivalent
    /// one to po_pEquivalentUnits without clearing it first, so repeated calls accumulate. Example:
    /// with five units of which two are equivalent, two entries are appended and true is returned.
    /// Without a converter the count is 0, the loop never runs and the result is false.
    /// </summary>
    public virtual bool GetEquivalentUnits (System.Collections.ArrayList po_pEquivalentUnits, Bentley.Ogc.IOgcUnit unit)  {

      bool returnValue = false;

      // GetNumberOfUnits is called again on every iteration, so each pass goes through the
      // converter.
      for (uint indexUnit = 0; indexUnit < GetNumberOfUnits (); ++indexUnit)  {

        Bentley.Ogc.IOgcUnit aUnit = GetUnitByIndex (indexUnit);

        if (unit.IsEquivalentTo (aUnit))  {

          returnValue = true;

          po_pEquivalentUnits.Add (aUnit);

        }

      }

      return returnValue;

    }

    /// <summary>
    /// Not virtual. Runs PreloadAll before scanning, so the projected cache reflects the current
    /// search path and converter, then compares pi_rpProjectedCoordSys against each cached
    /// projected system in key order. Matches are appended without clearing po_pEquivalentCoordSys,
    /// and the result is true if at least one matched.
    /// </summary>
    public bool GetEquivalentProjectedCoordinateSystems (System.Collections.ArrayList po_pEquivalentCoordSys, Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys)  {

 

      // The return value is ignored; if no path or converter is set the scan simply walks whatever
      // the cache already holds.
      PreloadAll ();
      bool returnValue = false;

      for (uint indexProjected = 0; indexProjected < GetNumberOfProjected (); ++indexProjected)  {

        Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem aProjectedCrs = GetProjectedByIndex (indexProjected);

        if (pi_rpProjectedCoordSys.IsEquivalentTo (aProjectedCrs))  {

          returnValue = true;

          po_pEquivalentCoordSys.Add (aProjectedCrs);

        }

      }

      return returnValue;

    }

    /// <summary>
    /// Searches projected, then geographic, then local, and the first non-null hit wins. Example: a
    /// key present in both the projected and geographic caches returns the projected system; a key
    /// found in none returns null.
    /// </summary>
    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcCoordinateReferenceSystem GetCoordinateReferenceSystem (string pi_Key)  {

      Bentley.Ogc.SpatialReferenceSystems.IOgcCoordinateReferenceSystem crsToReturn = (GetProjectedCoordinateReferenceSystem (pi_Key));

      if (crsToReturn == null)  {

        crsToReturn = (GetGeographicCoordinateReferenceSystem (pi_Key));

        if (crsToReturn == null)  {

          crsToReturn = (GetLocalCoordinateReferenceSystem (pi_Key));

        }

      }

      return crsToReturn;

    }

    /// <summary>
    /// The cache counts are int and are cast to uint; they do not depend on a converter, unlike the
    /// counts below.
    /// </summary>
    public virtual uint GetNumberOfProjected ()  {

      return (uint)(m_ProjectedCache.Count);

    }

    public virtual uint GetNumberOfGeographic ()  {

      return  (uint)(m_GeographicCache.Count);

    }

    public virtual uint GetNumberOfLocal ()  {

      return  (uint)(m_LocalCache.Count);

    }

    /// <summary>
    /// Forwarded count; 0 without a converter, which makes any index loop over it run zero times.
    /// </summary>
    public virtual uint GetNumberOfProjectionMethods ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetNumberOfProjectionMethods ());

      }

      return (0);

    }

    public virtual uint GetNumberOfUnits ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetNumberOfUnits ());

      }

      return (0);

    }

    public virtual uint GetNumberOfProjectionParameterTypes ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetNumberOfProjectionParameterTypes ());

      }

      return (0);

    }

    /// <summary>
    /// The position is in key-sorted order, so index 0 is the entry with the smallest key. An index
    /// at or past the count throws ArgumentOutOfRangeException; a value above int.MaxValue becomes
    /// negative under the default unchecked cast and throws as well.
    /// </summary>
    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem GetProjectedByIndex (uint pi_Index)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcProjectedCoordinateReferenceSystem)m_ProjectedCache.GetByIndex ((int)pi_Index);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicCoordinateReferenceSystem GetGeographicByIndex (uint pi_Index)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicCoordinateReferenceSystem)m_GeographicCache.GetByIndex ((int)pi_Index); 

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcLocalCoordinateReferenceSystem GetLocalByIndex (uint pi_Index)  {

      return (Bentley.Ogc.SpatialReferenceSystems.IOgcLocalCoordinateReferenceSystem)m_LocalCache.GetByIndex ((int)pi_Index); 

    }

    /// <summary>
    /// Used with GetNumberOfUnits by GetEquivalentUnits; indices follow the dictionary's own
    /// ordering, not a cache here.
    /// </summary>
    public virtual Bentley.Ogc.IOgcUnit GetUnitByIndex (uint pi_Index)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetUnitByIndex (pi_Index));

      }

      return (null);

    }

    public virtual uint GetNumberOfHorizontalDatums ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetNumberOfHorizontalDatums ());

      }

      return (0);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum GetHorizontalDatumByIndex (uint index)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetHorizontalDatumByIndex (index));

      }

      return (null);

    }

    public virtual uint GetNumberOfEllipsoids ()  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetNumberOfEllipsoids ());

      }

      return (0);

    }

    public virtual Bentley.Ogc.SpatialReferenceSystems.IOgcEllipsoid GetEllipsoidByIndex (uint index)  {

      if (GetWKTConverter () != null)  {

        return (GetWKTConverter ().GetDictionary ().GetEllipsoidByIndex (index));

      }

      return (null);

    }

    /// <summary>
    /// Does nothing unless both the search path and converter are set, and returns true in every
    /// case, so callers cannot tell from the result whether a preload happened.
    /// </summary>
    protected bool PreloadAll ()  {

            

      if ((GetWKTFileSearchPath () != null) && (GetWKTConverter () != null))  {       

 

        PreloadAllPath (GetWKTFileSearchPath ());           

      }
            
      return true;

    }

    /// <summary>
    /// The only setter for the dictionary name; nothing shown here calls it.
    /// </summary>
    protected void SetDictionaryName (string name)  {

      m_dictionaryName = name;

    }

    protected void SetOpened (bool pi_Opened)  {

      m_Opened = pi_Opened;

    }

    protected void ValidateInvariants ()  { }

  }

}
namespace Bentley.Geospatial.SpatialReferenceSystems {

  /// <summary>
  /// Alias map for datums that can also report whether a given horizontal datum is on a list of
  /// datums known to be invalid.
  /// </summary>
  public interface IDatumAliasMap : IAliasMap {

    bool IsAKnownInvalidDatum (Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum datum);

  }

}
namespace Bentley.Geospatial.SpatialReferenceSystems {

  /// <summary>
  /// Converts between authority-independent enum IDs and their names for projection methods and
  /// parameters, datum transformation methods and parameters, horizontal datums and units, and
  /// supplies the WGS84 geographic CRS name.
  /// </summary>
  public interface ISRSAuthorityIndependentObjectNameConverter {

    /// <summary>
    /// Unsafe overload that also reports through the doNotInsert pointer; implementations and
    /// callers need an unsafe context, and the caller must pass a valid bool address.
    /// </summary>
    unsafe string GetProjectionParameterTypeName (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramType, Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID, bool *doNotInsert);

    string GetProjectionParameterTypeName (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramType, Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID);

    /// <summary>
    /// The reverse lookup for a projection parameter takes the projection method ID along with the
    /// name, mirroring the pair of IDs the name lookups take.
    /// </summary>
    Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID GetProjectionParameterTypeID (string parameterName, Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID);

    string GetDatumTransformationParameterTypeName (Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID paramType);

    /// <summary>
    /// Unlike GetDatumTransformationParameterTypeName, the reverse direction also takes a
    /// transformation method ID.
    /// </summary>
    Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID GetDatumTransformationParameterTypeID (string parameterName, Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID methodID);

    string GetProjectionMethodName (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID paramType);

    Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID GetProjectionMethodID (string parameterName);

    string GetDatumTransformationMethodName (Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID paramType);

    Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID GetDatumTransformationMethodID (string methodName);

    Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum.OgcHorizontalDatumID GetHorizontalDatumID (string datumName);

    string GetHorizontalDatumName (Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum.OgcHorizontalDatumID datumID);

    Bentley.Ogc.IOgcUnit.OgcUnitID GetUnitID (string unitName);

    string GetUnitName (Bentley.Ogc.IOgcUnit.OgcUnitID unitID);

    string GetWGS84GeographicCRSName ();

  }

}
namespace Bentley.Geospatial.SpatialReferenceSystems {

  /// <summary>
  /// Dictionary contract that adds a name, access to string codes by position for the projected,
  /// geographic and local lists, and a public PreloadAll.
  /// </summary>
  public interface ISRSCachedDictionary : ISRSDictionary {

    string GetDictionaryName ();

    string GetProjectedCodeByIndex (uint pi_Index);

    string GetGeographicCodeByIndex (uint pi_Index);

    string GetLocalCodeByIndex (uint pi_Index);

    bool PreloadAll ();

  }

}
namespace Bentley.Geospatial.SpatialReferenceSystems {

  /// <summary>
  /// Single-method provider of projection parameter types by authority-independent ID;
  /// SRSWKTFileBasedPseudoDictionary satisfies it by forwarding to its converter's dictionary.
  /// </summary>
  public interface ISRSCartographicProjectionParameterTypeProvider {

    Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID (Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID);

  }

}
