// Stand-in for the C++/CLI runtime support and native container code that the native half of the
// OpenGL device links in (module start and exit bookkeeping, STL list and vector helpers, the
// shared geometry buffer). The managed half's calls into it compile against these; nothing here
// runs a native module.
using System.Runtime.InteropServices;
using StandardNative;

/// <summary>
/// The enum has no explicit values, so __e_uninitialized is 0 and is also the default.
/// __native_startup_state below has no initializer, so it starts as uninitialized.
/// </summary>
internal enum __enative_startup_state
{
    __e_uninitialized,
    __e_initializing,
    __e_initialized,
}

/// <summary>
/// With sequential layout, an explicit Size of 16 and no fields, sizeof(CoordinatePairBuffer) is
/// 16. Pointer arithmetic on CoordinatePairBuffer* steps 16 bytes per element, so a caller indexing
/// pairs[1] lands 16 bytes past pairs[0].
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CoordinatePairBuffer
{
}

namespace StandardNative
{
    /// <summary>
    /// Both structs are empty and sized at one byte, so pointers to them carry no readable data. In
    /// this file they only reach DestroyIntVectorValue and DestroyListAuxBase.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntVectorValue { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeListAuxBase { }
}

internal partial class Module1
{
    /// <summary>
    /// These process-wide statics hold unmanaged pointers, so they need unsafe code to touch. They
    /// stay null until some caller assigns them, because nothing in this class sets them.
    /// </summary>
    internal static unsafe _Fac_node* FacetListHead;
    internal static unsafe double* geometry_buffer;
    /// <summary>
    /// The buffer pointer and its size are separate statics, and nothing here keeps them in step.
    /// Whoever replaces geometry_buffer must update geometry_buffer_size too.
    /// </summary>
    internal static int geometry_buffer_size;
    /// <summary>
    /// The at-exit list is held as a begin pointer, an end pointer and a count of function
    /// pointers. _atexit_m_appdomain below returns 0 without touching any of the three.
    /// </summary>
    internal static unsafe delegate*<void>* AtExitListBegin;
    internal static unsafe delegate*<void>* AtExitListEnd;
    internal static ulong AtExitListSize;
    internal static int AppDomainReferenceCount;
    /// <summary>
    /// Both reasons start at uint.MaxValue rather than 0. A later stored 0 can then be told apart
    /// from "never recorded".
    /// </summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool DefaultDomainInitialized;
    internal static bool NativeDomainInitialized;
    internal static bool NativeExitPending;
    internal static bool ModuleInitialized;
    /// <summary>
    /// s_managedHandle is shared by StoreManagedHandle, GetLockObject and ReleaseManagedHandle.
    /// GetLockObject returns whatever was stored last, or null before any store or after a release.
    /// A C# lock on that null result throws ArgumentNullException.
    /// </summary>
    private static object s_managedHandle;

    /// <summary>
    /// These bodies are empty or return fixed values. The exit callbacks and initializers change no
    /// state.
    /// </summary>
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
    internal static unsafe int _atexit_m_appdomain(delegate*<void> function) { return 0; }
    internal static void InitializeDefaultAppDomain() { }
    internal static unsafe void InitializeModule(CrtImplementationDetails.LanguageSupport* self) { }
    internal static void ShutdownDefaultDomain() { }
    /// <summary>
    /// Both checks return false on every call, so callers branching on them always take the
    /// inactive path.
    /// </summary>
    internal static bool IsDefaultDomainActive() { return false; }
    internal static bool IsNativeDomainActive() { return false; }
    internal static void StoreManagedHandle(object value) { s_managedHandle = value; }
    internal static object GetLockObject() { return s_managedHandle; }
    internal static void ReleaseManagedHandle() { s_managedHandle = null; }
    internal static unsafe void DestroyFacetNode(_Fac_node* node) { }

