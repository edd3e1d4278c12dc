// Stand-in for the native MX model file library's functions (the outside CAD product's file
// engine), called by Bentley.Civil.MX.ModelFile as the linked C++ did. Memory is the process heap;
// the file engine is not rebuilt: a model file opens with no models in it (and says so on the
// trace), and creating files, adding models or strings and archive deltas fail with NOFILEENGINE.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

public static unsafe class NativeMethods
{
    private static readonly Dictionary<ErrorStatus, IntPtr> s_messages = new Dictionary<ErrorStatus, IntPtr>();

    internal static string Message(ErrorStatus status)
    {
        switch (status)
        {
            case ErrorStatus.Success: return "No error.";
            case ErrorStatus.FILENULL: return "No model file.";
            case ErrorStatus.FILENOTFOUND: return "The model file was not found.";
            default: return "The MX model file engine is not installed: MX files cannot be written.";
        }
    }

    internal static void NoArchiveEngine()
    {
        throw new NotSupportedException("The MX model file engine is not installed: archives cannot be compared or merged.");
    }

    public static sbyte* GetErrorMessage(ErrorStatus status)
    {
        lock (s_messages)
        {
            IntPtr text;
            if (!s_messages.TryGetValue(status, out text))
                s_messages[status] = text = Marshal.StringToHGlobalAnsi(Message(status));
            return (sbyte*)text;
        }
    }

    public static void* @new(uint size) { return Malloc(size); }
    public static void* Malloc(uint size)
    {
        IntPtr block = Marshal.AllocHGlobal((int)size);
        for (int i = 0; i < (int)size; i++)
            ((byte*)block)[i] = 0;
        return (void*)block;
    }
    public static void Free(void* block) { Marshal.FreeHGlobal((IntPtr)block); }
    public static void delete(void* block) { Free(block); }

    public static void CheckName(string name) { if (name == null) throw new ArgumentNullException("name"); }
    public static void CheckText(string text) { if (text == null) throw new ArgumentNullException("text"); }

    public static void mdlState_startUp() { }
    public static MXModelFile* mdlMXModelFile_constructor(MXModelFile* file) { return file; }
    public static MXGeometryString* mdlMXGeometryString_constructor(MXGeometryString* s) { return s; }
    public static MXMasterString* mdlMXMasterString_constructor(MXMasterString* s) { return s; }
    public static MXContourString* mdlMXContourString_constructor(MXContourString* s) { return s; }
    public static MXTextString* mx_TextString_construct_P_MXTextString(MXTextString* s) { return s; }
    public static MXSectionString* mx_SectionString_construct_P_MXSectionString(MXSectionString* s) { return s; }
    public static MXInterfaceString* mx_InterfaceString_construct_P_MXInterfaceString(MXInterfaceString* s) { return s; }
    public static MXSurveyStationString* mx_SurveyStationString_construct_P_MXSurveyStationString(MXSurveyStationString* s) { return s; }
    public static MXSurveyObservationString* mx_SurveyObservationString_construct_P_MXSurveyObservationString(MXSurveyObservationString* s) { return s; }
    public static MXMaskTable* MXMaskTable_construct_C_MXMaskTable(MXMaskTable* table) { return table; }

