// The native half of 031, written in C#: the coordinate-system library (CS-MAP with the maker's BaseGCS,
// Datum and Ellipsoid wrappers) that the managed classes reach through Module1 and native pointers. The
// library can't be had, so this is a plain stand-in: GeoCoordinateManager.Initialize(folder) reads the
// library's ASCII dictionary sources from that folder (coordsys.asc, datums.asc, elipsoid.asc: records of
// "KEY: value" lines, each record opened by CS_NAME, DT_NAME or EL_NAME); a coordinate system, datum or
// ellipsoid is a block of unmanaged memory whose one word holds a handle to its definition kept here.
// Definitions added to the user library are kept in memory for the process. No coordinate transformation
// is made here (nothing in 031 calls one).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

public enum VertDatumCode
{
    vdcFromDatum = 0,
    vdcNGVD29 = 1,
    vdcNAVD88 = 2,
}

public enum WGS84ConvertCode
{
    ConvertType_NONE = 0, ConvertType_MOLO, ConvertType_MREG, ConvertType_BURS, ConvertType_NAD27, ConvertType_NAD83,
    ConvertType_WGS84, ConvertType_WGS72, ConvertType_HPGN, ConvertType_7PARM, ConvertType_AGD66, ConvertType_3PARM,
    ConvertType_6PARM, ConvertType_4PARM, ConvertType_AGD84, ConvertType_NZGD4, ConvertType_ATS77, ConvertType_GDA94,
    ConvertType_NZGD2K, ConvertType_CSRS, ConvertType_TOKYO, ConvertType_RGF93, ConvertType_ED50, ConvertType_DHDN,
    ConvertType_ETRF89, ConvertType_GEOCTR, ConvertType_CHENYX,
}

/// <summary>A coordinate system of the native library (one word: the handle of its definition).</summary>
public struct BaseGCS
{
    internal IntPtr handle;

    public enum ProjectionCodeValue
    {
        pcvInvalid = 0, pcvUnity = 1, pcvTransverseMercator = 3, pcvAlbersEqualArea = 4, pcvHotineObliqueMercator = 5,
        pcvMercator = 6, pcvLambertEquidistantAzimuthal = 7, pcvLambertTangential = 8, pcvAmericanPolyconic = 9,
        pcvModifiedPolyconic = 10, pcvLambertEqualAreaAzimuthal = 11, pcvEquidistantConic = 12, pcvMillerCylindrical = 13,
        pcvModifiedStereographic = 15, pcvNewZealandNationalGrid = 16, pcvSinusoidal = 17, pcvOrthographic = 18,
        pcvGnomonic = 19, pcvEquidistantCylindrical = 20, pcvVanderGrinten = 21, pcvCassini = 22, pcvRobinsonCylindrical = 23,
        pcvBonne = 24, pcvEckertIV = 25, pcvEckertVI = 26, pcvMollweide = 27, pcvGoodeHomolosine = 28,
        pcvPolarStereographic = 33, pcvObliqueStereographic = 34, pcvLambertConformalConicOneParallel = 36,
        pcvLambertConformalConicTwoParallel = 37, pcvUniversalTransverseMercator = 44, pcvGaussKrugerTranverseMercator = 46,
        pcvPopularVisualizationPseudoMercator = 69,
    }
}

/// <summary>A dictionary of the native library (the system one read from the data folder, or the user one).</summary>
public struct Library
{
    internal IntPtr handle;
}

public struct Ellipsoid
{
    internal IntPtr handle;
}

public struct LocalTransformer
{
    internal double scale, x, y, z, rotation;
}

/// <summary>The library's ellipsoid definition record.</summary>
public unsafe struct cs_Eldef_
{
    public fixed sbyte key_nm[24];
    public fixed sbyte group[6];
    public fixed sbyte name[64];
    public fixed sbyte source[64];
    public double e_rad;
    public double p_rad;
    public double flat;
    public double ecent;
    public short epsgNbr;
}

/// <summary>The library's datum definition record.</summary>
public unsafe struct cs_Dtdef_
{
    public fixed sbyte key_nm[24];
    public fixed sbyte ell_knm[24];
    public fixed sbyte name[64];
    public fixed sbyte source[64];
    public double delta_X, delta_Y, delta_Z;
    public double rot_X, rot_Y, rot_Z;
    public double bwscale;
    public short to84_via;
    public short epsgNbr;
}