    /// <summary>
    /// Each allocator returns null whatever count and hint it gets. A caller that writes through
    /// the result without a null check would fault.
    /// </summary>
    internal static unsafe _Aux_cont* AllocateAuxContainers(ulong count, void* hint) { return null; }
    internal static unsafe int* AllocateIntBlock(ulong count, void* hint) { return null; }
    internal static unsafe NativeListNodeBase._Node* AllocateListNodes(ulong count, void* hint) { return null; }
    internal static unsafe void AdvanceIntConstIterator(NativeIntConstIterator* self, long offset) { }
    internal static unsafe void ConstructIntConstIterator(NativeIntConstIterator* self, int* pointer, _Container_base_aux* vector) { }
    internal static unsafe void ConstructListConstIterator(NativePointerList.ConstIterator* self, NativeListNodeBase._Node* node, NativePointerList* list) { }
    internal static unsafe int* DereferenceIntConstIterator(NativeIntConstIterator* self) { return null; }
    internal static unsafe double** DereferenceListConstIterator(NativePointerList.ConstIterator* self) { return null; }
    internal static unsafe void IncrementIntConstIterator(NativeIntConstIterator* self) { }
    internal static unsafe void IncrementListConstIterator(NativePointerList.ConstIterator* self) { }
    /// <summary>
    /// Equality compares the iterator addresses, not the positions they hold. The same pointer
    /// passed twice gives true. Two distinct iterators at the same position give false.
    /// </summary>
    internal static unsafe bool IntConstIteratorEquals(NativeIntConstIterator* self, NativeIntConstIterator* right) { return self == right; }
    internal static unsafe bool ListConstIteratorEquals(NativePointerList.ConstIterator* self, NativePointerList.ConstIterator* right) { return self == right; }
    internal static unsafe void DestroyIntVectorValue(NativeIntVectorValue* self) { }
    internal static unsafe void DestroyListAuxBase(NativeListAuxBase* self) { }
    /// <summary>
    /// FillIntsUnchecked writes nothing, so the count ints at first keep their prior contents.
    /// </summary>
    internal static unsafe void FillIntsUnchecked(int* first, ulong count, int* value) { }
    /// <summary>
    /// The destination pointer comes back unchanged and no ints are copied. A caller treating the
    /// return as the end of the copied range gets the empty range from destination to destination.
    /// </summary>
    internal static unsafe int* UninitializedCopyInts(int* first, int* last, int* destination, NativeCompareOperator* allocator) { return destination; }
    /// <summary>
    /// Every bit tests as clear, whatever bit index is asked for. FillFontBits sets none.
    /// </summary>
    internal static unsafe bool TestCharacterBit(NativeBitSet* self, uint bit) { return false; }
    internal static unsafe void FillFontBits(NativeBitSet* self, uint value) { }
    /// <summary>
    /// CountShapeCorners returns 0 for any numPoints, including negative ones, and never reads
    /// pairs.
    /// </summary>
    internal static unsafe int CountShapeCorners(int numPoints, CoordinatePairBuffer* pairs) { return 0; }

    /// <summary>
    /// Each Release method takes one object pointer and leaves the pointed-to memory untouched.
    /// Calling one twice, or with null, does nothing further.
    /// </summary>
    internal static unsafe void ReleaseCamera(CCamera* self) { }
    internal static unsafe void ReleaseColorStateManager(CColorStateManager* self) { }
    internal static unsafe void ReleaseGlDevice(CGLDevice* self) { }
    internal static unsafe void ReleaseLineDetails(CLineDetails* self) { }
    internal static unsafe void ReleasePointDetails(CPointDetails* self) { }
    internal static unsafe void ReleasePolygonDetails(CPolygonDetails* self) { }
    internal static unsafe void ReleasePolygonTesselator(CPolygonTesselator* self) { }
    internal static unsafe void ReleaseTextureManager(CTextureManager* self) { }
    internal static unsafe void ReleaseTransform(CTransform* self) { }
    internal static unsafe void ReleaseViewport(CViewport* self) { }

