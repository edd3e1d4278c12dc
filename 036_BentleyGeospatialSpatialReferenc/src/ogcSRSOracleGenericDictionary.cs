/*
 * Supplies a cached spatial-reference dictionary: an abstract base that builds projection methods
 * and projection parameter types in memory from codes, plus a disconnected subclass that reads no
 * external source. The base constructor creates the converter, binds it back to this dictionary,
 * and sets up an alias map and an empty ellipsoid code cache. Parameter types are looked up in the
 * inherited cache first, then created and cached on a miss. Most base loaders return null, so
 * those kinds of lookup yield nothing unless a subclass overrides them. The disconnected subclass
 * opens and closes by flipping the opened flag and builds only meter, radian and degree units.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Ogc;
using System.Collections;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  /// <summary>
  /// Environment dependent (Oracle) generic dictionary (implemented as an adapter)
  /// </summary>
  public abstract partial class SRSOracleGenericDictionary : SRSCachedDictionary
  {
    /// <summary>
    /// Shared with subclasses: it supplies the object factory and maps codes and IDs to projection
    /// methods and parameter names.
    /// </summary>
    protected SRSOracleSRSConverter m_converter;

    protected string m_Dictionary;

    /// <summary>
    /// The table-name fields are static, so every instance of every subclass shares one set and a
    /// change made through one dictionary is seen by all.
    /// </summary>
    protected static string m_CRSTableName;

    protected static string m_DatumTableName;

    protected static string m_EllipsoidTableName;

    protected static string m_ProjectionMethodTableName;

    protected static string m_AngleUnitsTableName;

    protected static string m_DistanceUnitsTableName;

    /// <summary>
    /// String-to-string map that starts with capacity 0; ReserveEllipsoidCodeCacheCount replaces it
    /// with a copy, and ReleaseUnmanagedResources empties it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> m_EllipsoidCodeCache;
    /// <summary>
    /// Subclasses read and set this through the accessors below; the shown code only ever sets it
    /// to true.
    /// </summary>
    private bool m_EllipsoidCodeCacheInitialized = false;
    
    private SRSOracleCoordinateReferenceSystemAliasMap m_coordinateReferenceSystemAliasMap;

    public SRSOracleGenericDictionary()
    {
      // The converter is bound to this dictionary before any lookup runs, so subclass code can
      // rely on m_converter being non-null.
      m_converter = new SRSOracleSRSConverter();
      m_converter.SetDictionary(this);
      m_coordinateReferenceSystemAliasMap = new SRSOracleCoordinateReferenceSystemAliasMap();
      m_EllipsoidCodeCache = new System.Collections.Generic.Dictionary<string, string>(0);
    }

    public abstract string GetWKTFromSRID(string SRID);

    public abstract override bool IsDatumKnown(string datumCode);

    protected abstract IOgcUnit LoadDistanceUnit(string pi_Code);

    protected abstract IOgcUnit LoadAngleUnit(string pi_Code);

    protected abstract void LoadEllipsoidCodeCache();

    /// <summary>
    /// Returns the cached type for paramID, or builds one on a miss. The authority code is the
    /// enum's integer value as a decimal string, so an ID whose value is 8802 gets code "8802". The
    /// unit type comes from OgcCartographicProjectionParameterType. The result is cached, so a
    /// second call with the same ID returns the same object.
    /// </summary>
    public override IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID)
    {
      IOgcCartographicProjectionParameterType pProjParameterType = FindProjectionParameterTypeByAuthorityIndependentIDInCache(paramID);
      
      if (pProjParameterType == null)
      {
        pProjParameterType = m_converter.GetFactory().CreateCartographicProjectionParameterType();
        pProjParameterType.SetAuthorityIndependentID(paramID);
        string Name = m_converter.GetProjectionParameterTypeName(paramID);
        // When the converter has no name for the ID, SetName is skipped and the name stays at
        // whatever the factory gave it.
        if (Name != null)
          pProjParameterType.SetName(Name);

        pProjParameterType.SetAuthorityCode(((int)paramID).ToString());
        
        IOgcUnit.OgcUnitType unitType = OgcCartographicProjectionParameterType.GetUnitType(paramID);
        pProjParameterType.SetUnitType(unitType);

        AddProjectionParameterTypeToCache(pProjParameterType);
      }
      return pProjParameterType;
    }
    
    /// <summary>
    /// Scans every ellipsoid by index and appends each one equivalent to the given ellipsoid to the
    /// caller's list, without clearing the list first. Returns true when at least one matched. The
    /// ellipsoid must be non-null, or the IsEquivalentTo call throws.
    /// </summary>
    public override bool GetEquivalentEllipsoids(System.Collections.ArrayList po_pEquivalentEllipsoids, IOgcEllipsoid ellipsoid)
    {
      bool found = false;
      
      for (uint i = 0; i < GetNumberOfEllipsoids(); ++i)
      {
        IOgcEllipsoid eq = GetEllipsoidByIndex(i);
        if (ellipsoid.IsEquivalentTo(eq))
        {
          found = true;
          po_pEquivalentEllipsoids.Add(eq);
        }
      }
      return found;
    }
    
    protected void ValidateInvariants()
    {
    }

    /// <summary>
    /// These base loaders return null, so lookups of projections, parameter types by code, datums,
    /// meridians, domains, axes, system kinds and datum transformation methods or parameter types
    /// find nothing unless a subclass overrides them.
    /// </summary>
    protected override IOgcCartographicProjection LoadProjection(string pi_Code)
    {
      return null;
    }

    /// <summary>
    /// Projection methods are built from the code alone, with no table read; the result is null for
    /// a code the converter does not recognise.
    /// </summary>
    protected override IOgcCartographicProjectionMethod LoadProjectionMethod(string pi_Code)
    {
      return CreateProjectionMethodStub(pi_Code);
    }

    protected override IOgcCartographicProjectionParameterType LoadProjectionParameterType(string pi_Code)
    {
      return null;
    }

    protected override IOgcHorizontalDatum LoadHorizontalDatum(string pi_Code)
    {
      return null;
    }

    protected override IOgcLocalDatum LoadLocalDatum(string pi_Code)
    {
      return null;
    }

    protected override IOgcMeridian LoadPrimeMeridian(string pi_Code)
    {
      return null;
    }

    protected override IOgcCartesianDomain LoadCartesianDomain(string pi_Code)
    {
      return null;
    }

    protected override IOgcGeographicDomain LoadGeographicDomain(string pi_Code)
    {
      return null;
    }

    protected override IOgcCoordinateSystemAxis LoadCoordinateSystemAxis(string pi_Code)
    {
      return null;
    }

    protected override IOgcCoordinateSystemKind LoadCoordinateSystemKind(string pi_Code)
    {
      return null;
    }

    protected override IOgcHorizontalDatumTransformationMethod LoadHorizontalDatumTransformationMethod(string pi_Code)
    {
      return null;
    }

    protected override IOgcHorizontalDatumTransformationParameterType LoadHorizontalDatumTransformationParameterType(string pi_Code)
    {
      return null;
    }

    /// <summary>
    /// Rebuilds the cache with capacity max(expectedCount, current count) and copies the existing
    /// entries. For example, 3 entries and expectedCount 100 give a new dictionary pre-sized for
    /// 100 that holds the same 3. A negative expectedCount falls back to the current count.
    /// </summary>
    protected void ReserveEllipsoidCodeCacheCount(int expectedCount)
    {
      System.Collections.Generic.Dictionary<string, string> reserved = new System.Collections.Generic.Dictionary<string, string>(Math.Max(expectedCount, m_EllipsoidCodeCache.Count));
      foreach (System.Collections.Generic.KeyValuePair<string, string> entry in m_EllipsoidCodeCache)
        reserved.Add(entry.Key, entry.Value);
      m_EllipsoidCodeCache = reserved;
    }

    protected void SetEllipsoidCodeCacheInitialized()
    {
      m_EllipsoidCodeCacheInitialized = true;
    }

    protected bool GetEllipsoidCodeCacheInitialized()
    {
      return m_EllipsoidCodeCacheInitialized;
    }

    /// <summary>
    /// Asks the alias map for the system's aliases and attaches each one to the system; nothing is
    /// added when the map reports zero. A fresh list per call keeps aliases from different systems
    /// apart.
    /// </summary>
    protected void AddCoordinateReferenceSystemAlias(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
    {
      System.Collections.ArrayList aliases = new System.Collections.ArrayList();
      if (m_coordinateReferenceSystemAliasMap.GetAliases(aliases, coordinateReferenceSystem) > 0)
      {
        for (int i = 0; i < aliases.Count; ++i)
        {
          IOgcIdentifier alias = (IOgcIdentifier)aliases[i];
          coordinateReferenceSystem.AddAlias(alias);
        }
      }
    }

    /// <summary>
    /// Only marks the parameter-type cache as initialized, since entries are added lazily by
    /// GetProjectionParameterTypeByAuthorityIndependentID; the guard makes repeat calls no-ops.
    /// </summary>
    protected override void LoadProjectionParameterTypeCodeCache()
    {
      if (!GetProjectionParameterTypeCodeCacheInitialized())
      {
        SetProjectionParameterTypeCodeCacheInitialized();
      }
    }

    /// <summary>
    /// Builds a projection method from its code alone; returns null when the converter maps the
    /// code to UNDEFINED_PROJECTION (no method assigned), which callers of LoadProjectionMethod must handle.
    /// </summary>
    private IOgcCartographicProjectionMethod CreateProjectionMethodStub(string pi_Code)
    {
      IOgcCartographicProjectionMethod pProjectionMethod = null;
      // A code the converter cannot map yields UNDEFINED_PROJECTION, so the method skips
      // construction and returns null.
      IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID = m_converter.GetProjectionMethodID(pi_Code);
      if (methodID != IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION)
      {
        pProjectionMethod = m_converter.GetFactory().CreateCartographicProjectionMethod();
        // The authority code and the name are both pi_Code, so code "X" produces a method named
        // "X".
        pProjectionMethod.SetAuthorityName(PrimaryAuthorityName());
        pProjectionMethod.SetAuthorityCode(pi_Code);
        pProjectionMethod.SetAuthorityIndependentID(methodID);
        pProjectionMethod.SetName(pi_Code);
        pProjectionMethod.SetReversible(true);
        // This runs before the defaults below because they look up parameter types on the method
        // and skip any that are not found.
        SRSPredefinedProjectionMethods.Construct(pProjectionMethod, methodID, this, m_converter.GetFactory(), false);

        IOgcCartographicProjectionParameterType pType;
        IOgcCartographicProjectionParameter pParam;
        
        // For this method, longitude of natural origin defaults to 0.0, but only if the method has
        // that parameter type.
        if (methodID == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ldmeCyl_GAFriendly)
        {
          pType = pProjectionMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
          if (pType != null)
          {
            pParam = m_converter.GetFactory().CreateCartographicProjectionParameter();
            pParam.SetParameterType(pType);
            pParam.SetValue(0.0);
            pProjectionMethod.AddDefaultParameter(pParam);
          }
        }

        // This method gets three defaults, all 0.0; each is added only if its type exists on the
        // method, so a missing type is skipped without error.
        if (methodID == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ldmeLambert_COCCustom)
        {
          pType = pProjectionMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);

          if (pType != null)
          {
            pParam = m_converter.GetFactory().CreateCartographicProjectionParameter();
            pParam.SetParameterType(pType);
            pParam.SetValue(0.0);
            pProjectionMethod.AddDefaultParameter(pParam);
          }
          pType = pProjectionMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);

          if (pType != null)
          {
            pParam = m_converter.GetFactory().CreateCartographicProjectionParameter();
            pParam.SetParameterType(pType);
            pParam.SetValue(0.0);
            pProjectionMethod.AddDefaultParameter(pParam);
          }
          pType = pProjectionMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

          if (pType != null)
          {
            pParam = m_converter.GetFactory().CreateCartographicProjectionParameter();
            pParam.SetParameterType(pType);
            pParam.SetValue(0.0);
            pProjectionMethod.AddDefaultParameter(pParam);
          }
        }
      }
      return pProjectionMethod;
    }

    /// <summary>
    /// Suppresses finalization and empties the ellipsoid code cache; the converter, the alias map
    /// and the inherited caches are not touched.
    /// </summary>
    public void ReleaseUnmanagedResources()
    {
      GC.SuppressFinalize(this);
      m_EllipsoidCodeCache.Clear();
    }
  }

  #region SRSOracleDisconnectedDictionary subclass

  /// <summary>
  /// Environment independent generic dictionary
  /// </summary>
  public class SRSOracleDisconnectedDictionary : SRSOracleGenericDictionary
  {
    /// <summary>
    /// Gets the well-known text from SRID.
    /// </summary>
    public override string GetWKTFromSRID(string SRID)
    {
      return null;
    }

    /// <summary>
    /// Opens the specified pi_Dictionary.
    /// </summary>
    public override bool Open(string pi_Dictionary)
    {
      // pi_Dictionary is ignored; the result is whatever IsOpened reports after the flag is set.
      SetOpened(true);
      return IsOpened();
    }

    /// <summary>
    /// Closes this instance.
    /// </summary>
    public override bool Close()
    {
      SetOpened(false);
      return !IsOpened();
    }

    /// <summary>
    /// The disconnected dictionary offers no coordinate transformation factory, so callers must
    /// handle null.
    /// </summary>
    public override ISRSCoordinateTransformationFactory GetCoordinateTransformationFactory()
    {
      return null;
    }

    /// <summary>
    /// Every datum code is reported unknown here.
    /// </summary>
    public override bool IsDatumKnown(string datumCode)
    {
      return false;
    }

    protected void ValidateInvariants()
    {
    }

    /// <summary>
    /// The reference-system, ellipsoid and datum-transformation loaders below return null, so those
    /// lookups find nothing in this subclass.
    /// </summary>
    protected override IOgcProjectedCoordinateReferenceSystem LoadProjectedCoordinateReferenceSystem(string pi_Code)
    {
      return null;
    }

    protected override IOgcGeographicCoordinateReferenceSystem LoadGeographicCoordinateReferenceSystem(string pi_Code)
    {
      return null;
    }

    protected override IOgcLocalCoordinateReferenceSystem LoadLocalCoordinateReferenceSystem(string pi_Code)
    {
      return null;
    }

    protected override IOgcEllipsoid LoadEllipsoid(string pi_Code)
    {
      return null;
    }

    protected override IOgcHorizontalDatumTransformation LoadHorizontalDatumTransformation(string pi_Code)
    {
      return null;
    }

    /// <summary>
    /// The code-cache loaders below do nothing, so no codes are added to any cache by this
    /// subclass.
    /// </summary>
    protected override void LoadProjectedCodeCache()
    {
    }

    protected override void LoadGeographicCodeCache()
    {
    }

    protected override void LoadLocalCodeCache()
    {
    }

    protected override void LoadProjectionMethodCodeCache()
    {
    }

    protected override void LoadUnitCodeCache()
    {
    }

    protected override void LoadEllipsoidCodeCache()
    {
    }

    /// <summary>
    /// Only a code equal to MeterCode() under String.Compare, which is culture-sensitive and
    /// case-sensitive, yields a unit: linear, ratio 1.0, no target unit, master base. Any other
    /// code returns null.
    /// </summary>
    protected override IOgcUnit LoadDistanceUnit(string pi_Code)
    {
      IOgcUnit pogcUnit = null;
      
      if (String.Compare(pi_Code, SRSOracleGenericDictionary.MeterCode()) == 0)
      {
        pogcUnit = m_converter.GetFactory().CreateUnit();
        pogcUnit.SetUnitType(IOgcUnit.OgcUnitType.Linear);
        pogcUnit.SetRatio(1.0);
        pogcUnit.SetTargetUnit(null);
        pogcUnit.SetMasterBase(true);
        pogcUnit.SetKey(SRSOracleGenericDictionary.MeterCode());
        // Name and description are copied from the authority code as read back after SetKey.
        pogcUnit.SetName(pogcUnit.GetAuthorityCode());
        pogcUnit.SetDescription(pogcUnit.GetAuthorityCode());
      }

      return pogcUnit;
    }

    /// <summary>
    /// Radian is built as the angular master base with ratio 1.0; degree is defined relative to
    /// radian. Any other code returns null.
    /// </summary>
    protected override IOgcUnit LoadAngleUnit(string pi_Code)
    {
      IOgcUnit pogcUnit = null;
      
      if (String.Compare(pi_Code, SRSOracleGenericDictionary.RadianCode()) == 0)
      {
        pogcUnit = m_converter.GetFactory().CreateUnit();
        pogcUnit.SetUnitType(IOgcUnit.OgcUnitType.Angular);
        pogcUnit.SetRatio(1.0);
        pogcUnit.SetTargetUnit(null);
        pogcUnit.SetMasterBase(true);
        pogcUnit.SetKey(SRSOracleGenericDictionary.RadianCode());
        pogcUnit.SetName(pogcUnit.GetAuthorityCode());
        pogcUnit.SetDescription(pogcUnit.GetAuthorityCode());
      }
      else if (String.Compare(pi_Code, SRSOracleGenericDictionary.DegreeCode()) == 0)
      {
        pogcUnit = m_converter.GetFactory().CreateUnit();
        pogcUnit.SetUnitType(IOgcUnit.OgcUnitType.Angular);
        // 57.29577951308232 equals 180/π, the number of degrees in one radian.
        pogcUnit.SetRatio(57.29577951308232);
        // Degree's target is the radian unit, fetched through the dictionary's own GetUnit lookup.
        pogcUnit.SetTargetUnit(GetUnit(SRSOracleGenericDictionary.RadianCode()));
        pogcUnit.SetMasterBase(false);
        pogcUnit.SetKey(SRSOracleGenericDictionary.DegreeCode());
        pogcUnit.SetName(pogcUnit.GetAuthorityCode());
        pogcUnit.SetDescription(pogcUnit.GetAuthorityCode());
      }
      return pogcUnit;
    }

    /// <summary>
    /// Suppresses finalization, then clears the ellipsoid code cache through the base class
    /// release.
    /// </summary>
    public void ReleaseDisconnectedResources()
    {
      GC.SuppressFinalize(this);
      ReleaseUnmanagedResources();
    }
  }

  #endregion
}
