using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CodeBase;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Shapefile;

namespace Syrofen.Shapefile
{
    /// <summary>
    /// Extends the <see cref="ShapefileDataSource"/> to provide methods for creating
    /// new ESRI Shapefiles.  
    /// </summary>
    public class ShapefileDataSourceWriter : ShapefileDataSource
    {
        private BinaryWriter m_SHPWriter;
        private BinaryWriter m_SHXWriter;
        private ArrayList m_GeometryCache;
        private bool m_IsDirty;
        private RecordState m_RecordState;
        private object m_NewGeometry;
        private enum RecordState { Normal, Adding }

        /// <summary>
        /// ctor
        /// </summary>
        public ShapefileDataSourceWriter() : base(true, false)
        {
            ResetBoundingBox();
        }

        /// <summary>
        /// Close the shapefile, writing any pending geometry first.
        /// </summary>
        /// <requirements>
        ///     <para>
        ///         If there are unwritten data, write the geometries to the shapefile and reset the bounding box.
        ///     </para>
        /// </requirements>
        public override void Close()
        {
            // Cached edits are written before the writers are closed. Otherwise the streams would
            // be reopened after the close.
            if (m_IsDirty)
            {
                WriteGeometry(m_GeometryCache);  //-- only happens if the user called some edit methods
                m_IsDirty = false;
            }
            // The shp and shx writers must be released before Pack, which needs the files without
            // these exclusive handles.
            CloseSHPWriter();
            CloseSHXWriter();
            // We have to close the SHX, SHP before we call Pack so we don't upset the locks.
            if (IsOpen)
            {
                Pack();
            }

            base.Close();
            // Runs after base.Close so the spatial index files it removes are not held open. A
            // stale index would no longer match the rewritten geometry.
            DeleteExtraneousFiles(FileName);
        }

        /// <summary>
        /// Write the geometry cache to disk.
        /// </summary>
        /// <remarks>
        /// You should only have to call this method when you're done editing the geometry in the associated
        /// ShapefileDataSource.
        /// </remarks>
        public bool Flush()
        {
            // The dirty flag is cleared only when the write succeeds. The return value tells
            // whether any changes are still pending.
            if (m_IsDirty && WriteGeometry(m_GeometryCache))
            {
                m_IsDirty = false;
            }
            return (!m_IsDirty);
        }

        public override bool CreateDataFile(string fileName, DBFFieldInfo[] fieldsToCreate, bool overwrite)
        {
            // The shape type is required, so the overload that leaves it out is not allowed.
            throw new System.NotSupportedException("Use overrloaded CreateDataFile");
        }

        /// <summary>
        /// Create a new ESRI Shapefile with the given shape type and attribute column types.
        /// </summary>
        /// <remarks>
        /// Always close the writer when done to clean up resources. 
        /// </remarks>
        /// <param name="fileName">
        ///     The full path with extension to shapefile to create. For example, "c:\Test\roots.shp".
        /// </param>
        /// <param name="fieldsToCreate">
        ///     Information for fields that will be created.
        /// </param>
        /// <param name="overwrite">
        ///     If true, existing shapefiles with the same name will be overwritten.
        /// </param>
        /// <param name="shapefileShapeType"></param>
        /// <seealso cref="ShapeType"/>
        public virtual bool CreateDataFile(string fileName, DBFFieldInfo[] fieldsToCreate, bool overwrite, ShapeType shapefileShapeType)
        {
            bool createOk = false;

            if (IsShapeTypeSupported(shapefileShapeType))
            {
                if (base.CreateDataFile(fileName, fieldsToCreate, overwrite))
                {
                    // Both headers are given the type; the bytes go out when the headers are
                    // written.
                    SHPHeader.ShapeType = shapefileShapeType;
                    SHXHeader.ShapeType = shapefileShapeType;
                    createOk = true;
                }
            }
            else
            {
                // Unsupported types throw here, whereas WriteGeometry only returns false for them.
                throw new System.NotSupportedException(shapefileShapeType + " is not currently supported.");
            }

            return createOk;
        }

        /// <inheritdoc />
        /// <summary>
        /// Return a snapshot of the geometry that was written to this ESRIShapefile object but not (necessarily)
        /// to disk yet.
        /// </summary>
        /// <returns></returns>
        public override IList GetGeometryList()
        {
            // A shallow copy: the list itself is new, but the geometry objects are shared with the
            // cache.
            return (IList)m_GeometryCache.Clone();
        }

