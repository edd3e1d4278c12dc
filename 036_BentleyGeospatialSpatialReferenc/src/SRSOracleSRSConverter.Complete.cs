using System;
using System.Collections;
using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  // The converter's other half: completing a geographic system, the unit and EPSG alias rules, the
  // validation and preformatting of the parts the first half names, and its release.
  public partial class SRSOracleSRSConverter
  {
    private const string EPSGAuthorityName = "EPSG";

    // Handles the things that we still need to do to before it is a complete OGC SRS object.
    protected virtual void CompleteGeographic(IOgcGeographicCoordinateReferenceSystem geographicCRS)
    {
      AddEPSGAliasIfPresent(geographicCRS);

      if (null != geographicCRS.GetDatum())
        CompleteHorizontalDatum(geographicCRS.GetDatum());

      if (null != geographicCRS.GetAngularUnit())
        geographicCRS.SetAngularUnit(CompleteOrReplaceUnit(geographicCRS.GetAngularUnit(), GetDictionary().GetUnit(SRSOracleGenericDictionary.DegreeCode())));
      else
        geographicCRS.SetAngularUnit(GetDictionary().GetUnit(SRSOracleGenericDictionary.DegreeCode()));
    }

    // An object the WKT gave an EPSG authority keeps that identity as an alias, since completing it
    // replaces its authority with the dictionary's.
    protected virtual void AddEPSGAliasIfPresent(IOgcDescribedObject describedObject)
    {
      if (!string.Equals(describedObject.GetAuthorityName(), EPSGAuthorityName, StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(describedObject.GetAuthorityCode()))
        return;
      CIdentifier alias = new CIdentifier();
      alias.SetAuthorityName(EPSGAuthorityName);
      alias.SetAuthorityCode(describedObject.GetAuthorityCode());
      describedObject.AddAlias(alias);
    }

    // The dictionary's unit when the parsed one is equivalent to it, else the dictionary's unit of that
    // name, else the parsed unit as it is.
    protected virtual IOgcUnit CompleteOrReplaceUnit(IOgcUnit unit, IOgcUnit replacement)
    {
      if (null != replacement && unit.IsEquivalentTo(replacement))
        return replacement;
      IOgcUnit named = GetDictionary().GetUnit(unit.GetName());
      return named ?? unit;
    }

    // Oracle writes the OGC method names with spaces for underscores ("Transverse Mercator").
    public override IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID GetProjectionMethodID(string methodName)
    {
      IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID retVal = base.GetProjectionMethodID(methodName);
      if (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION == retVal && null != methodName)
        retVal = base.GetProjectionMethodID(methodName.Replace(' ', '_'));
      return retVal;
    }

    protected virtual bool ValidateHorizontalDatum(IOgcHorizontalDatum datum, ArrayList errors)
    {
      if (null != datum && datum.IsComplete())
        return true;
      AddError(errors, "The horizontal datum is missing or incomplete.");
      return false;
    }

    // A method Oracle has no method ID for cannot be written back.
    protected virtual bool ValidateProjectionMethod(IOgcCartographicProjectionMethod method, ArrayList errors)
    {
      if (null != method && IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION != GetProjectionMethodID(method.GetName()))
        return true;
      AddError(errors, "The projection method " + (null == method ? "(none)" : method.GetName()) + " is not supported by Oracle.");
      return false;
    }

    protected virtual bool ValidateUnit(IOgcUnit unit, ArrayList errors)
    {
      if (null != unit && unit.IsComplete())
        return true;
      AddError(errors, "The unit is missing or incomplete.");
      return false;
    }

    protected virtual IOgcCartographicProjection PreformatProjection(IOgcCartographicProjection projection, ArrayList errors)
    {
      ValidateProjectionMethod(projection.GetProjectionMethod(), errors);
      return projection;
    }

    protected virtual IOgcHorizontalDatum PreformatHorizontalDatum(IOgcHorizontalDatum datum, ArrayList errors)
    {
      ValidateHorizontalDatum(datum, errors);
      return datum;
    }

    protected virtual IOgcLocalDatum PreformatLocalDatum(IOgcLocalDatum localDatum, ArrayList errors)
    {
      return localDatum;
    }

    protected virtual IOgcUnit PreformatUnit(IOgcUnit unit, ArrayList errors)
    {
      ValidateUnit(unit, errors);
      return unit;
    }

    private static void AddError(ArrayList errors, string error)
    {
      if (null != errors)
        errors.Add(error);
    }

    protected virtual void Dispose(bool disposing)
    {
      m_datumAliasMap.Dispose();
      m_ellipsoidAliasMap.Dispose();
    }
  }
}