    public static void MXModelFileAddDaRef(MXModelFile* file, int wrapper) { if (file != null) file->_fileId = wrapper; }
    /// <summary>
    /// This only checks that the path exists and then reports Success without reading the file,
    /// unlike a working model file engine, which would load the file's models. The model table
    /// iterator made afterwards therefore gives no model.
    /// </summary>
    public static ErrorStatus MXModelFileOpen(MXModelFile* file, string path, bool write, string mmdFile)
    {
        if (!System.IO.File.Exists(path))
            return ErrorStatus.FILENOTFOUND;
        Trace.WriteLine("MX model file " + path + " holds no models here: the MX model file engine is not installed.");
        return ErrorStatus.Success;
    }
    /// <summary>
    /// Creating a file and adding a model always fail here with the fixed NOFILEENGINE status,
    /// instead of writing anything to the file.
    /// </summary>
    public static ErrorStatus MXModelFileCreate(MXModelFile* file, string path, string mmdFile) { return ErrorStatus.NOFILEENGINE; }
    public static ErrorStatus MXModelFileAddModel(MXModelFile* file, ModelTableRecord* model, string name) { return ErrorStatus.NOFILEENGINE; }
    public static void MXModelFileClose(MXModelFile* file) { }
    /// <summary>
    /// These are fixed answers: every file is reported as metric and read-only whatever it holds,
    /// and the scale, coordinate-system and XY-swap setters below keep nothing.
    /// </summary>
    public static bool MXModelFileIsMetric(MXModelFile* file) { return true; }
    public static bool mdlMXModelFile_fileIsReadOnly(MXModelFile* file) { return true; }
    public static void MXModelFileSetMXtoCADscaleFactor(MXModelFile* file, double scale) { }
    public static void MXModelFileChangeCoordSystem(MXModelFile* file, eCoordSystems from, eCoordSystems to, double unit) { }
    public static bool MXModelFileGetXYSwap(MXModelFile* file) { return false; }
    public static void MXModelFileSetXYSwap(MXModelFile* file, bool swap) { }
    public static void* mdlMXModelFile_getDefaultModelTableEvenIfNull() { return null; }
    public static string mdlMXModelFile_getCurrentModelFileName() { return null; }

    public static ModelTableIterator* MXModelFileNewModelTableIterator(MXModelFile* file) { return (ModelTableIterator*)@new((uint)sizeof(ModelTableIterator)); }
    public static void mdlMXModelFile_modelTableIterator_reset(ModelTableIterator* iterator) { }
    public static void mdlMXModelFile_modelTableIterator_next(ModelTableIterator* iterator) { }
    public static ModelTableRecord* mdlMXModelFile_modelTableIterator_model(ModelTableIterator* iterator) { return null; }

    public static void MXStringTableIterator_first_V_MXStringTableIterator(StringTableIterator* iterator) { }
    public static void MXStringTableIterator_next_V_MXStringTableIterator(StringTableIterator* iterator) { }
    public static int MXStringTableIterator_isDone_C_MXStringTableIterator(StringTableIterator* iterator) { return 1; }
    public static StringTableRecord* MXStringTableIterator_record_C_MXStringTableIterator(StringTableIterator* iterator) { return null; }

    public static int NumberOfPoints(StringTableRecord* record) { return 0; }
    public static int GetDimensionID(StringTableRecord* record) { return 3; }
    public static int GetExtType(StringTableRecord* record) { return 0; }
    public static void SetExtType(StringTableRecord* record, int extType) { }
    public static int GetMinx(StringTableRecord* record) { return 0; }
    public static int GetMaxx(StringTableRecord* record) { return 0; }
    public static int GetMiny(StringTableRecord* record) { return 0; }
    public static int GetMaxy(StringTableRecord* record) { return 0; }
    public static long GetStringChecksum(StringTableRecord* record) { return 0; }
    public static MXContourString* mdlMXStringTableRecord_getMXContourString(MXRunTimeObject* record) { return (MXContourString*)record; }
    public static double MXContourString_getHeight(MXContourString* s) { return s->_height; }
    public static void MXContourString_setHeight(MXContourString* s, double height) { s->_height = height; }

    /// <summary>
    /// The archive delta, checksum and merge functions do no work and throw NotSupportedException
    /// for any input.
    /// </summary>
    public static void doGetArchiveFileDelta(Stream archive, Stream output, Stream checksum) { NoArchiveEngine(); }
    public static void doGetArchiveChecksum(Stream archive, Stream checksum) { NoArchiveEngine(); }
    public static void doMergeArchiveFile(Stream archive, Stream delta, Stream output, Stream checksum) { NoArchiveEngine(); }
}