/// <summary>A datum of the native library, with the maker's accessors.</summary>
public unsafe struct Datum
{
    internal IntPtr handle;

    private NativeRecord Record { get { return NativePeer.Get<NativeRecord>(handle); } }

    public bool _isValid() { return Record.IsValid; }
    public int getError() { return Record.IsValid ? 0 : NativeLibrary.ErrorUnknownName; }
    public sbyte* getName() { return Record.Text("DT_NAME"); }
    public void setName(sbyte* value) { Record.Values["DT_NAME"] = NativeText.Read(value); }
    public sbyte* getDescription() { return Record.Text("DESC_NM"); }
    public void setDescription(sbyte* value) { Record.Values["DESC_NM"] = NativeText.Read(value); }
    public sbyte* getSource() { return Record.Text("SOURCE"); }
    public void setSource(sbyte* value) { Record.Values["SOURCE"] = NativeText.Read(value); }
    public int getEPSGCode() { return (int)Record.Number("EPSG", 0); }
    public int getEllipsoidEPSGCode() { NativeRecord e = EllipsoidRecord; return null == e ? 0 : (int)e.Number("EPSG", 0); }
    public void setEllipsoidEPSGCode(int value)
    {
        NativeRecord e = NativeLibrary.FindEllipsoidByEpsg(value);
        if (null != e)
            Record.Values["ELLIPSOID"] = e.Key;
    }
    public sbyte* getEllipsoidName() { return Record.Text("ELLIPSOID"); }
    public sbyte* getEllipsoidDescription() { NativeRecord e = EllipsoidRecord; return Record.Cache("ELLIPSOID.DESC_NM", null == e ? "" : e.Get("DESC_NM")); }
    public sbyte* getEllipsoidSource() { NativeRecord e = EllipsoidRecord; return Record.Cache("ELLIPSOID.SOURCE", null == e ? "" : e.Get("SOURCE")); }
    public double getEllipsoidPolarRadius() { NativeRecord e = EllipsoidRecord; return null == e ? 0 : e.Number("P_RAD", 0); }
    public double getEllipsoidEquatorialRadius() { NativeRecord e = EllipsoidRecord; return null == e ? 0 : e.Number("E_RAD", 0); }
    public double getEllipsoidEccentricity() { NativeRecord e = EllipsoidRecord; return null == e ? 0 : NativeLibrary.Eccentricity(e); }
    public int getWGS84ConvertMethod() { return NativeLibrary.MethodCode(Record.Get("USE")); }
    public void setWGS84ConvertMethod(WGS84ConvertCode value) { Record.Values["USE"] = value.ToString().Substring("ConvertType_".Length); }
    public double getScale() { return Record.Number("BWSCALE", 0); }
    public void setScale(double value) { Record.Values["BWSCALE"] = value.ToString("R", CultureInfo.InvariantCulture); }
    public Library* getSourceLibrary() { return Record.Owner.Peer; }

    private NativeRecord EllipsoidRecord { get { return NativeLibrary.FindEllipsoid(Record.Get("ELLIPSOID")); } }
}

/// <summary>Peers: a native object is one word of unmanaged memory holding a GC handle to its managed state.</summary>
internal static unsafe class NativePeer
{
    internal static void* Make(object state)
    {
        IntPtr* block = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
        *block = GCHandle.ToIntPtr(GCHandle.Alloc(state));
        return block;
    }

    internal static T Get<T>(IntPtr handle) where T : class
    {
        return (T)GCHandle.FromIntPtr(handle).Target;
    }

    internal static T Of<T>(void* peer) where T : class
    {
        if (null == peer)
            throw new NullReferenceException("The native object is null.");
        return Get<T>(*(IntPtr*)peer);
    }

    internal static void Free(void* peer)
    {
        if (null == peer)
            return;
        IntPtr handle = *(IntPtr*)peer;
        GCHandle gcHandle = GCHandle.FromIntPtr(handle);
        NativeRecord record = gcHandle.Target as NativeRecord;
        if (null != record)
            record.FreeTexts();
        gcHandle.Free();
        Marshal.FreeHGlobal((IntPtr)peer);
    }
}

