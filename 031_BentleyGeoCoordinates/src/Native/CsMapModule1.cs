// The native half of 031 (see CsMapNative.cs), continued: the coordinate system (BaseGCS) over its
// dictionary record, and Module1, the entry points the managed classes call.
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>The state of a native coordinate system: a copy of its dictionary record, read and set by property name.</summary>
internal class NativeGcs
{
    /// <summary>
    /// The record is a clone from cs_GCRIcreateFromKeyName, so the Set methods change this system
    /// only and not the library's entry.
    /// </summary>
    internal readonly NativeRecord Record;
    /// <summary>
    /// Null when there is none. cs_GCRIsetLocalTransformer sets it from a copied struct.
    /// </summary>
    internal LocalTransformer? Transformer;

    internal NativeGcs(NativeRecord record)
    {
        Record = record;
    }

    /// <summary>
    /// Resolves the managed state that NativePeer keeps behind a coordinate-system pointer.
    /// </summary>
    internal static unsafe NativeGcs Of(BaseGCS* gcs)
    {
        return NativePeer.Of<NativeGcs>(gcs);
    }

    // The dictionary keys of the properties read from the dictionary sources.
    private static readonly Dictionary<string, string> s_keys = new Dictionary<string, string>
    {
        { "Name", "CS_NAME" }, { "Description", "DESC_NM" }, { "Group", "GROUP" }, { "Source", "SOURCE" },
        { "Location", "LOCATION" }, { "Projection", "PROJ" }, { "Units", "UNIT" }, { "DatumName", "DT_NAME" },
        { "OriginLatitude", "ORG_LAT" }, { "OriginLongitude", "ORG_LNG" }, { "FalseEasting", "X_OFF" },
        { "FalseNorthing", "Y_OFF" }, { "ScaleReduction", "SCL_RED" }, { "MinimumLongitude", "MIN_LNG" },
        { "MaximumLongitude", "MAX_LNG" }, { "MinimumLatitude", "MIN_LAT" }, { "MaximumLatitude", "MAX_LAT" },
        { "Quadrant", "QUAD" }, { "EPSGCode", "EPSG" },
    };

    // Projection key names of the library, by projection code.
    internal static readonly Dictionary<int, string> Projections = new Dictionary<int, string>
    {
        { 1, "LL" }, { 3, "TM" }, { 4, "AE" }, { 5, "HOM1XY" }, { 6, "MRCAT" }, { 7, "AZMED" }, { 9, "PLYCN" },
        { 11, "AZMEA" }, { 12, "EDCNC" }, { 13, "MILLER" }, { 17, "SINUS" }, { 18, "ORTHO" }, { 19, "GNOMONIC" },
        { 20, "EDCYL" }, { 22, "CSINI" }, { 23, "ROBINSON" }, { 24, "BONNE" }, { 27, "MOLLWEID" }, { 33, "PSTRO" },
        { 34, "OSTRO" }, { 36, "LM1SP" }, { 37, "LM" }, { 44, "UTM" }, { 46, "GAUSSK" }, { 69, "PSEUDO-MERCATOR" },
    };

    // Unit names of the library, by unit code.
    internal static readonly string[] Units =
    {
        "", "METER", "FOOT", "IFOOT", "KILOMETER", "CENTIMETER", "MILLIMETER", "YARD", "MILE", "CLARKEFOOT",
        "DEGREE", "GRAD", "RADIAN", "MINUTE", "SECOND",
    };

    /// <summary>The record key of a projection parameter, which depends on the projection.</summary>
    private string ParameterKey(string property)
    {
        // The projection name is upper-cased, so a stored "utm" selects the same parameter slots
        // as "UTM".
        string projection = Record.Get("PROJ").ToUpperInvariant();
        // Parameter slots depend on the projection. UTMZone is PARM1 on UTM, but on TM it returns
        // "UTMZone" itself as the key. CentralMeridian is PARM1 on TM, the same slot
        // StandardParallel1 uses on LM.
        switch (property)
        {
            case "UTMZone": return projection == "UTM" ? "PARM1" : property;
            case "Hemisphere": return projection == "UTM" ? "PARM2" : property;
            case "StandardParallel1": return projection == "LM" || projection == "AE" || projection == "EDCNC" ? "PARM1" : property;
            case "StandardParallel2": return projection == "LM" || projection == "AE" || projection == "EDCNC" ? "PARM2" : property;
            case "CentralMeridian": return projection == "UTM" || projection == "LL" || projection == "LM" || projection == "AE" ? property : "PARM1";
        }
        string key;
        // Names with no table entry, such as "Azimuth", are stored under their own name.
        return s_keys.TryGetValue(property, out key) ? key : property;
    }

    /// <summary>
    /// Looked up in the libraries on every access, with no caching; null when DT_NAME names no
    /// datum.
    /// </summary>
    private NativeRecord DatumRecord { get { return NativeLibrary.FindDatum(Record.Get("DT_NAME")); } }

    private NativeRecord EllipsoidRecord
    {
        get
        {
            NativeRecord datum = DatumRecord;
            // A system with a known datum takes that datum's ellipsoid. Otherwise it uses its own
            // EL_NAME, so a datum-less definition still resolves an ellipsoid.
            return NativeLibrary.FindEllipsoid(null != datum ? datum.Get("ELLIPSOID") : Record.Get("EL_NAME"));
        }
    }

