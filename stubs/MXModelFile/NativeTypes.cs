// Stand-in for the native MX model file library (the outside CAD product's file engine, linked into
// Bentley.Civil.MX.ModelFile as C++): the records 005 holds pointers to. The engine that reads and
// writes MX files is not rebuilt: a record keeps only what is set on it in memory (its name), a model
// file holds no models and a string no points.
using System.IO;

public enum ErrorStatus { Success = 0, FILENULL, FILENOTFOUND, NOFILEENGINE }

public enum eCoordSystems { }

public unsafe struct MXModelFile
{
    internal int _fileId;
    public static void* operatornew(int size) { return NativeMethods.@new((uint)size); }
    public int FileId() { return _fileId; }
    /// <summary>
    /// These are fixed values: every model file is read-only and none uses a Z-north coordinate
    /// system, whatever the file says.
    /// </summary>
    public bool IsReadOnly() { return true; }
    public bool IsZNorthCoordinateSystem() { return false; }
}

public unsafe struct MXRunTimeObject
{
    public void* IAMGSC() { return null; }
    public void SetMXModel(object model) { }
}

public unsafe struct ModelTableRecord
{
    fixed sbyte _name[32];
    fixed sbyte _type[8];
    bool _secured;
    bool _triangulation;
    public ModelTableRecord* Construct() { fixed (ModelTableRecord* self = &this) return self; }
    public MXRunTimeObject* AIXModel() { fixed (ModelTableRecord* self = &this) return (MXRunTimeObject*)self; }
    public MXModelFile* ModelFile() { return null; }
    public sbyte* Name() { fixed (sbyte* name = _name) return name; }
    public sbyte* ModelType() { fixed (sbyte* type = _type) return type; }
    public bool IsSecured() { return _secured; }
    public void SetSecured(bool secured) { _secured = secured; }
    public bool IsTriangulationModel() { return _triangulation; }
    public void SetTriangulationModel() { _triangulation = true; }
    public void Open(bool forWrite) { }
    public void Close() { }
    public StringTableIterator* NewStringTableIterator() { return (StringTableIterator*)NativeMethods.@new((uint)sizeof(StringTableIterator)); }
    /// <summary>
    /// Adding a string always gives NOFILEENGINE, and the three archive methods below throw
    /// NotSupportedException instead of reading or writing the streams.
    /// </summary>
    public ErrorStatus AddString(StringTableRecord* record, string name) { return ErrorStatus.NOFILEENGINE; }
    public void DoMergeModelFile(Stream delta, Stream checksum) { NativeMethods.NoArchiveEngine(); }
    public void DoGetModelFileChecksum(Stream checksum) { NativeMethods.NoArchiveEngine(); }
    public void DoGetModelFileDelta(Stream output, Stream checksum) { NativeMethods.NoArchiveEngine(); }
}

public unsafe struct StringTableRecord
{
    fixed sbyte _name[8];
    bool _triangles;
    public MXModelFile* ModelFile() { return null; }
    public void LoadString() { }
    public sbyte* Name() { fixed (sbyte* name = _name) return name; }
    public sbyte* SubReference() { fixed (sbyte* name = _name) return name + 4; }
    public int IsErased() { return 0; }
    public bool IsTriangleString() { return _triangles; }
    internal void SetTriangles() { _triangles = true; }
    public void Open(bool forWrite) { }
    public void Close() { }
    public void SetName(string name)
    {
        fixed (sbyte* buffer = _name)
        {
            for (int i = 0; i < 4; i++)
                buffer[i] = name != null && i < name.Length ? (sbyte)name[i] : (sbyte)0;
        }
    }
    /// <summary>
    /// No string holds points in this stub, so GetPoint throws for every index and SetPoint refuses
    /// every write, where a file engine would read and store the coordinates.
    /// </summary>
    public void GetPoint(int index, double* x, double* y, double* z, int* disco) { throw new System.ArgumentOutOfRangeException("index"); }
    public void SetPoint(int index, double x, double y, double z, int disco) { throw new System.NotSupportedException(NativeMethods.Message(ErrorStatus.NOFILEENGINE)); }
    public ErrorStatus SaveTriangulation(MXTriangle* triangulation) { return ErrorStatus.NOFILEENGINE; }
}

public unsafe struct StringTableIterator { int _position; }
public unsafe struct ModelTableIterator { int _position; }

public unsafe struct MX3dString
{
    StringTableRecord _record;
    public StringTableRecord* Construct() { fixed (StringTableRecord* self = &_record) return self; }
}

public unsafe struct MXTriangleString
{
    StringTableRecord _record;
    public StringTableRecord* Construct() { fixed (StringTableRecord* self = &_record) { self->SetTriangles(); return self; } }
}

public unsafe struct MXGeometryString { StringTableRecord _record; public static void* operatornew(int size) { return NativeMethods.@new((uint)size); } }
public unsafe struct MXMasterString { StringTableRecord _record; public static void* operatornew(int size) { return NativeMethods.@new((uint)size); } }
public unsafe struct MXContourString { StringTableRecord _record; internal double _height; public static void* operatornew(int size) { return NativeMethods.@new((uint)size); } }
public struct MXTextString { StringTableRecord _record; }
public struct MXSectionString { StringTableRecord _record; }
public struct MXInterfaceString { StringTableRecord _record; }
public struct MXSurveyStationString { StringTableRecord _record; }
public struct MXSurveyObservationString { StringTableRecord _record; }
public struct MXMaskTable { int _count; }

/// <summary>A growing array of points (the native triangle list).</summary>
public unsafe struct ae
{
    void* _points;
    int _length;
    public int Length() { return _length; }
    public void* GetPointer(int index) { return (MXTriangle.point*)_points + index; }
}

public struct MXTriangle
{
    public struct point { public double X; public double Y; public double Z; }
    public ae newTriangles;
}