internal static unsafe class NativeText
{
    internal static string Read(sbyte* text)
    {
        return null == text ? string.Empty : new string(text);
    }

    internal static void Write(string value, sbyte* target, int size)
    {
        byte[] bytes = System.Text.Encoding.Default.GetBytes(value ?? string.Empty);
        int count = Math.Min(bytes.Length, size - 1);
        for (int i = 0; i < count; i++)
            target[i] = (sbyte)bytes[i];
        target[count] = 0;
    }
}

/// <summary>One record of a dictionary ("KEY: value" pairs), with the texts handed out to native callers.</summary>
internal class NativeRecord
{
    internal readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, IntPtr> m_texts = new Dictionary<string, IntPtr>();
    internal NativeLibrary Owner;
    internal string KeyField;
    internal bool IsValid = true;

    internal string Key { get { return Get(KeyField); } }

    internal NativeRecord Clone()
    {
        NativeRecord copy = new NativeRecord { Owner = Owner, KeyField = KeyField, IsValid = IsValid };
        foreach (KeyValuePair<string, string> pair in Values)
            copy.Values[pair.Key] = pair.Value;
        return copy;
    }

    internal string Get(string key)
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : string.Empty;
    }

    internal double Number(string key, double missing)
    {
        double value;
        string text = Get(key);
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : missing;
    }

    internal unsafe sbyte* Text(string key)
    {
        return Cache(key, Get(key));
    }

    /// <summary>The text in unmanaged memory, valid until the same key is read again or the object is freed.</summary>
    internal unsafe sbyte* Cache(string key, string value)
    {
        IntPtr old;
        if (m_texts.TryGetValue(key, out old))
            Marshal.FreeHGlobal(old);
        IntPtr text = Marshal.StringToHGlobalAnsi(value ?? string.Empty);
        m_texts[key] = text;
        return (sbyte*)text;
    }

    internal void FreeTexts()
    {
        foreach (IntPtr text in m_texts.Values)
            Marshal.FreeHGlobal(text);
        m_texts.Clear();
    }
}

/// <summary>A dictionary of coordinate systems, datums and ellipsoids (the system one, or the user one).</summary>
internal unsafe class NativeLibrary
{
    internal const int ErrorUnknownName = -1;
    internal const int ErrorInSystemLibrary = -2;
    internal const int ErrorInUserLibrary = -3;
    internal const int ErrorLibraryReadOnly = -100003;
    internal const int ErrorIllegalName = -100030;

    internal static NativeLibrary System = new NativeLibrary(false);
    internal static NativeLibrary User = new NativeLibrary(true);

    internal readonly bool IsUser;
    internal readonly List<NativeRecord> CoordinateSystems = new List<NativeRecord>();
    internal readonly List<NativeRecord> Datums = new List<NativeRecord>();
    internal readonly List<NativeRecord> Ellipsoids = new List<NativeRecord>();
    internal readonly Library* Peer;

    private NativeLibrary(bool isUser)
    {
        IsUser = isUser;
        Peer = (Library*)NativePeer.Make(this);
    }

    internal static NativeLibrary Of(Library* library)
    {
        return null == library ? System : NativePeer.Of<NativeLibrary>(library);
    }

    /// <summary>Reads the dictionary sources in the folder into a new system library; the user library is emptied.</summary>
    internal static void Load(string folder)
    {
        NativeLibrary system = new NativeLibrary(false);
        system.Read(Path.Combine(folder, "coordsys.asc"), "CS_NAME", system.CoordinateSystems);
        system.Read(Path.Combine(folder, "datums.asc"), "DT_NAME", system.Datums);
        system.Read(Path.Combine(folder, "elipsoid.asc"), "EL_NAME", system.Ellipsoids);
        System = system;
        User = new NativeLibrary(true);
    }

