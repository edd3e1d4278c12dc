// Stand-in for the native half of this mixed-mode module (src/Module1.cs, left out of the build):
// the maker's DgnDb/DgnPlatform C++ SDK behind the DgnDb data source, its ECSql statements and its
// element iterators. That SDK is outside code that can't be had, so this stand-in opens no DgnDb,
// i-model or DGN file and says so: the library's entry points trace the refusal and leave the status
// ERROR_NotOpen (DgnDbLibrary.LastErrorStatus / LastErrorText), OpenDgnDb answers null and
// LoadDgnDbFile no data sets. It never hands out a native data source, statement or iterator, so the
// accessors on such records below are never reached; they refuse.
// The managed field and result readers of Module1 that the managed classes call are kept here as
// Module1 wrote them.
using System;
using System.Collections.Generic;
using Syrofen.Support.Cad;
using Syrofen.Support.Library;

namespace Syrofen.DgnPlatform
{
    // The SDK's native records; opaque here (none is ever handed out).
    internal struct NativeSqlStatement { }
    /// <summary>
    /// Every use of this and the other empty structs in this file is as a pointer type such as
    /// NativeDataSource*, so they need no fields, and managed code holding such a pointer has
    /// nothing it can read through it.
    /// </summary>
    internal struct NativeDataSource { }
    internal struct EntityDataIterator { }
    internal struct ECClassMetaData { }
    internal struct ElementData { }
    internal struct CurveData { }
    internal struct PointData { }
    internal struct PolygonData { }
    internal struct PolylineData { }
    internal struct TextData { }
    internal struct PartsData { }
    internal struct PointsData { }
    internal struct PointDataIterator { }
    internal struct PolygonDataIterator { }
    internal struct PolylineDataIterator { }
    internal struct TextDataIterator { }

    /// <summary>The SDK's column and property types.</summary>
    internal enum PropertyDataType
    {
        /// <summary>
        /// Members take the default values 0 to 8 in this order. GetResultDelegate has a reader for
        /// the first seven, PropertyDataType_Null through PropertyDataType_String.
        /// PropertyDataType_DateTime and PropertyDataType_Point reach its default branch and throw
        /// InvalidOperationException.
        /// </summary>
        PropertyDataType_Null,
        PropertyDataType_Bool,
        PropertyDataType_Int,
        PropertyDataType_Long,
        PropertyDataType_ULong,
        PropertyDataType_Double,
        PropertyDataType_String,
        PropertyDataType_DateTime,
        PropertyDataType_Point
    }

    /// <summary>
    /// NotAvailable is the text of the exceptions Refuse builds, and DgnDbLibrary.Refuse also
    /// writes it to the trace when a file can't be opened, so both report the same message.
    /// </summary>
    internal static class DgnDbNativeLibrary
    {
        /// <summary>The text every refusal carries.</summary>
        internal const string NotAvailable = "The DgnDb/DgnPlatform native library is not available here: no DgnDb, i-model or DGN file is opened.";

        /// <summary>
        /// Returns the exception rather than throwing it, so members write throw
        /// DgnDbNativeLibrary.Refuse(). That throw statement ends each body, which lets methods
        /// returning int, bool, double or a pointer compile without a return statement.
        /// </summary>
        internal static Exception Refuse()
        {
            return new InvalidOperationException(NotAvailable);
        }
    }