        /// <summary>
        /// Write the list of geometry to the shapefile.
        /// </summary>
        /// <param name="geometryList">
        /// A list of geometeryList that must be the same size as 
        /// the number of records in this shapefile.
        /// </param>
        /// <returns>True if the geometry could be written to the shapefile, false otherwise.</returns>
        public bool WriteGeometry(IList geometryList)
        {
            bool isWriteSuccessful = true;

            // The list must have exactly one entry per record. On a mismatch nothing is written
            // and the cache stays unchanged.
            if (geometryList.Count != RecordCount)
            {
                return false;
            }

            if (!IsShapeTypeSupported(SHPHeader.ShapeType))
            {
                return false;
            }

            // Extents are rebuilt from scratch on every full write. Without this reset, the bounds
            // of deleted or moved shapes would stay in the header.
            ResetBoundingBox();

            if (SHPHeader.ShapeType == ShapeType.Point)
            {
                WritePointGeometryList(geometryList);
            }
            else if (SHPHeader.ShapeType == ShapeType.PointZ)
            {
                WritePointGeometryList3D(geometryList);
            }
            else if (SHPHeader.ShapeType == ShapeType.Polyline)
            {
                WritePolylineGeometryList(geometryList);
            }
            else if (SHPHeader.ShapeType == ShapeType.PolylineZ)
            {
                // The Z variant goes through the same writer. That writer chooses 2D or 3D output
                // from the type of each element.
                WritePolylineGeometryList(geometryList);
            }
            else if (SHPHeader.ShapeType == ShapeType.Polygon)
            {
                WritePolygonGeometryList(geometryList);
            }
            else if (SHPHeader.ShapeType == ShapeType.PolygonZ)
            {
                WritePolygonGeometryList(geometryList);
            }
            if (isWriteSuccessful)
            {
                // When an outside list is passed, the cache becomes a shallow copy of it. Any IList
                // is accepted.
                if (geometryList != m_GeometryCache)
                {
                    m_GeometryCache = new ArrayList(geometryList);
                }
                m_IsDirty = false;
                GeometryRecordCount = geometryList.Count;
            }

            return isWriteSuccessful;
        }

        /// <summary>
        /// Write point geometry to the shapefile.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool WritePointGeometry(GeometryPoint point)
        {
            // While a record is being added, the geometry is held apart until AddRecordEnd appends
            // it to the cache. Otherwise it replaces the current record's entry.
            if (m_RecordState == RecordState.Adding)
            {
                //-- m_IsDirty gets reset in the AddRecordEnd method.
                m_NewGeometry = point;

            }
            else
            {
                if (!CurrentRecordIndexIsValid)
                {
                    return false;
                }

                m_GeometryCache[CurrentRecordIndex] = point;
                m_IsDirty = true;
            }

            return true;
        }
        
        public bool WritePointGeometry(GeometryPoint3D point)
        {
            if (m_RecordState == RecordState.Adding)
            {
                //-- m_IsDirty gets reset in the AddRecordEnd method.
                m_NewGeometry = point;

            }
            else
            {
                if (!CurrentRecordIndexIsValid)
                {
                    return false;
                }

                m_GeometryCache[CurrentRecordIndex] = point;
                m_IsDirty = true;
            }

            return true;
        }

        /// <summary>
        /// Write a shapefile polyline (a single polyline; not multiple polylines within a "line part"
        /// </summary>
        /// <param name="line">
        ///     The line with all of its sections in order starting at node 1.
        /// </param>
        /// <returns>
        ///     True if the geometry was written, otherwise false.
        /// </returns>
        public bool WritePolylineGeometry(GeometryPoint[] line)
        {
            GeometryPoint[][] linePart = { line };

            return WriteGeometryArray(linePart);
        }

        public bool WritePolylineGeometry(GeometryPoint3D[] line)
        {
            GeometryPoint3D[][] linePart = { line };

            return WriteGeometryArray(linePart);
        }

        public bool WritePolylineGeometry(GeometryPoint[][] line)
        {
            return WriteGeometryArray(line);
        }

        public bool WritePolylineGeometry(GeometryPoint3D[][] line)
        {
            return WriteGeometryArray(line);
        }

        public bool WritePolygonGeometry(GeometryPoint[] polygon)
        {
            GeometryPoint[][] polygonPart = { polygon };

            return WritePolygonGeometry(polygonPart);
        }

        public bool WritePolygonGeometry(GeometryPoint[][] polygon)
        {
            // Note: Clockwise ordering is needed for a hole, counter clockwise for an outside ring
            if ((polygon.Length == 1) && (MathLibrary.DeteriminePolygonOrdering(polygon[0]) == MathLibrary.PolygonOrder.Clockwise))
            {
                polygon = (GeometryPoint[][])polygon.Clone();
                System.Array.Reverse(polygon[0]);
            }

            return WriteGeometryArray(polygon);
        }

        public bool WritePolygonGeometry(GeometryPoint3D[] polygon)
        {
            GeometryPoint3D[][] polygonPart = { polygon };

            return WritePolygonGeometry(polygonPart);
        }

        public bool WritePolygonGeometry(GeometryPoint3D[][] polygon)
        {
            return WriteGeometryArray(polygon);
        }

        public bool WritePolygonGeometry(IList polygon)
        {
            // The element type is taken from the first part only. Every part is then cast to that
            // same type.
            if ((polygon.Count > 0) && (polygon[0].GetType() == typeof(GeometryPoint3D[])))
            {
                GeometryPoint3D[][] geometryCopy = new GeometryPoint3D[polygon.Count][];
                for (int j = 0; j < polygon.Count; j++)
                {
                    geometryCopy[j] = (GeometryPoint3D[])polygon[j];
                }
                return WritePolygonGeometry(geometryCopy);
            }
            
            GeometryPoint[][] geomCopy = new GeometryPoint[polygon.Count][];
            for (int i = 0; i < polygon.Count; i++)
            {
                geomCopy[i] = (GeometryPoint[]) polygon[i];
            }
            return WritePolygonGeometry(geomCopy);
        }