    /// <summary>
    /// The drawing entry points pass counts alongside raw pointers. The bodies are empty, so none
    /// of the pointed-to buffers are read, and numLegends or similar counts are never checked
    /// against them.
    /// </summary>
    internal static unsafe void DrawLegends(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self, uint* drawingIds, int numLegends,
        double* coordinates, byte* colors, bool* isVisibles, double* scales, double* rotations, byte* colorKey, byte* colorValue,
        bool* isSelecteds, byte* selectionColor, double selectionOffsetX, double selectionOffsetY, double globalScale) { }
    /// <summary>
    /// The coordinates here come as void* with bytesPerNumber giving the width of each number. This
    /// body reads neither, so a mismatch between the two goes unnoticed.
    /// </summary>
    internal static unsafe void DrawLineStrip(CPrimitiveDrawing* self, void* dataBlob, int bytesPerNumber, int numPoints, bool includesZ,
        byte* colors, bool multiple) { }
    internal static unsafe void DrawLines(CPrimitiveDrawing* self, double* coords, int numLines, byte* colors) { }
    internal static unsafe void DrawPoints(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int numPoints, bool includesZ,
        bool* isVisibles, double* scales, bool* isSelecteds) { }
    internal static unsafe void DrawPolygons(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolygons,
        bool includesZ, bool* isVisibles, bool* isSelecteds) { }
    internal static unsafe void DrawPolylineArrays(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, int* lengths, byte* colors,
        int numPolylines, bool includesZ, bool isSingleColor, bool isColorPerVertex, byte* isSelecteds) { }
    internal static unsafe void DrawPolylineLoops(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths,
        int numPolylines, bool includesZ, bool* isVisibles, bool* isSelecteds, byte* indexGroups) { }
    internal static unsafe void DrawPolylineVertices(CPrimitiveDrawing* self, double* coords, int* lengths, int numPoints, bool includesZ,
        bool* isVisibles, bool* isSelecteds, byte* indexGroups, bool ignoreEndPoints, bool convertTwoPointsToMidpoint, double* offsets,
        double* localSelectionOffsets) { }
    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths,
        int numPolylines, bool includesZ, bool* isVisibles, double* scales, void* vertexColors, byte* isSelecteds, byte* indexGroups,
        double lineWidthMultiplier) { }
    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations,
        double* scales, byte* colors, int* lengths, int numStrings, bool includesZ, bool* isVisibles, double scaleX, double scaleY,
        double* translations, double* offsets, byte* isSelecteds, bool ignoreGlobalSelectionOffset, double* localSelectionOffsets) { }
    internal static unsafe void DrawSymbolElements(CPrimitiveDrawing* self, int* symbols, int* listIdKeys, uint* listIdValues, int numListIds,
        int* lengths, double* coords, byte* colors, bool* isVisibles, double* scales, double* rotations, double scaleX, double scaleY,
        int numElements, byte* isSelecteds) { }
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, bool includesZ,
        bool* isVisibles, double* rotations, double* scales, double scaleX, double scaleY, byte* isSelecteds, double offsetX, double offsetY) { }
    /// <summary>
    /// This second DrawSymbols overload differs in its parameter list, with opacity and
    /// special-colour arguments in place of visibility, rotation and selection. The C# compiler
    /// picks between the two by the arguments passed.
    /// </summary>
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, bool includesZ,
        double scaleX, double scaleY, byte opacity, bool* isSpecialColors, byte* specialColor, bool useOpacity, bool useSpecialColors) { }
    /// <summary>
    /// windingRule and tolerance are accepted as plain numbers, and nothing here checks their
    /// range.
    /// </summary>
    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons,
        bool includesZ, bool* isVisibles, double* scales, bool boundaryOnly, double tolerance, uint windingRule, bool ignoreAlpha,
        bool* isSelecteds) { }
    internal static unsafe void DrawText(CPrimitiveDrawing* self, char* text, int charCount, double x, double y, double z, double angle,
        double scaleX, double scaleY, double scaleZ, byte* color, uint listBaseId, _GLYPHMETRICSFLOAT* glyphMetrics) { }
    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints,
        bool includesZ, bool* isVisibles, double* rotations, double* scales, double scaleX, double scaleY, bool* isSelecteds) { }
    /// <summary>
    /// CreateTexture returns 0 for every image, size and filter setting. Every caller receives the
    /// same id.
    /// </summary>
    internal static unsafe uint CreateTexture(CTextureManager* self, void* imageData, int width, int height, int pixelFormat, bool genMipmaps,
        int wrapS, int wrapT, int magFilter, int minFilter, int environmentMode, byte colorKeyRed, byte colorKeyGreen, byte colorKeyBlue,
        bool useColorKey) { return 0; }
}
