using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  /// <summary>
  /// Oracle SRS Converter.
  /// </summary>
  public partial class SRSOracleSRSConverter : SRSDefaultWKTNameConverter, ISRSAuthorityIndependentObjectNameConverter
  {
    
    //Oracle WKT flavorization functions.  this basically just wraps around a SRSWKTConverter to ensure that all SRS objects
    //returned are suitably oracalized
    SRSOracleGenericDictionary m_dictionary;
    IOgcSRSObjectFactory m_factory;
    SRSWKTConverter m_SRSConverter;
    /// <summary>
    /// OracleStyle SRS Datum Alias Map.
    /// </summary>
    private SRSOracleDatumAliasMap m_datumAliasMap;
    /// <summary>
    /// OracleStyle SRS Ellipsoid Alias Map.
    /// </summary>
    private SRSOracleEllipsoidAliasMap m_ellipsoidAliasMap;
    /// <summary>
    /// Constructor
    /// </summary>
    public SRSOracleSRSConverter()
    {
      // The factory is set on the wrapped converter too; SetFactory later replaces both together
      // so they never diverge.
      m_factory = new SRSObjectFactory();
      m_SRSConverter = new SRSWKTConverter();
      m_datumAliasMap = new SRSOracleDatumAliasMap();
      m_ellipsoidAliasMap = new SRSOracleEllipsoidAliasMap();
      // The wrapped converter resolves object names through this instance, so the overrides below
      // (datum, unit, transformation IDs) apply to every WKT it reads.
      m_SRSConverter.SetAuthorityIndependentObjectNameConverter(this);
      m_SRSConverter.SetFactory(m_factory);
    }
    /// <summary>
    /// Set the dictionary associated with this name converter.
    /// </summary>
    /// <param name="dictionary">Dictionary</param>
    public virtual bool SetDictionary(SRSOracleGenericDictionary dictionary)
    {
      m_dictionary = dictionary;
      return true;
    }
    public SRSOracleGenericDictionary GetDictionary()
    {
      return m_dictionary;
    }
    // base functions

    /// <summary>
    /// Set the OgcSRSObjectFactory associated with this name converter.
    /// </summary>
    /// <param name="factory">OgcSRSObjectFactory</param>
    public virtual bool SetFactory( IOgcSRSObjectFactory factory )
    {
      // Both references must change together, or objects built here and objects parsed by the
      // wrapped converter come from different factories.
      m_factory = factory;
      m_SRSConverter.SetFactory(factory);
      return true;
    }
    public IOgcSRSObjectFactory GetFactory()
    {
      return m_factory;
    }
    /// <summary>
    /// Preformat an IOgcCoordinateReferenceSystem and return the WKT that describes it.
    /// </summary>
    /// <param name="coordinateReferenceSystem">Coordinate reference system.</param>
    /// <param name="pio_pErrors">The list of Errors</param>
    public virtual string CreateWKTFromCoordinateReferenceSystem( IOgcCoordinateReferenceSystem coordinateReferenceSystem, ArrayList pio_pErrors )
    {
      // Stays null unless preformatting succeeds, no errors were recorded and the result is
      // complete; callers must treat null as failure.
      string retVal = null;
      //build up a match object
      IOgcCoordinateReferenceSystem linker = PreformatCoordinateReferenceSystem(coordinateReferenceSystem, pio_pErrors);
      if (null != linker)
      {
        // A null error list counts as no errors, so the overload without a list writes WKT
        // whenever the preformatted system is complete.
        if (null == pio_pErrors || 0 == pio_pErrors.Count)
        {
          if (linker.IsComplete())
          {
            retVal = m_SRSConverter.CreateWKTFromCoordinateReferenceSystem(linker);
          }
        }
      }
      return retVal;
    }
    public virtual string CreateWKTFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
    {
      return CreateWKTFromCoordinateReferenceSystem(coordinateReferenceSystem, null);
    }
    public IOgcProjectedCoordinateReferenceSystem CreateProjectedFromWKT( string wkt )
    {
      IOgcProjectedCoordinateReferenceSystem retval = m_SRSConverter.CreateProjectedFromWKT(wkt);

      // Completion runs only on a successful parse; a null result is returned unchanged.
      if ( null != retval )
        CompleteProjected( retval );

      return retval;
    }
    public IOgcGeographicCoordinateReferenceSystem CreateGeographicFromWKT( string wkt )
    {
      IOgcGeographicCoordinateReferenceSystem retval = m_SRSConverter.CreateGeographicFromWKT(wkt);
      
      if ( null != retval )
        CompleteGeographic( retval );
      
      return retval;
    }
    public IOgcLocalCoordinateReferenceSystem CreateLocalFromWKT( string wkt )
    {
      IOgcLocalCoordinateReferenceSystem retval = m_SRSConverter.CreateLocalFromWKT(wkt);
      
      if (null != retval)
        CompleteLocal( retval );
      
      return retval;
    }
    public override IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID GetDatumTransformationParameterTypeID(string parameterName, IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID methodID)
    {
      // Every parameter name maps to the same fixed type ID, whatever the name or method.
      return (IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID)109;
    }
    public override IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID GetDatumTransformationMethodID(string methodName)
    {
      // Every method name maps to the same fixed method ID.
      return (IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID)19;
    }
    public override IOgcHorizontalDatum.OgcHorizontalDatumID GetHorizontalDatumID(string datumName)
    {
      IOgcHorizontalDatum.OgcHorizontalDatumID retVal = base.GetHorizontalDatumID(datumName);
      if (retVal == IOgcHorizontalDatum.OgcHorizontalDatumID.UNKNOWN)
      {
        // When the plain name is unknown, the name is parsed as an identifier key and its
        // authority code is tried as a second lookup.
        IOgcIdentifier identifier = new CIdentifier();
        identifier.SetKey(datumName);
        retVal = base.GetHorizontalDatumID(identifier.GetAuthorityCode());
        if (retVal == IOgcHorizontalDatum.OgcHorizontalDatumID.UNKNOWN)
        {
          // If both lookups fail this throws, so this override never returns UNKNOWN to the
          // caller.
          Geospatial.COracleSridErrorException.throwInvalidFilterNameException(datumName);
        }
      }
      return retVal;
    }

    public override IOgcUnit.OgcUnitID GetUnitID(string unitName)
    {
      IOgcUnit.OgcUnitID retVal = base.GetUnitID(unitName);
      if (retVal == IOgcUnit.OgcUnitID.UNKNOWN)
      {
        // Same two-step lookup as for datums: first the name, then the authority code parsed from
        // it as a key.
        IOgcIdentifier identifier = new CIdentifier();
        identifier.SetKey(unitName);
        retVal = base.GetUnitID(identifier.GetAuthorityCode());
        if (retVal == IOgcUnit.OgcUnitID.UNKNOWN)
        {
          // Throws rather than returning UNKNOWN when neither lookup matches.
          Geospatial.COracleSridErrorException.throwInvalidFilterNameException(unitName);
        }
      }
      return retVal;
    }

    /// <summary>
    /// Validate an IOgcCoordinateReferenceSystem.
    /// </summary>
    /// <param name="coordinateReferenceSystem">CoordinateReferenceSystem</param>
    /// <param name="pio_pErrors">The list of Errors.</param>
    public virtual bool ValidateCoordinateReferenceSystem( IOgcCoordinateReferenceSystem coordinateReferenceSystem, ArrayList pio_pErrors )
    {
      bool retVal = false;
      // An incomplete system, or one that is not geographic, projected or local, returns false
      // without adding any error.
      if (coordinateReferenceSystem.IsComplete())
      {
        // Geographic is tested before projected, so an object implementing both interfaces is
        // validated as geographic.
        IOgcGeographicCoordinateReferenceSystem geographic = coordinateReferenceSystem as IOgcGeographicCoordinateReferenceSystem;
        if (null != geographic)
        {
          retVal = ValidateGeographicCoordinateReferenceSystem(geographic, pio_pErrors);
        }
        else
        {
          IOgcProjectedCoordinateReferenceSystem projected = coordinateReferenceSystem as IOgcProjectedCoordinateReferenceSystem;
          if (null != projected)
          {
            retVal = ValidateProjectedCoordinateReferenceSystem(projected, pio_pErrors);
          }
          else
          {
            IOgcLocalCoordinateReferenceSystem local = coordinateReferenceSystem as IOgcLocalCoordinateReferenceSystem;
            if(null != local)
            {
              retVal = ValidateLocalCoordinateReferenceSystem(local, pio_pErrors);
            }
          }
        }
      }
      return retVal;
    }        
    public virtual bool ValidateCoordinateReferenceSystem( IOgcCoordinateReferenceSystem coordinateReferenceSystem)
    {
      return ValidateCoordinateReferenceSystem( coordinateReferenceSystem, null );
    }
    /// <summary>
    /// Validate an IOgcProjectedCoordinateReferenceSystem.
    /// </summary>
    /// <param name="projectedCoordinateReferenceSystem">CoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateProjectedCoordinateReferenceSystem( IOgcProjectedCoordinateReferenceSystem projectedCoordinateReferenceSystem, ArrayList errors )
    {
      // The non-short-circuit & runs all three checks, so every failing part can add its errors to
      // the list, not just the first.
      return ValidateGeographicCoordinateReferenceSystem(projectedCoordinateReferenceSystem.GetGeographicCoordinateReferenceSystem(), errors) &
      ValidateProjection(projectedCoordinateReferenceSystem.GetProjection(), errors) &
      ValidateLinearUnit(projectedCoordinateReferenceSystem.GetUnit(), errors);
    }        
    /// <summary>
    /// Validate an IOgcGeographicCoordinateReferenceSystem.
    /// </summary>
    /// <param name="geographicCoordinateReferenceSystem">CoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateGeographicCoordinateReferenceSystem( IOgcGeographicCoordinateReferenceSystem geographicCoordinateReferenceSystem, ArrayList errors )
    {
      // & rather than && so both the datum and the unit checks always run and report.
      return ValidateHorizontalDatum(geographicCoordinateReferenceSystem.GetDatum(), errors) & ValidateAngularUnit(geographicCoordinateReferenceSystem.GetAngularUnit(), errors);
    }
    /// <summary>
    /// Validate an IOgcLocalCoordinateReferenceSystem.
    /// </summary>
    /// <param name="localCoordinateReferenceSystem">CoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateLocalCoordinateReferenceSystem (IOgcLocalCoordinateReferenceSystem localCoordinateReferenceSystem, ArrayList errors)
    {
      return ValidateLocalDatum(localCoordinateReferenceSystem.GetLocalDatum(), errors) & ValidateLinearUnit(localCoordinateReferenceSystem.GetUnit(), errors);
    }
    /// <summary>
    /// Validate an IOgcCartographicProjection.
    /// </summary>
    /// <param name="projection">Projection</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateProjection( IOgcCartographicProjection projection, ArrayList errors )
    {
      return ValidateProjectionMethod(projection.GetProjectionMethod(), errors);
    }
    /// <summary>
    /// Validate an IOgcUnit.
    /// </summary>
    /// <param name="unit">Unit</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateLinearUnit( IOgcUnit unit, ArrayList errors )
    {
      // A unit of the wrong type fails here without adding anything to the error list.
      if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Linear)
      {
        return false;
      }
      return ValidateUnit(unit, errors);
    }
    /// <summary>
    /// Validate an IOgcUnit.
    /// </summary>
    /// <param name="unit">Unit</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateAngularUnit( IOgcUnit unit, ArrayList errors )
    {
      if ( unit.GetUnitType() != IOgcUnit.OgcUnitType.Angular)
      {
        return false;
      }
      return ValidateUnit(unit, errors);
    }
    /// <summary>
    /// Validate an IOgcLocalDatum.
    /// </summary>
    /// <param name="localDatum">LocalDatum</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual bool ValidateLocalDatum(IOgcLocalDatum localDatum, ArrayList errors)
    {
      // Every local datum passes.
      return true;
    }

    /// <summary>
    /// Build up an IOgcCoordinateReferenceSystem representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="coordinateReferenceSystem">CoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcCoordinateReferenceSystem PreformatCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem, ArrayList errors)
    {
      //this results in a pretty long and painful read from the data store, but hopefully the correct results are pulled back
      m_dictionary.PreloadAll();
      IOgcCoordinateReferenceSystem match = null;
      // Returns null for incomplete or unrecognised systems;
      // CreateWKTFromCoordinateReferenceSystem then produces no WKT.
      if (coordinateReferenceSystem.IsComplete())
      {
        IOgcGeographicCoordinateReferenceSystem geographic = coordinateReferenceSystem as IOgcGeographicCoordinateReferenceSystem;
        if (null != geographic)
        {
          match = PreformatGeographicCoordinateReferenceSystem(geographic, errors);
        }
        else
        {
          IOgcProjectedCoordinateReferenceSystem projected = coordinateReferenceSystem as IOgcProjectedCoordinateReferenceSystem;
          if (null != projected)
          {
            match = PreformatProjectedCoordinateReferenceSystem(projected, errors);
          }
          else
          {
            IOgcLocalCoordinateReferenceSystem local = coordinateReferenceSystem as IOgcLocalCoordinateReferenceSystem;
            if (null != local)
            {
              match = PreformatLocalCoordinateReferenceSystem(local, errors);
            }
          }
        }
      }
      return match;
    }
    /// <summary>
    /// Build up an IOgcProjectedCoordinateReferenceSystem representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="projectedCoordinateReferenceSystem">ProjectedCoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcProjectedCoordinateReferenceSystem PreformatProjectedCoordinateReferenceSystem(IOgcProjectedCoordinateReferenceSystem projectedCoordinateReferenceSystem, ArrayList errors)
    {
      // The input is cloned so preformatting never changes the caller's object; only the clone
      // gets the replaced parts.
      IOgcProjectedCoordinateReferenceSystem projectedCrs = (IOgcProjectedCoordinateReferenceSystem)(projectedCoordinateReferenceSystem).Clone();
      projectedCrs.SetGeographicCoordinateReferenceSystem(PreformatGeographicCoordinateReferenceSystem(projectedCoordinateReferenceSystem.GetGeographicCoordinateReferenceSystem(), errors));
      projectedCrs.SetProjection(PreformatProjection(projectedCoordinateReferenceSystem.GetProjection(), errors));
      // PreformatLinearUnit returns null for a non-linear unit, leaving the clone without a unit,
      // which the completeness check then rejects.
      projectedCrs.SetUnit(PreformatLinearUnit(projectedCoordinateReferenceSystem.GetUnit(), errors));
      return projectedCrs;
    }
    /// <summary>
    /// Build up an IOgcGeographicCoordinateReferenceSystem representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="geographicCoordinateReferenceSystem">GeographicCoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcGeographicCoordinateReferenceSystem PreformatGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem geographicCoordinateReferenceSystem, ArrayList errors)
    {
      IOgcGeographicCoordinateReferenceSystem geographicCrs = (IOgcGeographicCoordinateReferenceSystem)(geographicCoordinateReferenceSystem).Clone();
      geographicCrs.SetDatum(PreformatHorizontalDatum(geographicCoordinateReferenceSystem.GetDatum(), errors));
      // The prime meridian is carried over as is; only the datum and the angular unit are
      // preformatted.
      geographicCrs.SetPrimeMeridian(geographicCoordinateReferenceSystem.GetPrimeMeridian());
      geographicCrs.SetAngularUnit(PreformatAngularUnit(geographicCoordinateReferenceSystem.GetAngularUnit(), errors));
      return geographicCrs;
    }
    /// <summary>
    /// Build up an IOgcLocalCoordinateReferenceSystem representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="localCoordinateReferenceSystem">LocalCoordinateReferenceSystem</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcLocalCoordinateReferenceSystem PreformatLocalCoordinateReferenceSystem(IOgcLocalCoordinateReferenceSystem localCoordinateReferenceSystem, ArrayList errors)
    {
      IOgcLocalCoordinateReferenceSystem localCrs = (IOgcLocalCoordinateReferenceSystem)(localCoordinateReferenceSystem).Clone();
      localCrs.SetLocalDatum(PreformatLocalDatum(localCoordinateReferenceSystem.GetLocalDatum(), errors));
      localCrs.SetUnit(PreformatLinearUnit(localCoordinateReferenceSystem.GetUnit(), errors));
      return localCrs;
    }
    /// <summary>
    /// Build up an IOgcUnit representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="unit">Unit</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcUnit PreformatLinearUnit(IOgcUnit unit, ArrayList errors)
    {
      // A null return marks a wrong unit type.
      if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Linear)
      {
        return null;
      }
      return PreformatUnit(unit, errors);
    }
    /// <summary>
    /// Build up an IOgcUnit representation that can then be turned into a WKT.
    /// </summary>
    /// <param name="unit">Unit</param>
    /// <param name="errors">The list of Errors.</param>
    protected virtual IOgcUnit PreformatAngularUnit(IOgcUnit unit, ArrayList errors)
    {
      if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Angular)
      {
        return null;
      }
      return PreformatUnit(unit, errors);
    }

    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteProjected(IOgcProjectedCoordinateReferenceSystem projectedCRS)
    {
      // Aliases are added before any parts are completed.
      AddEPSGAliasIfPresent(projectedCRS);

      // if it has a geographic CRS, try to fill it out
      if (null != projectedCRS.GetGeographicCoordinateReferenceSystem())
        CompleteGeographic( projectedCRS.GetGeographicCoordinateReferenceSystem() );

      if (null != projectedCRS.GetUnit())
        projectedCRS.SetUnit(CompleteOrReplaceUnit(projectedCRS.GetUnit(), GetDictionary().GetUnit(SRSOracleGenericDictionary.MeterCode())));
      else
        projectedCRS.SetUnit(m_dictionary.GetUnit(SRSOracleGenericDictionary.MeterCode()));

      // Assumes a geographic system is present; GetAngularUnit on a null geographic system would
      // throw here.
      if (null != projectedCRS.GetProjection())
        CompleteCartographicProjection(projectedCRS.GetProjection(), projectedCRS.GetUnit(), projectedCRS.GetGeographicCoordinateReferenceSystem().GetAngularUnit());
    }
    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteLocal(IOgcLocalCoordinateReferenceSystem localCRS)
    {
      AddEPSGAliasIfPresent(localCRS);

      if (null != localCRS.GetLocalDatum())
        CompleteLocalDatum(localCRS.GetLocalDatum());

      if (null != localCRS.GetUnit())
        localCRS.SetUnit(CompleteOrReplaceUnit(localCRS.GetUnit(), GetDictionary().GetUnit(SRSOracleGenericDictionary.MeterCode())));
    }
    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteHorizontalDatum(IOgcHorizontalDatum datum)
    {
      AddEPSGAliasIfPresent(datum);

      // The authority code is set to the datum's name, so a datum with an empty name also gets an
      // empty code.
      datum.SetAuthorityName(GetDictionary().PrimaryAuthorityName());
      datum.SetAuthorityCode(datum.GetName());
      if (null != datum.GetEllipsoid())
        CompleteEllipsoid(datum.GetEllipsoid());
      // An empty name marks the datum invalid and skips alias lookup, since there is nothing to
      // match aliases against.
      if (datum.GetName().Length == 0)
      {
        datum.SetValidDatum(false);
      }
      else
      {
        AddHorizontalDatumAlias(datum);
      }
    }
    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteLocalDatum(IOgcLocalDatum datum)
    {
      AddEPSGAliasIfPresent(datum);

      datum.SetAuthorityName(GetDictionary().PrimaryAuthorityName());
      datum.SetAuthorityCode(datum.GetName());

      // Unlike horizontal datums, an empty-named local datum is not marked invalid; it just gets
      // no aliases.
      if (datum.GetName().Length != 0)
        AddLocalDatumAlias( datum );
    }
    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteEllipsoid(IOgcEllipsoid ellipsoid)
    {
      AddEPSGAliasIfPresent(ellipsoid);

      // The ellipsoid axis unit is always replaced with meters, whatever unit the WKT gave.
      ellipsoid.SetAxisUnit(m_dictionary.GetUnit(SRSOracleGenericDictionary.MeterCode()));
      ellipsoid.SetAuthorityName(GetDictionary().PrimaryAuthorityName());
      ellipsoid.SetAuthorityCode(ellipsoid.GetName());

      if (ellipsoid.GetName().Length != 0)
      {
        AddEllipsoidAlias(ellipsoid);
      }
    }
    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteCartographicProjection(IOgcCartographicProjection projection, IOgcUnit linearUnit, IOgcUnit angleUnit)
    {
      AddEPSGAliasIfPresent(projection);

      // Only a method with no parameter types yet is looked up and completed; a method that
      // already has types is left untouched, parameters included.
      if (null != projection.GetProjectionMethod() && projection.GetProjectionMethod().CountParameterTypes() == 0)
      {
        // The dictionary match replaces the parsed method by name; if nothing matches, the parsed
        // method is kept and given its name as key.
        IOgcCartographicProjectionMethod match = m_dictionary.GetProjectionMethod(projection.GetProjectionMethod().GetName());
        if (null != match)
          projection.SetProjectionMethod(match);

        if (projection.GetProjectionMethod().GetKey().Length == 0)
        {
          projection.GetProjectionMethod().SetKey(projection.GetProjectionMethod().GetName());
        }

        for (uint parameterIndex = 0; parameterIndex < projection.CountParameters(); ++parameterIndex)
        {
          // Get the parameter that matches the name for the given projection type.
          IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID parameterID = GetProjectionParameterTypeID(projection[parameterIndex].GetName(), projection.GetProjectionMethod().GetAuthorityIndependentID());

          IOgcCartographicProjectionParameterType parameterType = projection.GetProjectionMethod().GetParameterType(parameterID);
          if (null != parameterType)
          {
            projection[parameterIndex].SetParameterType(parameterType);
            // Linear parameters take the system's linear unit and angular ones the geographic
            // angular unit; other unit types keep their unit.
            if (parameterType.GetUnitType() == IOgcUnit.OgcUnitType.Linear)
              projection[parameterIndex].SetUnit(linearUnit);
            else if (parameterType.GetUnitType() == IOgcUnit.OgcUnitType.Angular)
              projection[parameterIndex].SetUnit(angleUnit);
          }
        }
        // Handle latitude of standard parallel for Mercator projections.
        if (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.MERCATOR ==  projection.GetProjectionMethod().GetAuthorityIndependentID() && 
         !projection.HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel) &&
          projection.HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin))
        {
          IOgcCartographicProjectionParameter lato = projection.GetParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
          if(null != lato)
          {
            // Built from the factory so the new parameter matches objects made by the wrapped
            // converter.
            IOgcCartographicProjectionParameter param = this.GetFactory().CreateCartographicProjectionParameter();
            if (null != param)
            {
              param.SetValue(lato.GetValue());
              param.SetUnit(lato.GetUnit());
              param.SetParameterType(projection.GetProjectionMethod().GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel));
              projection.AddParameter(param);
            }
          }
        }
      }
    }
    protected virtual void AddHorizontalDatumAlias(IOgcHorizontalDatum datum)
    {
      ArrayList aliases = new ArrayList();
      uint count = m_datumAliasMap.GetAliases(aliases, datum);
      // The loop runs over the list's actual size; the returned count only decides whether to
      // enter it.
      if (count > 0)
      {
        for (int i = 0; i < aliases.Count; ++i)
        {
          IOgcIdentifier alias = (IOgcIdentifier)aliases[i];
          datum.AddAlias(alias);
        }
      }
    }
    protected virtual void AddLocalDatumAlias(IOgcLocalDatum datum)
    {
      ArrayList aliases = new ArrayList();
      // Local datums share the horizontal datum alias map.
      uint count = m_datumAliasMap.GetAliases(aliases, datum);
      if (count > 0)
      {
        for (int i = 0; i < aliases.Count; ++i)
        {
          IOgcIdentifier alias = (IOgcIdentifier)aliases[i];
          datum.AddAlias(alias);
        }
      }
    }
    protected virtual void AddEllipsoidAlias(IOgcEllipsoid ellipsoid)
    {
      ArrayList aliases = new ArrayList();
      uint count = m_ellipsoidAliasMap.GetAliases(aliases, ellipsoid);
      if (count > 0)
      {
        for (int i = 0; i < aliases.Count; ++i)
        {
          IOgcIdentifier alias = (IOgcIdentifier)aliases[i];
          ellipsoid.AddAlias(alias);
        }
      }
    }

    /// <summary>
    /// Releases the converter and suppresses its finalization.
    /// </summary>
    public void ReleaseConverter()
    {
      // Finalization is suppressed before Dispose(false), which then does all of this converter's
      // cleanup.
      GC.SuppressFinalize(this);
      this.Dispose(false);
    }
  }
}