        /// <inheritdoc/>
        public override bool DeleteCurrentRecord()
        {
            if (!CurrentRecordIndexIsValid)
            {
                return false;
            }

            bool isSuccessful = false;
            // The index is saved before the base delete because that call can move the current
            // position.
            int currentRecordIndex = CurrentRecordIndex;

            if (base.DeleteCurrentRecord())
            {
                // Removing the entry keeps the cache index-aligned with the attribute records,
                // which WriteGeometry requires.
                m_GeometryCache.RemoveAt(currentRecordIndex);
                GeometryRecordCount--;
                m_IsDirty = true;
                isSuccessful = true;
            }

            return isSuccessful;
        }

        ///<inheritdoc/>
        /// <remarks>
        /// Even though we may not actually add changes to the DBF file until Flush gets called,
        /// we still track the record in the cached list so that our meta data is up to date.
        /// </remarks>
        public override bool AddRecordBegin()
        {
            bool addRecordBeginOk = base.AddRecordBegin();
            if (addRecordBeginOk)
            {
                m_RecordState = RecordState.Adding;
            }
            // Pending geometry is cleared even when base.AddRecordBegin fails, so nothing from an
            // earlier attempt can carry over.
            m_NewGeometry = null;

            return addRecordBeginOk;
        }

        /// <inheritdoc/>
        public override bool AddRecordEnd()
        {
            // Without a matching AddRecordBegin nothing is appended, which keeps the cache the
            // same size as the record count.
            if (m_RecordState != RecordState.Adding)
            {
                return false;
            }

            bool isSuccessful = base.AddRecordEnd();
            if (isSuccessful)
            {
                // A record added without any geometry stores null, and that null is written out
                // later as a null shape.
                m_GeometryCache.Add(m_NewGeometry);
                GeometryRecordCount++;
                m_IsDirty = true;
                m_NewGeometry = null;
                m_RecordState = RecordState.Normal;
            }

            return isSuccessful;
        }


        /// <inheritdoc/>
        protected override bool Initialize()
        {
            bool initSuccessful = base.Initialize();
            if (initSuccessful)
            {
                LoadGeometryCache();
            }

            return initSuccessful;
        }

        /// <inheritdoc />
        protected override bool Create(string fileName, Field4info fields, bool overwrite)
        {
            Reset();

            SetFileNames(fileName);
            // Both the shp and the shx file must be free, or removable when overwrite is set,
            // before the attribute file is created.
            if (!CheckFileStatus(ShapeFileName, overwrite) || !CheckFileStatus(IndexFileName, overwrite))
            {
                return false;
            }

            if (!base.Create(DBFFileName, fields, overwrite))
            {
                return false;
            }

            // Marked dirty so that Close writes the headers even for a file that has no records.
            m_IsDirty = true;
            return true;
        }

        #region Helpers
        #region From Base Class

        /// <inheritdoc/>
        protected override void Reset()
        {
            base.Reset();

            CloseSHPWriter();
            CloseSHXWriter();
            m_GeometryCache = new ArrayList();
            m_IsDirty = false;
            m_RecordState = RecordState.Normal;
            m_NewGeometry = null;
        }

        protected DBFFieldInfo[] ConvertField4Info_To_DBFFieldInfo(string[] fieldNames, IDictionary fieldNameMap)
        {
            DBFFieldInfo[] fieldInfo = new DBFFieldInfo[fieldNames.Length];

            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Each name must be a key in the map that points to a Field4. A missing key yields
                // null.
                fieldInfo[i] = DBFFieldInfo.FromField4((Field4)fieldNameMap[fieldNames[i]]);
            }

            return fieldInfo;
        }
        #endregion

        #region Writing Geometry
        private bool WriteGeometryArray(GeometryPoint[][] geometry)
        {
            if (m_RecordState == RecordState.Adding)
            {
                m_NewGeometry = geometry;
            }
            else
            {
                if (!CurrentRecordIndexIsValid)
                {
                    return false;
                }

                m_GeometryCache[CurrentRecordIndex] = geometry;
                m_IsDirty = true;
            }

            return true;
        }

        private bool WriteGeometryArray(GeometryPoint3D[][] geometry)
        {
            if (m_RecordState == RecordState.Adding)
            {
                m_NewGeometry = geometry;
            }
            else
            {
                if (!CurrentRecordIndexIsValid)
                {
                    return false;
                }

                m_GeometryCache[CurrentRecordIndex] = geometry;
                m_IsDirty = true;
            }

            return true;
        }