    /// <summary>The ECSql accessor of an open DgnDb (a native record) and its statement readers.</summary>
    internal unsafe struct ECSqlAccessor
    {
        /// <summary>
        /// All eleven statement readers throw InvalidOperationException carrying NotAvailable
        /// before touching their arguments, so a null statement or any column index i gives the
        /// same exception.
        /// </summary>
        internal static int GetFieldCount(NativeSqlStatement* statement) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetFieldName(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static PropertyDataType GetFieldType(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool GetIsBoolean(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetInt(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static long GetLong(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ulong GetULong(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double GetDouble(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// ReadStringResult reads this pointer through new string(char*), which copies characters
        /// up to the first '\0', so a returned pointer would need that terminator.
        /// </summary>
        internal static char* GetString(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// The Read*Result methods below call this first. They answer null when it returns true and
        /// read the value only when it returns false.
        /// </summary>
        internal static bool GetIsNullable(NativeSqlStatement* statement, int i) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool StepNext(NativeSqlStatement* statement) { throw DgnDbNativeLibrary.Refuse(); }
    }

    /// <summary>The native data source's calls.</summary>
    internal static unsafe class NativeDgnDbDataSource
    {
        /// <summary>
        /// Every data source call except Destroy throws InvalidOperationException for any pointer,
        /// null included, so no count, extent, name or flag is ever produced by this class.
        /// </summary>
        internal static bool HasValidModel(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static EntityDataIterator* GetEntityDataIterator(NativeDataSource* p, int entityType) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool AbandonChanges(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetFilename(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetModelName(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool IsReadOnly(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool IsOpen(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetPointCount(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetLineCount(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetPolygonCount(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetAnnotationCount(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool IsTreatingClosedPolylinesAsPolygons(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// The setter and the IsTreatingClosedPolylinesAsPolygons getter both throw, as do the
        /// cells-as-points pair below, so no flag value is stored anywhere.
        /// </summary>
        internal static void SetTreatClosedPolylinesAsPolygons(NativeDataSource* p, bool value) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool IsTreatingCellsAsPoints(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static void SetTreatCellsAsPoints(NativeDataSource* p, bool value) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// The extents come back as four separate doubles, MinX, MinY, MaxX and MaxY, so building a
        /// box takes four calls, and here the first one throws.
        /// </summary>
        internal static double GetMinX(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double GetMinY(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double GetMaxX(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double GetMaxY(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetUnitOfLength(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static NativeSqlStatement* GetNewNativeSqlStatement(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ECSqlAccessor* GetSQLAccessor(NativeDataSource* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>Destroying is harmless: nothing native is held.</summary>
        internal static void Destroy(NativeDataSource* p) { }
    }

    internal static unsafe class NativeDgnDbConnection
    {
        /// <summary>
        /// The listener is typed as a plain Delegate, so any delegate type compiles against it. The
        /// call throws before the listener is stored or invoked.
        /// </summary>
        internal static void SetManyScanIssuesListener(NativeDataSource* p, Delegate listener) { throw DgnDbNativeLibrary.Refuse(); }
    }

    /// <summary>
    /// The signatures chain together: GetClassIdAt yields a ulong id that GetClassById turns into
    /// an ECClassMetaData*, as FindClass does from a char* name. The property readers then take
    /// that pointer and an index below GetPropertyCount. Every call throws
    /// InvalidOperationException.
    /// </summary>
    internal static unsafe class NativeECSqlMetaDataProvider
    {
        internal static int GetClassCount(ECSqlAccessor* a) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ulong GetClassIdAt(ECSqlAccessor* a, int index) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ECClassMetaData* GetClassById(ECSqlAccessor* a, ulong classId) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// Returns int rather than bool, so a caller must compare it with zero; C# won't accept an
        /// int as a condition.
        /// </summary>
        internal static int IsClassDefined(ECClassMetaData* c) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetClassName(ECClassMetaData* c) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ECClassMetaData* FindClass(ECSqlAccessor* a, char* className) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetSchemaName(ECClassMetaData* c) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int GetPropertyCount(ECClassMetaData* c) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetPropertyName(ECClassMetaData* c, int index) { throw DgnDbNativeLibrary.Refuse(); }
        internal static PropertyDataType GetPropertyType(ECClassMetaData* c, int index) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* GetPropertyUnitName(ECClassMetaData* c, int index) { throw DgnDbNativeLibrary.Refuse(); }
    }

    internal static unsafe class NativeDgnDbStatement
    {
        /// <summary>
        /// DgnDbCommand.ExecuteReader passes text pinned by a fixed block, and that pointer is
        /// valid only inside the block, so Prepare must not keep it. As written Prepare throws, so
        /// ExecuteReader, and ExecuteScalar through it, ends in InvalidOperationException and no
        /// DgnDbDataReader is built.
        /// </summary>
        internal static void Prepare(NativeSqlStatement* statement, char* ecsql) { throw DgnDbNativeLibrary.Refuse(); }
    }

    /// <summary>Picks the reader of a statement column by its type (Module1's GetResultDelegate).</summary>
    internal static unsafe class GetManagedResultDelegateFactory
    {
        /// <summary>
        /// Chooses, by column type, a method that converts to GetManagedResultDelegate (statement
        /// pointer and index in, object out). For example, PropertyDataType_Int gives
        /// ReadIntResult, which answers null or a boxed int. DateTime, Point and any value outside
        /// the enum's members fall to default and throw InvalidOperationException.
        /// </summary>
        internal static GetManagedResultDelegate GetResultDelegate(PropertyDataType dataType)
        {
            switch (dataType)
            {
                case PropertyDataType.PropertyDataType_Null:
                    return Module1.ReadNullResult;
                case PropertyDataType.PropertyDataType_Bool:
                    return Module1.ReadBoolResult;
                case PropertyDataType.PropertyDataType_Int:
                    return Module1.ReadIntResult;
                case PropertyDataType.PropertyDataType_Long:
                    return Module1.ReadLongResult;
                case PropertyDataType.PropertyDataType_ULong:
                    return Module1.ReadUlongResult;
                case PropertyDataType.PropertyDataType_Double:
                    return Module1.ReadDoubleResult;
                case PropertyDataType.PropertyDataType_String:
                    return Module1.ReadStringResult;
                default:
                    throw new InvalidOperationException("Unhandled PropertyDataType");
            }
        }
    }

    internal static unsafe partial class Module1
    {
        // The entity iterator's calls: never reached (no iterator is handed out).
        internal static void EntityIteratorGetExtents(EntityDataIterator* p, double* minX, double* minY, double* maxX, double* maxY) { throw DgnDbNativeLibrary.Refuse(); }
        internal static bool EntityIteratorIsValid(EntityDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static void EntityIteratorReset(EntityDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static void EntityIteratorMoveNext(EntityDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// This is the only entity iterator call here that doesn't throw. It returns without doing
        /// anything, so releasing a null or already released iterator pointer is harmless.
        /// </summary>
        internal static void EntityIteratorRelease(EntityDataIterator* p) { }
        internal static int EntityIteratorGetCount(EntityDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }

        // The element record readers of the native SDK: never reached (no record is handed out).
        internal static PointData* getCurrentData(PointDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// getCurrentData is overloaded on the iterator pointer type, so the compiler picks the
        /// overload from the argument's static type: a PointDataIterator* yields a PointData*, a
        /// TextDataIterator* a TextData*. All four throw.
        /// </summary>
        internal static PolygonData* getCurrentData(PolygonDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static PolylineData* getCurrentData(PolylineDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static TextData* getCurrentData(TextDataIterator* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// The native ids are ulong here, while GetEcClassId and GetEcInstanceId further down hand
        /// the record's ids on as long through Convert.ToInt64.
        /// </summary>
        internal static ulong getECClassId(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static ulong getECInstanceId(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// Element, model and name values come back as char* text, unlike the numeric ids above.
        /// </summary>
        internal static char* getElementId(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* getModelId(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* getModelName(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int getPriority(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int getTransparency(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getCategoryName(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// CurveData and TextData share the names getMaxX, getMaxY, getLength and getElevation, and
        /// overload resolution on the pointer type picks between them.
        /// </summary>
        internal static double getMaxX(CurveData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getMaxY(CurveData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getLength(CurveData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getElevation(CurveData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getMaxX(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getMaxY(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getLength(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getElevation(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getStartX(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getStartY(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getEndX(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getEndY(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getCentroidX(PolygonData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getCentroidY(PolygonData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getCentroidZ(PolygonData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getArea(PolygonData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* getLinetype(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getThickness(ElementData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getX(PointData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getY(PointData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getZ(PointData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* getText(PointData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static char* getText(TextData* p) { throw DgnDbNativeLibrary.Refuse(); }
        /// <summary>
        /// Curve geometry nests three levels. getPartsData gives the parts, getNumPointsDatas
        /// counts them and getPointsDataAtIndex picks one part by index. getNumPoints with
        /// getPointX and getPointY then read that part's vertices by index, so a curve of two parts
        /// with 3 and 4 vertices takes two part lookups and seven vertex reads. All of these throw
        /// here.
        /// </summary>
        internal static PartsData* getPartsData(CurveData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int getNumPointsDatas(PartsData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static int getNumPoints(PointsData* p) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getPointX(PointsData* p, int index) { throw DgnDbNativeLibrary.Refuse(); }
        internal static double getPointY(PointsData* p, int index) { throw DgnDbNativeLibrary.Refuse(); }
        internal static PointsData* getPointsDataAtIndex(PartsData* p, int index) { throw DgnDbNativeLibrary.Refuse(); }

        // The field readers of Module1, as it wrote them.
        internal static object GetEcClassId(ICADFileDataSet dataset) { return Convert.ToInt64((dataset.GeometryData as DgnDbBaseData).ECClassId); }
        /// <summary>
        /// Convert.ToInt64 turns the id into a long and throws OverflowException for any value
        /// above long.MaxValue, 9223372036854775807, such as a large unsigned id.
        /// </summary>
        internal static object GetEcInstanceId(ICADFileDataSet dataset) { return Convert.ToInt64((dataset.GeometryData as DgnDbBaseData).ECInstanceId); }
        /// <summary>
        /// These DgnDbBaseData readers use as, so a GeometryData of another type becomes null and
        /// the member access throws NullReferenceException rather than InvalidCastException.
        /// </summary>
        internal static object GetHandle(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Handle; }
        internal static object GetLayer(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Layer; }
        internal static object GetEntity(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Entity; }
        /// <summary>
        /// The color is returned as the string ToARGBString produces, not as a color value.
        /// </summary>
        internal static object GetColorArgb(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Color.ToARGBString(); }
        internal static object GetPriority(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Priority; }
        internal static object GetTransparency(ICADFileDataSet dataset) { return (dataset.GeometryData as DgnDbBaseData).Transparency; }
        /// <summary>
        /// From here on the cast is direct, so a GeometryData that isn't ICADPointData (or the
        /// polygon or polyline interface below) throws InvalidCastException. A null GeometryData
        /// casts to null and then throws NullReferenceException on the member access.
        /// </summary>
        internal static object GetPointText(ICADFileDataSet dataset) { return ((ICADPointData)dataset.GeometryData).Text; }
        internal static object GetPointElevation(ICADFileDataSet dataset) { return ((ICADPointData)dataset.GeometryData).Elevation; }
        internal static object GetPointThickness(ICADFileDataSet dataset) { return ((ICADPointData)dataset.GeometryData).Thickness; }
        internal static object GetPointLinetype(ICADFileDataSet dataset) { return ((ICADPointData)dataset.GeometryData).Linetype; }
        /// <summary>
        /// The polygon readers box area, perimeter and the three centroid coordinates as object,
        /// each in its property's own type.
        /// </summary>
        internal static object GetPolygonElevation(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).Elevation; }
        internal static object GetPolygonArea(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).Area; }
        internal static object GetPolygonPerimeter(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).Perimeter; }
        internal static object GetPolygonCentroidX(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).CentroidX; }
        internal static object GetPolygonCentroidY(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).CentroidY; }
        internal static object GetPolygonCentroidZ(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).CentroidZ; }
        internal static object GetPolygonThickness(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).Thickness; }
        internal static object GetPolygonLinetype(ICADFileDataSet dataset) { return ((ICADPolygonData)dataset.GeometryData).Linetype; }
        /// <summary>
        /// The polyline readers mirror the polygon ones, with Length taking the place of area and
        /// perimeter.
        /// </summary>
        internal static object GetPolylineElevation(ICADFileDataSet dataset) { return ((ICADPolylineData)dataset.GeometryData).Elevation; }
        internal static object GetPolylineLength(ICADFileDataSet dataset) { return ((ICADPolylineData)dataset.GeometryData).Length; }
        internal static object GetPolylineThickness(ICADFileDataSet dataset) { return ((ICADPolylineData)dataset.GeometryData).Thickness; }
        internal static object GetPolylineLinetype(ICADFileDataSet dataset) { return ((ICADPolylineData)dataset.GeometryData).Linetype; }

        // The result readers of Module1, as it wrote them, over the statement readers above.
        internal static object ReadNullResult(NativeSqlStatement* statement, int index)
        {
            // Answers null without calling into the statement, so it is the only result reader
            // here that doesn't throw; a Null-typed column always reads as null.
            return null;
        }

        internal static object ReadStringResult(NativeSqlStatement* statement, int index)
        {
            // When GetIsNullable is false, the char* is copied with new string(char*) up to its
            // first '\0'; when it is true the result is null. Here the first accessor call throws,
            // so no copy is ever made.
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : new string(ECSqlAccessor.GetString(statement, index));
        }

        internal static object ReadBoolResult(NativeSqlStatement* statement, int index)
        {
            // The bool from GetIsBoolean is boxed into the object result and a caller unboxes it
            // with (bool). Null means GetIsNullable returned true.
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : ECSqlAccessor.GetIsBoolean(statement, index);
        }

        internal static object ReadIntResult(NativeSqlStatement* statement, int index)
        {
            // Null or a boxed int. Unboxing that int as long throws InvalidCastException, so the
            // column's PropertyDataType decides the unboxing type: Int gives int, Long gives long.
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : ECSqlAccessor.GetInt(statement, index);
        }

        internal static object ReadLongResult(NativeSqlStatement* statement, int index)
        {
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : ECSqlAccessor.GetLong(statement, index);
        }

        internal static object ReadUlongResult(NativeSqlStatement* statement, int index)
        {
            // The ulong is boxed as ulong, not converted, so a value above long.MaxValue survives
            // intact. Unboxing it as long throws InvalidCastException.
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : ECSqlAccessor.GetULong(statement, index);
        }

        internal static object ReadDoubleResult(NativeSqlStatement* statement, int index)
        {
            // Null or a boxed double, after the same GetIsNullable test as the other readers.
            return ECSqlAccessor.GetIsNullable(statement, index) ? null : ECSqlAccessor.GetDouble(statement, index);
        }
    }
}