    internal string String(string property)
    {
        // Both lookups run on every call, so values that depend on the datum or ellipsoid reflect
        // the library's current records.
        NativeRecord datum = DatumRecord, ellipsoid = EllipsoidRecord;
        switch (property)
        {
            case "DatumDescription": return null == datum ? string.Empty : datum.Get("DESC_NM");
            // When the ellipsoid is not in any library, the stored EL_NAME is still returned, so
            // an unresolved name stays visible.
            case "EllipsoidName": return null == ellipsoid ? Record.Get("EL_NAME") : ellipsoid.Key;
            case "EllipsoidDescription": return null == ellipsoid ? string.Empty : ellipsoid.Get("DESC_NM");
            case "VerticalDatumName":
                // Vertical datum codes 1 and 2 map to fixed names; any other code falls back to
                // the horizontal datum name.
                switch ((int)Number("VerticalDatumCode"))
                {
                    case 1: return "NGVD29";
                    case 2: return "NAVD88";
                    default: return Record.Get("DT_NAME");
                }
        }
        return Record.Get(ParameterKey(property));
    }

    internal unsafe sbyte* Text(string property)
    {
        // Converts the string result into native text kept by Record.Cache under the property
        // name.
        return Record.Cache(property, String(property));
    }

    internal double Number(string property)
    {
        NativeRecord datum = DatumRecord, ellipsoid = EllipsoidRecord;
        switch (property)
        {
            case "ProjectionCode":
                // Reverse lookup in the projection table: a stored "tm" gives 3, and a name not in
                // the table gives 0.
                foreach (KeyValuePair<int, string> pair in Projections)
                    if (string.Equals(pair.Value, Record.Get("PROJ"), StringComparison.OrdinalIgnoreCase))
                        return pair.Key;
                return 0;
            // The index in the unit table, where FindIndex's -1 for an unknown name is clamped to
            // 0. For example, "foot" gives 2, and "" or an unknown unit gives 0.
            case "UnitCode": return Math.Max(0, Array.FindIndex(Units, u => string.Equals(u, Record.Get("UNIT"), StringComparison.OrdinalIgnoreCase)));
            // The index in the list of datums from all libraries (see NativeLibrary.AllOf),
            // matched by key; -1 when the datum is not found. Set("DatumCode") indexes the same
            // list.
            case "DatumCode": return null == datum ? -1 : NativeLibrary.AllOf(l => l.Datums).FindIndex(d => d.Key == datum.Key);
            case "EllipsoidCode": return null == ellipsoid ? -1 : NativeLibrary.AllOf(l => l.Ellipsoids).FindIndex(e => e.Key == ellipsoid.Key);
            case "DatumConvertMethod": return null == datum ? 0 : NativeLibrary.MethodCode(datum.Get("USE"));
            case "DatumScale": return null == datum ? 0 : datum.Number("BWSCALE", 0);
            case "EllipsoidPolarRadius": return null == ellipsoid ? 0 : ellipsoid.Number("P_RAD", 0);
            case "EllipsoidEquatorialRadius": return null == ellipsoid ? 0 : ellipsoid.Number("E_RAD", 0);
            case "EllipsoidEccentricity": return null == ellipsoid ? 0 : NativeLibrary.Eccentricity(ellipsoid);
            case "EPSGDatumCode": return null == datum ? 0 : datum.Number("EPSG", 0);
            // The useful extents fall back to the whole globe, and ScaleReduction falls back to 1,
            // when the record has no value.
            case "MinimumUsefulLongitude": return Record.Number("MIN_LNG", -180);
            case "MaximumUsefulLongitude": return Record.Number("MAX_LNG", 180);
            case "MinimumUsefulLatitude": return Record.Number("MIN_LAT", -90);
            case "MaximumUsefulLatitude": return Record.Number("MAX_LAT", 90);
            case "ScaleReduction": return Record.Number("SCL_RED", 1);
        }
        // Every other parameter is read from its projection-dependent key, with 0 when absent.
        return Record.Number(ParameterKey(property), 0);
    }

    internal bool Flag(string property)
    {
        switch (property)
        {
            // The two flags compare the datum name case-insensitively rather than reading a stored
            // flag.
            case "IsNAD27": return string.Equals(Record.Get("DT_NAME"), "NAD27", StringComparison.OrdinalIgnoreCase);
            case "IsNAD83": return string.Equals(Record.Get("DT_NAME"), "NAD83", StringComparison.OrdinalIgnoreCase);
        }
        // Any other flag is true only when the raw value under the property name itself is exactly
        // "1".
        return Record.Get(property) == "1";
    }

    internal void Set(string property, string value)
    {
        // String values go to the same projection-dependent key that String reads; null is stored
        // as "".
        Record.Values[ParameterKey(property)] = value ?? string.Empty;
    }

    internal void Set(string property, bool value)
    {
        // Flags are stored under the raw property name, the same key Flag reads, never under a
        // parameter slot.
        Record.Values[property] = value ? "1" : "0";
    }