        private void WritePointGeometryList3D(IList pointGeometry)
        {
            int recordCount = pointGeometry.Count;
            int fileOffset = 100; // Start after the header (100 bytes)

            // Both files are rewritten from just past the 100-byte header. The headers go in last,
            // once the file length and the extents are known.
            SHPWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);
            SHXWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);

            for (int i = 0; i < recordCount; i++)
            {
                // Write the record number to shp
                SHPWriter.Write(SupportLibrary.SwapInt(i + 1));

                int shapeRecordByteLength;
                // Anything that is not a GeometryPoint3D, null included, is written as a null
                // shape. This keeps the record numbering lined up with the attribute records.
                object geom = pointGeometry[i];

                if (geom is GeometryPoint3D)
                {
                    GeometryPoint3D point = (GeometryPoint3D) geom;
                    shapeRecordByteLength = WritePointShape3D(point);
                    UpdateBoundingBox(point);
                }
                else
                {
                    shapeRecordByteLength = WriteNullShape();
                }

                // Write offset and total length of shp record
                SHXWriter.Write(SupportLibrary.SwapInt(fileOffset / 2));
                SHXWriter.Write(SupportLibrary.SwapInt(shapeRecordByteLength));

                // Advance past the record header (4 words) and the record content, in bytes.
                fileOffset += (shapeRecordByteLength + 4) * 2;
            }

            WriteHeaders(fileOffset, recordCount);
        }

        private void WritePointGeometryList(IList pointGeometry)
        {
            int recordCount = pointGeometry.Count;
            int fileOffset = 100; // Start after the header (100 bytes)

            SHPWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);
            SHXWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);

            for (int i = 0; i < recordCount; i++)
            {
                // Write the record number to shp
                SHPWriter.Write(SupportLibrary.SwapInt(i + 1));

                int shapeRecordByteLength;
                // Anything that is not a GeometryPoint, null included, is written as a null shape
                // so the numbering stays aligned.
                object geom = pointGeometry[i];

                if (geom is GeometryPoint)
                {
                    GeometryPoint point = (GeometryPoint) geom;
                    shapeRecordByteLength = WritePointShape(point);
                    UpdateBoundingBox(point);
                }
                else
                {
                    shapeRecordByteLength = WriteNullShape();
                }

                // Write offset and total length of shp record
                SHXWriter.Write(SupportLibrary.SwapInt(fileOffset / 2));
                // The index stores the offset and the content length in 16-bit words, big-endian,
                // matching the record header written to the shp file.
                SHXWriter.Write(SupportLibrary.SwapInt(shapeRecordByteLength));

                // Advance past the record header (4 words) and the record content, in bytes.
                fileOffset += (shapeRecordByteLength + 4) * 2;
            }

            WriteHeaders(fileOffset, recordCount);
        }

        private void WritePolylineGeometryList(IList lineGeometry)
        {
            int recordCount = lineGeometry.Count;
            int fileOffset = 100; // Start after the header (100 bytes)

            SHPWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);
            SHXWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);

            for (int i = 0; i < recordCount; i++)
            {
                // Write the record #
                SHPWriter.Write(SupportLibrary.SwapInt(i + 1));

                int shapeRecordByteLength;

                object geom = lineGeometry[i];
                // Jagged arrays and single-part arrays are both accepted. A single part is wrapped
                // into a one-part shape, and any other type becomes a null shape.
                if (geom is GeometryPoint[][])
                {
                    GeometryPoint[][] line = (GeometryPoint[][]) geom;
                    shapeRecordByteLength = WriteNonPointShape(line, ShapeType);
                }
                else if (geom is GeometryPoint3D[][])
                {
                    GeometryPoint3D[][] line = (GeometryPoint3D[][])geom;
                    shapeRecordByteLength = WriteNonPointShapeType3D(line, ShapeType);
                }
                else if (geom is GeometryPoint3D[])
                {
                    GeometryPoint3D[][] line = { (GeometryPoint3D[])geom };
                    shapeRecordByteLength = WriteNonPointShapeType3D(line, ShapeType);
                }
                else if (geom is GeometryPoint[])
                {
                    GeometryPoint[][] line = { (GeometryPoint[])geom };
                    shapeRecordByteLength = WriteNonPointShape(line, ShapeType);
                }
                else
                {
                    shapeRecordByteLength = WriteNullShape();
                }

                // Write offset and total length of shp record
                SHXWriter.Write(SupportLibrary.SwapInt(fileOffset / 2));
                SHXWriter.Write(SupportLibrary.SwapInt(shapeRecordByteLength));

                // Advance past the record header (4 words) and the record content, in bytes.
                fileOffset += (shapeRecordByteLength + 4) * 2;
            }

            WriteHeaders(fileOffset, recordCount);
        }

        private void WritePolygonGeometryList(IList shapeGeometry)
        {
            int recordCount = shapeGeometry.Count;
            int fileOffset = 100; // Start after the header (100 bytes)

            SHPWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);
            SHXWriter.BaseStream.Seek(fileOffset, SeekOrigin.Begin);

            for (int i = 0; i < recordCount; i++)
            {
                // Write the record #
                SHPWriter.Write(SupportLibrary.SwapInt(i + 1));

                int shapeRecordByteLength;

                object geom = shapeGeometry[i];

                if (geom is GeometryPoint[][])
                {
                    GeometryPoint[][] polygon = (GeometryPoint[][]) geom;
                    // Rings are closed before writing, so the point count and record length
                    // include any closing points that are added.
                    shapeRecordByteLength = WriteNonPointShape(MakeClosed(polygon), ShapeType);
                }
                else if (geom is GeometryPoint3D[][])
                {
                    GeometryPoint3D[][] polygon = (GeometryPoint3D[][])geom;
                    shapeRecordByteLength = WriteNonPointShapeType3D(MakeClosed(polygon), ShapeType);
                }
                else if (geom is GeometryPoint[])
                {
                    GeometryPoint[][] polygon = { (GeometryPoint[])geom };
                    shapeRecordByteLength = WriteNonPointShape(MakeClosed(polygon), ShapeType);
                }
                else if (geom is GeometryPoint3D[])
                {
                    GeometryPoint3D[][] polygon = { (GeometryPoint3D[])geom };
                    shapeRecordByteLength = WriteNonPointShapeType3D(MakeClosed(polygon), ShapeType);
                }
                else
                {
                    shapeRecordByteLength = WriteNullShape();
                }

                // Write offset and total length of shp record
                SHXWriter.Write(SupportLibrary.SwapInt(fileOffset / 2));
                SHXWriter.Write(SupportLibrary.SwapInt(shapeRecordByteLength));

                // Advance past the record header (4 words) and the record content, in bytes.
                fileOffset += (shapeRecordByteLength + 4) * 2;
            }

            WriteHeaders(fileOffset, recordCount);
        }

        /// <summary>
        /// Write the headers of the shp and shx files.
        /// </summary>
        /// <param name="shpFileByteSize">The size of the shp file in bytes, 
        /// stored as FileLength in the file's header.
        /// </param>
        /// <param name="numberOfElements">The number of records.</param>
        private void WriteHeaders(int shpFileByteSize, int numberOfElements)
        {
            SHPHeader.XMin = m_BoundingBoxXMin;
            SHPHeader.XMax = m_BoundingBoxXMax;
            SHPHeader.YMin = m_BoundingBoxYMin;
            SHPHeader.YMax = m_BoundingBoxYMax;
            SHPHeader.ZMin = m_BoundingBoxZMin;
            SHPHeader.ZMax = m_BoundingBoxZMax;
            // The M range is NO_DATA_VALUE only for PolylineZ and PolygonZ. Every other type,
            // PointZ included, stores 0.
            double dataValue = (ShapeType == ShapeType.PolylineZ || ShapeType == ShapeType.PolygonZ) ? NO_DATA_VALUE : 0;
            SHPHeader.MMin = SHPHeader.MMax = dataValue;
            SHPHeader.FileLength = shpFileByteSize;
            SHPWriter.BaseStream.Seek(0, SeekOrigin.Begin);
            SHPWriter.Write(SHPHeader.BuildRawFileHeader());

            SHXHeader.XMin = m_BoundingBoxXMin;
            SHXHeader.XMax = m_BoundingBoxXMax;
            SHXHeader.YMin = m_BoundingBoxYMin;
            SHXHeader.YMax = m_BoundingBoxYMax;
            SHXHeader.ZMin = m_BoundingBoxZMin;
            SHXHeader.ZMax = m_BoundingBoxZMax;
            SHXHeader.MMin = SHXHeader.MMax = dataValue;
            SHXHeader.FileLength = SHXFileSize(numberOfElements);
            SHXWriter.BaseStream.Seek(0, SeekOrigin.Begin);
            SHXWriter.Write(SHXHeader.BuildRawFileHeader());

            // The streams are opened with OpenOrCreate, so cutting them to the computed length
            // removes leftover bytes when the new data is shorter than what was there before.
            SHPWriter.BaseStream.SetLength(SHPHeader.FileLength);
            SHXWriter.BaseStream.SetLength(SHXHeader.FileLength);
        }

        /// <summary>
        /// A null shape indicates that a shape is to be ignored or missing from the map.
        /// It is used when some other data source contains more records than the shapefile 
        /// and we are doing a join.
        /// </summary>
        /// <returns>The byte size of the null shape record.</returns>
        private int WriteNullShape()
        {
            // The record length is 2 words and holds only the 4-byte shape type 0. The return
            // value gives this same length so the index entry matches.
            SHPWriter.Write(SupportLibrary.SwapInt(2));
            // Write the shape type
            SHPWriter.Write(0);
            return 2; // 2 16-bit words
        }

        /// <summary>
        /// Write a single point to disk.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private int WritePointShape(GeometryPoint point)
        {
            // Writes the record length in words, big-endian. The shape type and coordinates that
            // follow are little-endian.
            SHPWriter.Write(SupportLibrary.SwapInt(10));
            SHPWriter.Write((int)ShapeType.Point);
            SHPWriter.Write(point.X);
            SHPWriter.Write(point.Y);
            return 10;  // for 20 bytes (4 for the shape type + 16 for 2 Doubles)
        }

        /// <summary>
        /// Write a single point to disk.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private int WritePointShape3D(GeometryPoint3D point)
        {
            // 18 words: the shape type plus X, Y, Z and an M value of NO_DATA_VALUE.
            SHPWriter.Write(SupportLibrary.SwapInt(18));
            SHPWriter.Write((int)ShapeType.PointZ);
            SHPWriter.Write(point.X);
            SHPWriter.Write(point.Y);
            SHPWriter.Write(point.Z);
            SHPWriter.Write(NO_DATA_VALUE);
            return 18;  // for 36 bytes (4 for the shape type + 32 for 4 Doubles)
        }

        /// <summary>
        /// Write a non-point shape (lines, polygons, etc.)
        /// </summary>
        /// <param name="shape">A single shape with 1 or more line parts.</param>
        /// <param name="shapeType"></param>
        /// <returns></returns>
        private int WriteNonPointShape(GeometryPoint[][] shape, ShapeType shapeType)
        {
            // Calculate point indecies
            int[] linePartIndecies = new int[shape.Length];
            int vertexIndex = 0;
            int totalPointCount = 0;
            for (int i = 0; i < linePartIndecies.Length; i++)
            {
                linePartIndecies[i] = vertexIndex;
                totalPointCount += shape[i].Length;
                vertexIndex += shape[i].Length;
            }

            // Each count here is in 16-bit words: 22 covers shape type, bounding box and the two
            // counts, 2 per part index and 8 per XY pair. Example: one part of 3 points gives 22 +
            // 2 + 24 = 48 words, which is 96 bytes.
            int shapeByteLength = 22 + 2 * shape.Length + totalPointCount * 8;

            SHPWriter.Write(SupportLibrary.SwapInt(shapeByteLength));
            SHPWriter.Write((int) shapeType);

            // Calculate bounding box for this shape and write
            GeometryRectangle boundingBox = CalcFeatureBoundingBox(shape);
            UpdateBoundingBox((object)boundingBox);
            SHPWriter.Write(boundingBox.Left);
            SHPWriter.Write(boundingBox.Bottom);
            SHPWriter.Write(boundingBox.Right);
            SHPWriter.Write(boundingBox.Top);

            // Write # of line-parts and # of points
            SHPWriter.Write(shape.Length);
            SHPWriter.Write(totalPointCount);

            // Write starting index of each line part
            for (int i = 0; i < linePartIndecies.Length; i++)
            {
                SHPWriter.Write(linePartIndecies[i]);
            }

            // Write lat/lon of each line part
            for (int i = 0; i < shape.Length; i++)
            {
                for (int j = 0; j < shape[i].Length; j++)
                {
                    GeometryPoint point = shape[i][j];
                    SHPWriter.Write(point.X);
                    SHPWriter.Write(point.Y);
                }
            }

            return shapeByteLength;
        }

        private int WriteNonPointShapeType3D(GeometryPoint3D[][] shape, ShapeType shapeType)
        {
            // Calculate point indecies
            int[] linePartIndecies = new int[shape.Length];
            int vertexIndex = 0;
            int totalPointCount = 0;
            for (int i = 0; i < linePartIndecies.Length; i++)
            {
                linePartIndecies[i] = vertexIndex;
                totalPointCount += shape[i].Length;
                vertexIndex += shape[i].Length;
            }

            int shapeByteLength = 22 + 2 * shape.Length + totalPointCount * 8;
            // Add the Z and M ranges and value arrays
            shapeByteLength += 2 * (8 + totalPointCount * 4);

            SHPWriter.Write(SupportLibrary.SwapInt(shapeByteLength));
            SHPWriter.Write((int)shapeType);

            // XY Calculate two dimensional bounding box for this shape and write
            double xMin;
            double xMax;
            double yMin;
            double yMax;
            double zMin;
            double zMax;
            CalcFeatureBoundingBox(shape, out xMin, out xMax, out yMin, out yMax, out zMin, out zMax);
            // The min and max corners are fed in as points so that the running X, Y and Z extents
            // take in the whole shape.
            UpdateBoundingBox(new GeometryPoint3D(xMin, yMin, zMin));
            UpdateBoundingBox(new GeometryPoint3D(xMax, yMax, zMax));
            SHPWriter.Write(xMin);
            SHPWriter.Write(yMin);
            SHPWriter.Write(xMax);
            SHPWriter.Write(yMax);

            // Write # of line-parts and # of points
            SHPWriter.Write(shape.Length);
            SHPWriter.Write(totalPointCount);

            // Write starting index of each line part
            for (int i = 0; i < linePartIndecies.Length; i++)
            {
                SHPWriter.Write(linePartIndecies[i]);
            }

            // Write lat/lon of each line part
            List<double> mcampVertexValues = new List<double>();
            for (int i = 0; i < shape.Length; i++)
            {
                for (int j = 0; j < shape[i].Length; j++)
                {
                    GeometryPoint3D point = shape[i][j];
                    SHPWriter.Write(point.X);
                    SHPWriter.Write(point.Y);
                    mcampVertexValues.Add(point.Z);
                }
            }

            // Z min and max
            SHPWriter.Write(zMin);
            SHPWriter.Write(zMax);

            // Write Z of each vertex
            foreach (double mcampVertexValue in mcampVertexValues)
            {
                SHPWriter.Write(mcampVertexValue);
            }

            // Write M min, max, and M-value data
            int clippedVertexCount = 2 + totalPointCount;
            for (int i = 0; i < clippedVertexCount; i++)
            {
                SHPWriter.Write(NO_DATA_VALUE);
            }

            return shapeByteLength;
        }

        /// <returns>
        /// The bounding box of the specified geometry.
        /// </returns>
        private GeometryRectangle CalcFeatureBoundingBox(GeometryPoint[][] geometry)
        {
            // Minimums start at double.MaxValue and maximums at NO_DATA_VALUE. A shape with no
            // points therefore comes back with these starting values unchanged.
            double xMin = double.MaxValue;
            double xMax = NO_DATA_VALUE;
            double yMin = double.MaxValue;
            double yMax = NO_DATA_VALUE;

            for (int i = 0; i < geometry.Length; i++)
            {
                for (int j = 0; j < geometry[i].Length; j++)
                {
                    GeometryPoint currPoint = geometry[i][j];

                    if (currPoint.X < xMin)
                    {
                        xMin = currPoint.X;
                    }
                    if (currPoint.X > xMax)
                    {
                        xMax = currPoint.X;
                    }
                    if (currPoint.Y < yMin)
                    {
                        yMin = currPoint.Y;
                    }
                    if (currPoint.Y > yMax)
                    {
                        yMax = currPoint.Y;
                    }
                }
            }

            // FromLTRB takes yMax as the top and yMin as the bottom, so Top holds the larger Y.
            return GeometryRectangle.FromLTRB(xMin, yMax, xMax, yMin);
        }

        /// <summary>
        /// Calculate the bounding box of the specified geometry.
        /// </summary>
        private void CalcFeatureBoundingBox(GeometryPoint3D[][] geometry, out double xMin, out double xMax, out double yMin, out double yMax, out double zMin, out double zMax)
        {
            xMin = double.MaxValue;
            xMax = NO_DATA_VALUE;
            yMin = double.MaxValue;
            yMax = NO_DATA_VALUE;
            zMin = double.MaxValue;
            zMax = NO_DATA_VALUE;

            foreach (GeometryPoint3D[] polyline in geometry)
            {
                foreach (GeometryPoint3D geometryPoint3D in polyline)
                {
                    xMin = System.Math.Min(xMin, geometryPoint3D.X);
                    yMin = System.Math.Min(yMin, geometryPoint3D.Y);
                    zMin = System.Math.Min(zMin, geometryPoint3D.Z);
                    xMax = System.Math.Max(xMax, geometryPoint3D.X);
                    yMax = System.Math.Max(yMax, geometryPoint3D.Y);
                    zMax = System.Math.Max(zMax, geometryPoint3D.Z);
                }
            }
        }

        private void ResetBoundingBox()
        {
            // Store and accumulate this as geometry is written.  We need this number when writing the header.
            m_BoundingBoxXMax = NO_DATA_VALUE;
            m_BoundingBoxXMin = double.MaxValue;
            m_BoundingBoxYMax = NO_DATA_VALUE;
            m_BoundingBoxYMin = double.MaxValue;
            // Z bounds only grow for the Z types. For 2D types they stay 0, and that value is what
            // goes into the header.
            switch (ShapeType)
            {
                case ShapeType.Point:
                case ShapeType.Polyline:
                case ShapeType.Polygon:
                    m_BoundingBoxZMin = 0;
                    m_BoundingBoxZMax = 0;
                    break;
                case ShapeType.PointZ:
                case ShapeType.PolylineZ:
                case ShapeType.PolygonZ:
                    m_BoundingBoxZMax = NO_DATA_VALUE;
                    m_BoundingBoxZMin = double.MaxValue;
                    break;
            }
        }

        /// <summary>
        /// Compare the bounds of the given point, polyline, or polygon with the bounds. 
        /// If the given object's bounds are outside of the existing bounds, update the 
        /// bounds. 
        /// </summary>
        /// <param name="geometry">
        /// The geometry to check against and update the bounding box.
        /// </param>
        private void UpdateBoundingBox(object geometry)
        {
            if (geometry == null)
            {
                return;
            }

            if (geometry is GeometryPoint)
            {
                UpdateBoundingBox((GeometryPoint)geometry);
            }
            else if (geometry is GeometryPoint3D)
            {
                UpdateBoundingBox((GeometryPoint3D)geometry);
            }
            else if (geometry is GeometryRectangle)
            {
                GeometryRectangle rect = (GeometryRectangle)geometry;

                // Left/Top and Right/Bottom are opposite corners, so feeding both points is enough
                // to widen the extent to cover the whole rectangle.
                UpdateBoundingBox(new GeometryPoint(rect.Left, rect.Top));
                UpdateBoundingBox(new GeometryPoint(rect.Right, rect.Bottom));
            }
        }

        private void UpdateBoundingBox(GeometryPoint point)
        {
            if (point.X < m_BoundingBoxXMin)
            {
                m_BoundingBoxXMin = point.X;
            }
            if (point.X > m_BoundingBoxXMax)
            {
                m_BoundingBoxXMax = point.X;
            }
            if (point.Y < m_BoundingBoxYMin)
            {
                m_BoundingBoxYMin = point.Y;
            }
            if (point.Y > m_BoundingBoxYMax)
            {
                m_BoundingBoxYMax = point.Y;
            }
        }

        private void UpdateBoundingBox(GeometryPoint3D point)
        {
            UpdateBoundingBox(new GeometryPoint(point.X, point.Y));
            if (point.Z < m_BoundingBoxZMin)
            {
                m_BoundingBoxZMin = point.Z;
            }
            if (point.Z > m_BoundingBoxZMax)
            {
                m_BoundingBoxZMax = point.Z;
            }
        }

        private void LoadGeometryCache()
        {
            m_GeometryCache = (ArrayList) base.GetGeometryList();
        }
        #endregion

        /// <summary>
        /// Return the expected length of the SHX file in bytes.
        /// </summary>
        /// <param name="recordCount">The total # of records in the DBF file.</param>
        /// <returns>Expected bytes.</returns>
        private int SHXFileSize(int recordCount)
        {
            // Each index record is 8 bytes (offset and length) after the 100-byte header. Example:
            // 3 records give 3 * 8 + 100 = 124 bytes.
            return (2 * 4) * recordCount + 100;
        }

        private GeometryPoint[][] MakeClosed(GeometryPoint[][] polygon)
        {
            for (int i = 0; i < polygon.Length; i++)
            {
                GeometryPoint[] polyPart = polygon[i];
                // Comparison uses the operator defined on GeometryPoint. A ring whose last point
                // does not equal its first gets a copy of the first point added at the end. Empty
                // rings are left as they are.
                if (polyPart.Length > 0 && polyPart[0] != polyPart[polyPart.Length - 1])
                {
                    GeometryPoint[] newPolyPart = new GeometryPoint[polyPart.Length + 1];
                    System.Array.Copy(polyPart, 0, newPolyPart, 0, polyPart.Length);
                    newPolyPart[newPolyPart.Length - 1] = polyPart[0];
                    // Replaces the part inside the array that was passed in. When the array came
                    // from the cache, the cached polygon becomes closed as well.
                    polygon[i] = newPolyPart;
                }
            }
            return polygon;
        }

        private GeometryPoint3D[][] MakeClosed(GeometryPoint3D[][] polygon)
        {
            for (int i = 0; i < polygon.Length; i++)
            {
                GeometryPoint3D[] polyPart = polygon[i];
                if (polyPart.Length > 0 && polyPart[0] != polyPart[polyPart.Length - 1])
                {
                    GeometryPoint3D[] newPolyPart = new GeometryPoint3D[polyPart.Length + 1];
                    System.Array.Copy(polyPart, 0, newPolyPart, 0, polyPart.Length);
                    newPolyPart[newPolyPart.Length - 1] = polyPart[0];
                    polygon[i] = newPolyPart;
                }
            }
            return polygon;
        }

        private void CloseSHPWriter()
        {
            if (m_SHPWriter != null)
            {
                m_SHPWriter.Close();
                m_SHPWriter = null;
            }
        }

        private void CloseSHXWriter()
        {
            if (m_SHXWriter != null)
            {
                m_SHXWriter.Close();
                m_SHXWriter = null;
            }
        }

        private bool CheckFileStatus(string filename, bool overwrite)
        {
            if (File.Exists(filename))
            {
                if (!overwrite)
                {
                    return false;
                }
                else
                {
                    try
                    {
                        File.Delete(filename);
                    }
                    catch (System.Exception e)
                    {
                        // A delete failure is only traced, and false then stops creation.
                        System.Diagnostics.Trace.WriteLine(e.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        private void DeleteExtraneousFiles(string shpFilename)
        {
            // These are spatial and attribute index files kept alongside the shapefile. Any
            // failure while deleting one is ignored.
            string[] deleteExtensions = { "sbn", "sbx", "fbn", "fbx", "ain", "aix" };
            if (shpFilename != null)
            {
                foreach (string extension in deleteExtensions)
                {
                    string filename = Path.ChangeExtension(shpFilename, extension);
                    try
                    {
                        if (File.Exists(filename))
                        {
                            File.Delete(filename);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private BinaryWriter SHPWriter
        {
            get
            {
                if (m_SHPWriter == null)
                {
                    // The read handle is closed before opening with FileShare.None, since an open
                    // reader would make this open fail.
                    CloseSHPReader();
                    FileStream fs = new FileStream(ShapeFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                    m_SHPWriter = new BinaryWriter(fs);
                }

                return m_SHPWriter;
            }
        }

        private BinaryWriter SHXWriter
        {
            get
            {
                if (m_SHXWriter == null)
                {
                    CloseSHXReader();
                    // OpenOrCreate keeps any existing bytes, and WriteHeaders cuts the file down
                    // to size afterward.
                    FileStream fs = new FileStream(IndexFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                    m_SHXWriter = new BinaryWriter(fs);
                }

                return m_SHXWriter;
            }
        }
        #endregion
    }
}