    private void Read(string path, string keyField, List<NativeRecord> records)
    {
        if (!File.Exists(path))
            return;
        NativeRecord record = null;
        foreach (string rawLine in File.ReadAllLines(path))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line[0] == '#' || line[0] == ';')
                continue;
            int colon = line.IndexOf(':');
            if (colon <= 0)
                continue;
            string key = line.Substring(0, colon).Trim();
            string value = line.Substring(colon + 1).Trim();
            if (string.Equals(key, keyField, StringComparison.OrdinalIgnoreCase))
            {
                record = new NativeRecord { Owner = this, KeyField = keyField };
                records.Add(record);
            }
            if (null != record)
                record.Values[key] = value;
        }
    }

    internal static NativeRecord Find(List<NativeRecord> records, string key)
    {
        foreach (NativeRecord record in records)
            if (string.Equals(record.Key, key, StringComparison.OrdinalIgnoreCase))
                return record;
        return null;
    }

    internal static NativeRecord FindCoordinateSystem(string key)
    {
        return Find(User.CoordinateSystems, key) ?? Find(System.CoordinateSystems, key);
    }

    internal static NativeRecord FindDatum(string key)
    {
        return Find(User.Datums, key) ?? Find(System.Datums, key);
    }

    internal static NativeRecord FindEllipsoid(string key)
    {
        return Find(User.Ellipsoids, key) ?? Find(System.Ellipsoids, key);
    }

    internal static NativeRecord FindEllipsoidByEpsg(int epsg)
    {
        foreach (NativeRecord record in AllOf(l => l.Ellipsoids))
            if ((int)record.Number("EPSG", 0) == epsg)
                return record;
        return null;
    }

    internal static List<NativeRecord> AllOf(Func<NativeLibrary, List<NativeRecord>> list)
    {
        List<NativeRecord> all = new List<NativeRecord>(list(System));
        all.AddRange(list(User));
        return all;
    }

    internal static double Eccentricity(NativeRecord ellipsoid)
    {
        double a = ellipsoid.Number("E_RAD", 0), b = ellipsoid.Number("P_RAD", 0);
        return a <= 0 ? 0 : Math.Sqrt(Math.Max(0, 1 - (b * b) / (a * a)));
    }

    internal static int MethodCode(string method)
    {
        WGS84ConvertCode code;
        return Enum.TryParse("ConvertType_" + method, true, out code) ? (int)code : 0;
    }

    /// <summary>Adds a copy of the record to the user library: refused where the name is taken.</summary>
    internal static int AddToUser(NativeRecord record, Func<NativeLibrary, List<NativeRecord>> list)
    {
        if (!record.IsValid || record.Key.Trim().Length == 0)
            return ErrorIllegalName;
        if (null != Find(list(System), record.Key))
            return ErrorInSystemLibrary;
        if (null != Find(list(User), record.Key))
            return ErrorInUserLibrary;
        NativeRecord copy = record.Clone();
        copy.Owner = User;
        list(User).Add(copy);
        return 0;
    }

    /// <summary>0: no such name; 1: in the system library; 2: in the user library.</summary>
    internal static int WhereIs(string key, Func<NativeLibrary, List<NativeRecord>> list)
    {
        return null != Find(list(System), key) ? 1 : null != Find(list(User), key) ? 2 : 0;
    }

    /// <summary>Removes the record of that name from the user library (the system library is read-only).</summary>
    internal static int DeleteFromUser(string key, Func<NativeLibrary, List<NativeRecord>> list)
    {
        if (null != Find(list(System), key))
            return ErrorLibraryReadOnly;
        NativeRecord record = Find(list(User), key);
        if (null == record)
            return ErrorUnknownName;
        list(User).Remove(record);
        return 0;
    }

    /// <summary>Puts a copy of the replacement where the user library holds the record's name.</summary>
    internal static int ReplaceInUser(NativeRecord record, NativeRecord replacement, Func<NativeLibrary, List<NativeRecord>> list)
    {
        if (!replacement.IsValid || replacement.Key.Trim().Length == 0)
            return ErrorIllegalName;
        if (null != Find(list(System), record.Key))
            return ErrorLibraryReadOnly;
        List<NativeRecord> records = list(User);
        for (int i = 0; i < records.Count; i++)
            if (string.Equals(records[i].Key, record.Key, StringComparison.OrdinalIgnoreCase))
            {
                NativeRecord copy = replacement.Clone();
                copy.Owner = User;
                records[i] = copy;
                return 0;
            }
        return ErrorUnknownName;
    }
}