    internal void Set(string property, double value)
    {
        switch (property)
        {
            case "ProjectionCode":
                string projection;
                // The inverse of the Number lookup: 44 stores "UTM", and a code not in the table
                // stores "", which then reads back as 0.
                Record.Values["PROJ"] = Projections.TryGetValue((int)value, out projection) ? projection : string.Empty;
                return;
            case "UnitCode":
                // The double is truncated to an index, so 2.0 (or 2.7) stores "FOOT" and 15 stores
                // "".
                Record.Values["UNIT"] = value >= 0 && value < Units.Length ? Units[(int)value] : string.Empty;
                return;
            case "DatumCode":
                List<NativeRecord> datums = NativeLibrary.AllOf(l => l.Datums);
                Record.Values["DT_NAME"] = value >= 0 && value < datums.Count ? datums[(int)value].Key : string.Empty;
                return;
            case "EllipsoidCode":
                List<NativeRecord> ellipsoids = NativeLibrary.AllOf(l => l.Ellipsoids);
                // Clearing DT_NAME makes EllipsoidRecord fall back to EL_NAME, so the chosen
                // ellipsoid takes effect instead of the datum's own ellipsoid.
                Record.Values["DT_NAME"] = string.Empty;
                Record.Values["EL_NAME"] = value >= 0 && value < ellipsoids.Count ? ellipsoids[(int)value].Key : string.Empty;
                return;
        }
        // The "R" format with the invariant culture round-trips the exact double: 1.5 is stored as
        // "1.5" and Number reads back the same value.
        Record.Values[ParameterKey(property)] = value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>Same definition: projection, units, datum (or ellipsoid) and every numeric parameter alike.</summary>
    internal bool IsEquivalent(NativeGcs other)
    {
        // The codes and datum are checked first, so the parameter loop below compares slots of the
        // same projection on both sides.
        if (Number("ProjectionCode") != other.Number("ProjectionCode") || Number("UnitCode") != other.Number("UnitCode") || !HasEquivalentDatum(other))
            return false;
        foreach (string property in new[] { "OriginLatitude", "OriginLongitude", "FalseEasting", "FalseNorthing", "ScaleReduction",
            "StandardParallel1", "StandardParallel2", "CentralMeridian", "UTMZone", "Hemisphere", "Quadrant", "Azimuth" })
            if (Math.Abs(Number(property) - other.Number(property)) > 1e-9)
                return false;
        return true;
    }

    internal bool HasEquivalentDatum(NativeGcs other)
    {
        // Datum names and resolved ellipsoid names are compared case-insensitively; two systems
        // without a datum match when their ellipsoid names agree.
        return string.Equals(Record.Get("DT_NAME"), other.Record.Get("DT_NAME"), StringComparison.OrdinalIgnoreCase)
            && string.Equals(String("EllipsoidName"), other.String("EllipsoidName"), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>0 when the definition has a name, a projection, units and a datum or ellipsoid; else the count missing.</summary>
    internal int DefinitionComplete()
    {
        // Counts the four required parts: a system with no name and an unknown unit returns 2, and
        // a complete one returns 0.
        int missing = 0;
        if (Record.Get("CS_NAME").Length == 0) missing++;
        if (Number("ProjectionCode") == 0) missing++;
        if (Number("UnitCode") == 0) missing++;
        if (String("EllipsoidName").Length == 0) missing++;
        return missing;
    }
}

/// <summary>
/// Each entry point resolves the NativeGcs behind a BaseGCS pointer and forwards a property name.
/// Text getters return the cached native text, and text setters read the incoming native string
/// with NativeText.Read. Integer and enum values reach the double overload of Set through implicit
/// conversion.
/// </summary>
internal static unsafe class Module1
{
	internal static sbyte* cs_GCRIgetName(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Name"); }
	internal static void cs_GCRIsetName(BaseGCS* gcs, sbyte* value) { NativeGcs.Of(gcs).Set("Name", NativeText.Read(value)); }
	internal static sbyte* cs_GCRIgetDescription(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Description"); }
	internal static void cs_GCRIsetDescription(BaseGCS* gcs, sbyte* value) { NativeGcs.Of(gcs).Set("Description", NativeText.Read(value)); }
	internal static sbyte* cs_GCRIgetProjection(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Projection"); }
	internal static int cs_GCRIgetProjectionCode(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("ProjectionCode"); }
	/// <summary>
	/// The enum is cast to int, which converts implicitly to double, so it uses the same code table
	/// as a numeric ProjectionCode.
	/// </summary>
	internal static void cs_GCRIsetProjectionCode(BaseGCS* gcs, BaseGCS.ProjectionCodeValue value) { NativeGcs.Of(gcs).Set("ProjectionCode", (int)value); }
	internal static int cs_GCRIgetUnitCode(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("UnitCode"); }
	internal static void cs_GCRIsetUnitCode(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("UnitCode", value); }
	internal static sbyte* cs_GCRIgetGroup(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Group"); }
	internal static void cs_GCRIsetGroup(BaseGCS* gcs, sbyte* value) { NativeGcs.Of(gcs).Set("Group", NativeText.Read(value)); }
	internal static sbyte* cs_GCRIgetLocation(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Location"); }
	internal static sbyte* cs_GCRIgetSource(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Source"); }
	internal static void cs_GCRIsetSource(BaseGCS* gcs, sbyte* value) { NativeGcs.Of(gcs).Set("Source", NativeText.Read(value)); }
	internal static sbyte* cs_GCRIgetUnits(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("Units"); }
	internal static sbyte* cs_GCRIgetDatumName(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("DatumName"); }
	internal static int cs_GCRIgetDatumConvertMethod(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("DatumConvertMethod"); }
	internal static int cs_GCRIgetDatumCode(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("DatumCode"); }
	internal static void cs_GCRIsetDatumCode(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("DatumCode", value); }
	internal static sbyte* cs_GCRIgetDatumDescription(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("DatumDescription"); }
	internal static double cs_GCRIgetDatumScale(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("DatumScale"); }
	internal static sbyte* cs_GCRIgetVerticalDatumName(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("VerticalDatumName"); }
	internal static int cs_GCRIgetVerticalDatumCode(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("VerticalDatumCode"); }
	internal static void cs_GCRIsetVerticalDatumCode(BaseGCS* gcs, VertDatumCode value) { NativeGcs.Of(gcs).Set("VerticalDatumCode", (int)value); }
	internal static sbyte* cs_GCRIgetEllipsoidName(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("EllipsoidName"); }
	internal static int cs_GCRIgetEllipsoidCode(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("EllipsoidCode"); }
	internal static void cs_GCRIsetEllipsoidCode(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("EllipsoidCode", value); }
	internal static sbyte* cs_GCRIgetEllipsoidDescription(BaseGCS* gcs) { return NativeGcs.Of(gcs).Text("EllipsoidDescription"); }
	internal static double cs_GCRIgetOriginLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("OriginLatitude"); }
	internal static void cs_GCRIsetOriginLatitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("OriginLatitude", value); }
	internal static double cs_GCRIgetOriginLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("OriginLongitude"); }
	internal static void cs_GCRIsetOriginLongitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("OriginLongitude", value); }
	internal static double cs_GCRIgetFalseEasting(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("FalseEasting"); }
	internal static void cs_GCRIsetFalseEasting(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("FalseEasting", value); }
	internal static double cs_GCRIgetFalseNorthing(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("FalseNorthing"); }
	internal static void cs_GCRIsetFalseNorthing(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("FalseNorthing", value); }
	internal static double cs_GCRIgetScaleReduction(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("ScaleReduction"); }
	internal static void cs_GCRIsetScaleReduction(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("ScaleReduction", value); }
	internal static double cs_GCRIgetEllipsoidPolarRadius(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("EllipsoidPolarRadius"); }
	internal static double cs_GCRIgetEllipsoidEquatorialRadius(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("EllipsoidEquatorialRadius"); }
	internal static double cs_GCRIgetEllipsoidEccentricity(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("EllipsoidEccentricity"); }
	internal static double cs_GCRIgetMinimumLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MinimumLongitude"); }
	internal static void cs_GCRIsetMinimumLongitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("MinimumLongitude", value); }
	internal static double cs_GCRIgetMaximumLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MaximumLongitude"); }
	internal static void cs_GCRIsetMaximumLongitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("MaximumLongitude", value); }
	internal static double cs_GCRIgetMinimumLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MinimumLatitude"); }
	internal static void cs_GCRIsetMinimumLatitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("MinimumLatitude", value); }
	internal static double cs_GCRIgetMaximumLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MaximumLatitude"); }
	internal static void cs_GCRIsetMaximumLatitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("MaximumLatitude", value); }
	internal static double cs_GCRIgetMinimumUsefulLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MinimumUsefulLongitude"); }
	internal static double cs_GCRIgetMaximumUsefulLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MaximumUsefulLongitude"); }
	internal static double cs_GCRIgetMinimumUsefulLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MinimumUsefulLatitude"); }
	internal static double cs_GCRIgetMaximumUsefulLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("MaximumUsefulLatitude"); }
	internal static double cs_GCRIgetStandardParallel1(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("StandardParallel1"); }
	internal static void cs_GCRIsetStandardParallel1(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("StandardParallel1", value); }
	internal static double cs_GCRIgetStandardParallel2(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("StandardParallel2"); }
	internal static void cs_GCRIsetStandardParallel2(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("StandardParallel2", value); }
	internal static double cs_GCRIgetCentralMeridian(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("CentralMeridian"); }
	internal static void cs_GCRIsetCentralMeridian(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("CentralMeridian", value); }
	internal static double cs_GCRIgetEasternMeridian(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("EasternMeridian"); }
	internal static void cs_GCRIsetEasternMeridian(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("EasternMeridian", value); }
	internal static double cs_GCRIgetCentralPointLongitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("CentralPointLongitude"); }
	internal static void cs_GCRIsetCentralPointLongitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("CentralPointLongitude", value); }
	internal static double cs_GCRIgetCentralPointLatitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("CentralPointLatitude"); }
	internal static void cs_GCRIsetCentralPointLatitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("CentralPointLatitude", value); }
	internal static double cs_GCRIgetAzimuth(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("Azimuth"); }
	internal static void cs_GCRIsetAzimuth(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("Azimuth", value); }
	internal static double cs_GCRIgetGeoidSeparation(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("GeoidSeparation"); }
	internal static void cs_GCRIsetGeoidSeparation(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("GeoidSeparation", value); }
	internal static double cs_GCRIgetElevationAboveGeoid(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("ElevationAboveGeoid"); }
	internal static void cs_GCRIsetElevationAboveGeoid(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("ElevationAboveGeoid", value); }
	internal static int cs_GCRIgetUTMZone(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("UTMZone"); }
	internal static void cs_GCRIsetUTMZone(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("UTMZone", value); }
	internal static int cs_GCRIgetHemisphere(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("Hemisphere"); }
	internal static void cs_GCRIsetHemisphere(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("Hemisphere", value); }
	internal static int cs_GCRIgetQuadrant(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("Quadrant"); }
	internal static void cs_GCRIsetQuadrant(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("Quadrant", value); }
	internal static int cs_GCRIgetDanishSys34Region(BaseGCS* gcs) { return (int)NativeGcs.Of(gcs).Number("DanishSys34Region"); }
	internal static void cs_GCRIsetDanishSys34Region(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("DanishSys34Region", value); }
	internal static double cs_GCRIgetPoint1Longitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("Point1Longitude"); }
	internal static void cs_GCRIsetPoint1Longitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("Point1Longitude", value); }
	internal static double cs_GCRIgetPoint1Latitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("Point1Latitude"); }
	internal static void cs_GCRIsetPoint1Latitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("Point1Latitude", value); }
	internal static double cs_GCRIgetPoint2Longitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("Point2Longitude"); }
	internal static void cs_GCRIsetPoint2Longitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("Point2Longitude", value); }
	internal static double cs_GCRIgetPoint2Latitude(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("Point2Latitude"); }
	internal static void cs_GCRIsetPoint2Latitude(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("Point2Latitude", value); }
	internal static double cs_GCRIgetAffineA0(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineA0"); }
	internal static void cs_GCRIsetAffineA0(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineA0", value); }
	internal static double cs_GCRIgetAffineA1(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineA1"); }
	internal static void cs_GCRIsetAffineA1(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineA1", value); }
	internal static double cs_GCRIgetAffineA2(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineA2"); }
	internal static void cs_GCRIsetAffineA2(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineA2", value); }
	internal static double cs_GCRIgetAffineB0(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineB0"); }
	internal static void cs_GCRIsetAffineB0(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineB0", value); }
	internal static double cs_GCRIgetAffineB1(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineB1"); }
	internal static void cs_GCRIsetAffineB1(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineB1", value); }
	internal static double cs_GCRIgetAffineB2(BaseGCS* gcs) { return NativeGcs.Of(gcs).Number("AffineB2"); }
	internal static void cs_GCRIsetAffineB2(BaseGCS* gcs, double value) { NativeGcs.Of(gcs).Set("AffineB2", value); }
	internal static bool cs_GCRIgetReprojectElevation(BaseGCS* gcs) { return NativeGcs.Of(gcs).Flag("ReprojectElevation"); }
	internal static void cs_GCRIsetReprojectElevation(BaseGCS* gcs, bool value) { NativeGcs.Of(gcs).Set("ReprojectElevation", value); }
	/// <summary>
	/// CanEdit is stored as a "1"/"0" flag in the record under its own name.
	/// </summary>
	internal static bool cs_GCRIgetCanEdit(BaseGCS* gcs) { return NativeGcs.Of(gcs).Flag("CanEdit"); }
	internal static void cs_GCRIsetCanEdit(BaseGCS* gcs, bool value) { NativeGcs.Of(gcs).Set("CanEdit", value); }
	internal static bool cs_GCRIgetIsNAD27(BaseGCS* gcs) { return NativeGcs.Of(gcs).Flag("IsNAD27"); }
	internal static bool cs_GCRIgetIsNAD83(BaseGCS* gcs) { return NativeGcs.Of(gcs).Flag("IsNAD83"); }
	/// <summary>
	/// The int is widened to double and stored under the "LocalTransformer" key; the pointer
	/// overload below sets the transformer struct instead.
	/// </summary>
	internal static void cs_GCRIsetLocalTransformer(BaseGCS* gcs, int value) { NativeGcs.Of(gcs).Set("LocalTransformer", value); }
	internal static int cs_GCRidefinitionComplete(BaseGCS* gcs) { return NativeGcs.Of(gcs).DefinitionComplete(); }
	internal static bool cs_GCRIisEquivalent(BaseGCS* gcs, BaseGCS* other) { return NativeGcs.Of(gcs).IsEquivalent(NativeGcs.Of(other)); }
	internal static bool cs_GCRidatumsEquivalent(BaseGCS* gcs, BaseGCS* other) { return NativeGcs.Of(gcs).HasEquivalentDatum(NativeGcs.Of(other)); }
	internal static int cs_GCRIgetEPSGCode(BaseGCS* gcs, bool dontSearch)
	{
		NativeGcs state = NativeGcs.Of(gcs);
		// A stored EPSG code wins. The library search runs only when the code is 0 and dontSearch
		// is false.
		int code = (int)state.Number("EPSGCode");
		if (0 != code || dontSearch)
			return code;
		// Searched: the code of an equivalent system of the library that has one.
		foreach (NativeRecord record in NativeLibrary.AllOf(l => l.CoordinateSystems))
			if (0 != (int)record.Number("EPSG", 0) && state.IsEquivalent(new NativeGcs(record)))
				return (int)record.Number("EPSG", 0);
		return 0;
	}
	/// <summary>
	/// Only the datum record's EPSG value is read, and dontSearch does not change the result; 0
	/// when there is no datum.
	/// </summary>
	internal static int cs_GCRIgetEPSGDatumCode(BaseGCS* gcs, bool dontSearch) { return (int)NativeGcs.Of(gcs).Number("EPSGDatumCode"); }
	/// <summary>GeoTIFF keys describe the projections GeoTIFF names (not the library's own ones).</summary>
	internal static bool cs_GCRIcanSaveToGeoTiffKeys(BaseGCS* gcs)
	{
		switch ((int)NativeGcs.Of(gcs).Number("ProjectionCode"))
		{
			// These codes are, from the projection table, LL, TM, AE, MRCAT, CSINI, PSTRO, OSTRO,
			// LM1SP, LM and UTM.
			case 1: case 3: case 4: case 6: case 22: case 33: case 34: case 36: case 37: case 44: return true;
			default: return false;
		}
	}
	internal static int cs_GCRSetAffineParameters(BaseGCS* gcs, double A0, double A1, double A2, double B0, double B1, double B2)
	{
		// Rejects a singular linear part: A1=1, B2=1, A2=B1=0 gives 1 and is accepted, while A1=2,
		// A2=4, B1=1, B2=2 gives 0 and returns the error code without changing the system.
		if (A1 * B2 - A2 * B1 == 0)
			return NativeLibrary.ErrorUnknownName;
		NativeGcs state = NativeGcs.Of(gcs);
		state.Set("AffineA0", A0); state.Set("AffineA1", A1); state.Set("AffineA2", A2);
		state.Set("AffineB0", B0); state.Set("AffineB1", B1); state.Set("AffineB2", B2);
		return 0;
	}
	/// <summary>
	/// Returns the pointer of the library that owns this system's record.
	/// </summary>
	internal static Library* cs_GCRIgetSourceLibrary(BaseGCS* gcs) { return NativeGcs.Of(gcs).Record.Owner.Peer; }
	internal static void* cs_translationTransformer(double scale, double x, double y, double z, double rotation)
	{
		// The caller takes this unmanaged block. cs_GCRIsetLocalTransformer copies it and frees
		// it, and nothing else here frees it.
		LocalTransformer* transformer = (LocalTransformer*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(LocalTransformer));
		*transformer = new LocalTransformer { scale = scale, x = x, y = y, z = z, rotation = rotation };
		return transformer;
	}
	internal static void cs_GCRIsetLocalTransformer(BaseGCS* gcs, LocalTransformer* transformer)
	{
		NativeGcs state = NativeGcs.Of(gcs);
		// The struct is copied before the block is freed, so the pointer passed in must not be
		// used after this call; null removes the transformer.
		state.Transformer = null == transformer ? null : *transformer;
		if (null != transformer)
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)transformer);
	}

	/// <summary>A coordinate system from the library by key name (user library first); null when no such name.</summary>
	internal static BaseGCS* cs_GCRIcreateFromKeyName(sbyte* keyName)
	{
		NativeRecord record = NativeLibrary.FindCoordinateSystem(NativeText.Read(keyName));
		if (null == record)
			return null;
		// The clone lets edits through the setters leave the library record unchanged; the
		// returned pointer is released with cs_GCRIdestroy.
		NativeRecord copy = record.Clone();
		return (BaseGCS*)NativePeer.Make(new NativeGcs(copy));
	}
	internal static void cs_GCRIdestroy(BaseGCS* gcs) { NativePeer.Free(gcs); }

	/// <summary>
	/// Loads the libraries from the given data directory; the lookups below read them.
	/// </summary>
	internal static void cs_Initialize(sbyte* dataDirectory) { NativeLibrary.Load(NativeText.Read(dataDirectory)); }
	internal static Library* cs_getSystemLibrary() { return NativeLibrary.System.Peer; }
	internal static Library* cs_getUserLibrary() { return NativeLibrary.User.Peer; }

	/// <summary>The index'th group of the library's coordinate systems (in order of first use): 1, or 0 past the last.</summary>
	internal static int CS_csGrpEnum(int index, sbyte* groupName, int nameSize, sbyte* groupDescription, int descriptionSize)
	{
		// The group list is rebuilt on every call, keeping the first spelling of each non-empty
		// group name regardless of case. For example, "A", "a", "B" give ["A", "B"]: index 1
		// writes "B", and index 2 returns 0.
		List<string> groups = new List<string>();
		foreach (NativeRecord record in NativeLibrary.AllOf(l => l.CoordinateSystems))
			if (record.Get("GROUP").Length > 0 && !groups.Exists(g => string.Equals(g, record.Get("GROUP"), StringComparison.OrdinalIgnoreCase)))
				groups.Add(record.Get("GROUP"));
		if (index < 0 || index >= groups.Count)
			return 0;
		NativeText.Write(groups[index], groupName, nameSize);
		// The description buffer receives the group name, because records carry only a group name.
		NativeText.Write(groups[index], groupDescription, descriptionSize);
		return 1;
	}
	/// <summary>The key name of the index'th coordinate system of a group: 1, or 0 past the last.</summary>
	internal static int CS_csEnumByGroup(int index, sbyte* groupName, sbyte* keyName, int size)
	{
		string group = NativeText.Read(groupName);
		// Filters the systems of all libraries, case-insensitively by group, and indexes the
		// filtered list from 0.
		List<NativeRecord> members = NativeLibrary.AllOf(l => l.CoordinateSystems).FindAll(r => string.Equals(r.Get("GROUP"), group, StringComparison.OrdinalIgnoreCase));
		if (index < 0 || index >= members.Count)
			return 0;
		NativeText.Write(members[index].Key, keyName, size);
		return 1;
	}
	/// <summary>The key name of the index'th coordinate system of a library: 1, or 0 past the last.</summary>
	internal static int cs_libraryEnum(Library* library, int index, sbyte* keyName, int size)
	{
		// Unlike the group enumeration, this reads only the given library's systems, indexed from
		// 0.
		List<NativeRecord> members = NativeLibrary.Of(library).CoordinateSystems;
		if (index < 0 || index >= members.Count)
			return 0;
		NativeText.Write(members[index].Key, keyName, size);
		return 1;
	}

	/// <summary>The key name of the index'th datum of a library: 1, or 0 past the last.</summary>
	internal static int cs_libraryDatumEnum(Library* library, int index, sbyte* keyName, int size)
	{
		List<NativeRecord> datums = NativeLibrary.Of(library).Datums;
		if (index < 0 || index >= datums.Count)
			return 0;
		NativeText.Write(datums[index].Key, keyName, size);
		return 1;
	}
	/// <summary>0: no datum of that name; 1: one in the system library; 2: one in the user library.</summary>
	internal static int cs_datumLibraryOf(sbyte* keyName) { return NativeLibrary.WhereIs(NativeText.Read(keyName), l => l.Datums); }
	/// <summary>
	/// Returns the same 0/1/2 library codes as cs_datumLibraryOf, for ellipsoids.
	/// </summary>
	internal static int cs_ellipsoidLibraryOf(sbyte* keyName) { return NativeLibrary.WhereIs(NativeText.Read(keyName), l => l.Ellipsoids); }
	/// <summary>
	/// The result comes from NativeLibrary.DeleteFromUser, which touches only the user library.
	/// </summary>
	internal static int cs_datumDeleteFromUserLibrary(sbyte* keyName) { return NativeLibrary.DeleteFromUser(NativeText.Read(keyName), l => l.Datums); }

	// The ellipsoid definitions.
	private static NativeRecord Ellipsoid(Ellipsoid* ellipsoid) { return NativePeer.Of<NativeRecord>(ellipsoid); }
	/// <summary>The error of the last ellipsoid made from a key name (what the error query of a null ellipsoid reports).</summary>
	private static int s_lastEllipsoidError;

	internal static Ellipsoid* cs_GDLDefinition_createFromKeyname(sbyte* keyName)
	{
		NativeRecord record = NativeLibrary.FindEllipsoid(NativeText.Read(keyName));
		// Records the outcome so a later error query on a null pointer can report it.
		s_lastEllipsoidError = null == record ? NativeLibrary.ErrorUnknownName : 0;
		// An unknown name still yields a pointer, to an invalid user-library record, so callers
		// check cs_GDLDefinition_isValid rather than null.
		NativeRecord state = null != record ? record.Clone() : new NativeRecord { Owner = NativeLibrary.User, KeyField = "EL_NAME", IsValid = false };
		return (Ellipsoid*)NativePeer.Make(state);
	}
	internal static Ellipsoid* cs_GDLDefinition_createFromDef(cs_Eldef_* definition, Library* library)
	{
		// Copies the definition struct into a new record owned by the given library, storing radii
		// in round-trip "R" form and the EPSG number as invariant integer text.
		NativeRecord state = new NativeRecord { Owner = NativeLibrary.Of(library), KeyField = "EL_NAME" };
		state.Values["EL_NAME"] = new string(definition->key_nm);
		state.Values["DESC_NM"] = new string(definition->name);
		state.Values["SOURCE"] = new string(definition->source);
		state.Values["E_RAD"] = definition->e_rad.ToString("R", CultureInfo.InvariantCulture);
		state.Values["P_RAD"] = definition->p_rad.ToString("R", CultureInfo.InvariantCulture);
		state.Values["EPSG"] = definition->epsgNbr.ToString(CultureInfo.InvariantCulture);
		return (Ellipsoid*)NativePeer.Make(state);
	}
	internal static Ellipsoid* cs_GDLDefinition_cloneEllipsoid(Ellipsoid* ellipsoid) { return (Ellipsoid*)NativePeer.Make(Ellipsoid(ellipsoid).Clone()); }
	internal static void cs_GDLDefinition_destroy(Ellipsoid* ellipsoid) { NativePeer.Free(ellipsoid); }
	internal static bool cs_GDLDefinition_isValid(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).IsValid; }
	internal static int cs_GDLDefinition_getError(Ellipsoid* ellipsoid)
	{
		// A null pointer reports the last key-name creation. Otherwise the error follows the
		// record's validity alone: 0 or the unknown-name code.
		if (null == ellipsoid)
			return s_lastEllipsoidError;
		return Ellipsoid(ellipsoid).IsValid ? 0 : NativeLibrary.ErrorUnknownName;
	}
	internal static sbyte* cs_GDLDefinition_getName(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).Text("EL_NAME"); }
	internal static void cs_GDLDefinition_setName(Ellipsoid* ellipsoid, sbyte* value) { Ellipsoid(ellipsoid).Values["EL_NAME"] = NativeText.Read(value); }
	internal static sbyte* cs_GDLDefinition_getDescription(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).Text("DESC_NM"); }
	internal static void cs_GDLDefinition_setDescription(Ellipsoid* ellipsoid, sbyte* value) { Ellipsoid(ellipsoid).Values["DESC_NM"] = NativeText.Read(value); }
	internal static sbyte* cs_GDLDefinition_getSource(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).Text("SOURCE"); }
	internal static void cs_GDLDefinition_setSource(Ellipsoid* ellipsoid, sbyte* value) { Ellipsoid(ellipsoid).Values["SOURCE"] = NativeText.Read(value); }
	internal static double cs_GDLDefinition_getPolarRadius(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).Number("P_RAD", 0); }
	internal static void cs_GDLDefinition_setPolarRadius(Ellipsoid* ellipsoid, double value) { Ellipsoid(ellipsoid).Values["P_RAD"] = value.ToString("R", CultureInfo.InvariantCulture); }
	internal static double cs_GDLDefinition_getEquatorialRadius(Ellipsoid* ellipsoid) { return Ellipsoid(ellipsoid).Number("E_RAD", 0); }
	internal static void cs_GDLDefinition_setEquatorialRadius(Ellipsoid* ellipsoid, double value) { Ellipsoid(ellipsoid).Values["E_RAD"] = value.ToString("R", CultureInfo.InvariantCulture); }
	/// <summary>
	/// Computed from the record's radii by NativeLibrary rather than stored.
	/// </summary>
	internal static double cs_GDLDefinition_getEccentricity(Ellipsoid* ellipsoid) { return NativeLibrary.Eccentricity(Ellipsoid(ellipsoid)); }
	internal static int cs_GDLDefinition_getEPSGNumber(Ellipsoid* ellipsoid) { return (int)Ellipsoid(ellipsoid).Number("EPSG", 0); }
	/// <summary>
	/// Adds the record to the user library's ellipsoids and returns NativeLibrary's result code.
	/// </summary>
	internal static int cs_GDLDefinition_addToUserLibrary(Ellipsoid* ellipsoid) { return NativeLibrary.AddToUser(Ellipsoid(ellipsoid), l => l.Ellipsoids); }
	internal static int cs_GDLDefinition_replaceDuplicateInFile(Ellipsoid* ellipsoid, Ellipsoid* replacement) { return NativeLibrary.ReplaceInUser(Ellipsoid(ellipsoid), Ellipsoid(replacement), l => l.Ellipsoids); }

	// The C runtime's bounded copies.
	internal static char* wcsncpy(char* target, char* source, ulong count)
	{
		// Standard bounded copy: with count 5, "ab" becomes 'a', 'b', 0, 0, 0, while a source of
		// count or more characters leaves the target without a terminator.
		ulong i = 0;
		for (; i < count && source[i] != '\0'; i++)
			target[i] = source[i];
		for (; i < count; i++)
			target[i] = '\0';
		return target;
	}
	internal static sbyte* strncpy(sbyte* target, sbyte* source, int count)
	{
		// Same rules for single-byte text; a count of 0 or less writes nothing.
		int i = 0;
		for (; i < count && source[i] != 0; i++)
			target[i] = source[i];
		for (; i < count; i++)
			target[i] = 0;
		return target;
	}
}

namespace Bentley.GeoCoordinates.Interop
{
	/// <summary>The maker's native datum entry points.</summary>
	internal static unsafe class LibGeoCoord
	{
		/// <summary>
		/// Resolves the datum record that NativePeer keeps behind a datum pointer.
		/// </summary>
		private static NativeRecord Record(Datum* datum) { return NativePeer.Of<NativeRecord>(datum); }

		/// <summary>The datum of that key name; an invalid one when the library has none.</summary>
		internal static Datum* Datum_load(sbyte* keyName)
		{
			NativeRecord record = NativeLibrary.FindDatum(NativeText.Read(keyName));
			// An unknown key name gives an invalid user-library record keyed by DT_NAME rather
			// than a null pointer.
			NativeRecord state = null != record ? record.Clone() : new NativeRecord { Owner = NativeLibrary.User, KeyField = "DT_NAME", IsValid = false };
			return (Datum*)NativePeer.Make(state);
		}
		internal static Datum* Datum_load(cs_Dtdef_* definition, Library* library)
		{
			NativeRecord state = new NativeRecord { Owner = NativeLibrary.Of(library), KeyField = "DT_NAME" };
			state.Values["DT_NAME"] = new string(definition->key_nm);
			state.Values["ELLIPSOID"] = new string(definition->ell_knm);
			state.Values["DESC_NM"] = new string(definition->name);
			state.Values["SOURCE"] = new string(definition->source);
			state.Values["DELTA_X"] = definition->delta_X.ToString("R", CultureInfo.InvariantCulture);
			state.Values["DELTA_Y"] = definition->delta_Y.ToString("R", CultureInfo.InvariantCulture);
			state.Values["DELTA_Z"] = definition->delta_Z.ToString("R", CultureInfo.InvariantCulture);
			state.Values["ROT_X"] = definition->rot_X.ToString("R", CultureInfo.InvariantCulture);
			state.Values["ROT_Y"] = definition->rot_Y.ToString("R", CultureInfo.InvariantCulture);
			state.Values["ROT_Z"] = definition->rot_Z.ToString("R", CultureInfo.InvariantCulture);
			state.Values["BWSCALE"] = definition->bwscale.ToString("R", CultureInfo.InvariantCulture);
			// The method is stored as the enum member name minus its "ConvertType_" prefix, so the
			// value must be a named member carrying that prefix. NativeLibrary.MethodCode maps the
			// stored text back to a code.
			state.Values["USE"] = ((WGS84ConvertCode)definition->to84_via).ToString().Substring("ConvertType_".Length);
			state.Values["EPSG"] = definition->epsgNbr.ToString(CultureInfo.InvariantCulture);
			return (Datum*)NativePeer.Make(state);
		}
		/// <summary>
		/// Copies the record, so the new datum can change without affecting the original; release
		/// each pointer with Datum_free.
		/// </summary>
		internal static Datum* Datum_copy(Datum* datum) { return (Datum*)NativePeer.Make(Record(datum).Clone()); }
		internal static void Datum_free(Datum* datum) { NativePeer.Free(datum); }
		internal static int Datum_addToLibrary(Datum* datum) { return NativeLibrary.AddToUser(Record(datum), l => l.Datums); }
		/// <summary>
		/// Replaces the first datum with the second in the user library, returning NativeLibrary's
		/// result code.
		/// </summary>
		internal static int Datum_addToLibraryReplace(Datum* datum, Datum* replacement) { return NativeLibrary.ReplaceInUser(Record(datum), Record(replacement), l => l.Datums); }
	}
}
