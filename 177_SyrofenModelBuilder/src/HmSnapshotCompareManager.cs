using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Syrofen.Shapefile;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder.Support;
using SupportLibrary = Syrofen.ModelBuilder.Support.SupportLibrary;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Writes snapshots of a link's selected table links to shapefiles and compares two snapshot
    /// folders into diff shapefiles carrying &lt;STATE&gt;, &lt;CHANGES&gt; and &lt;ACCEPT&gt;
    /// columns. All members are static and keep no state between calls.
    /// </summary>
    public static class HmSnapshotCompareManager
    {
        /// <summary>
        /// Opens a given snapshot (shapefile DBF) and returns the data as a DataTable.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static DataTable SnapshotDiffDataFromFile(string filepath)
        {
            DataTable returnTable = null;

            using (var reader = new SnapshotDataSourceReader())
            {
                reader.OpenDataFile(filepath);
                // The table is read before the reader is disposed at the end of the using block,
                // so the returned DataTable stays usable after the file is closed.
                returnTable = reader.GetDataTable(reader.Name);
            }

            return returnTable;
        }

        /// <summary>
        /// Returns a 
        /// Dictionary of table link key to the key field of the given
        /// IExternalDatabaseLink.
        /// </summary>
        /// <param name="externalDatabaseLink"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetTableLinkKeyFields(IExternalDatabaseLink externalDatabaseLink)
        {
            var keyPairs = new Dictionary<string, string>();
            foreach (IExternalTableLink link in externalDatabaseLink.ExternalTableLinksSelected)
            {
                // The indexer assignment means a repeated TableLinkKey overwrites the earlier
                // entry instead of throwing, so the last selected link wins.
                keyPairs[link.TableLinkKey] = link.KeyField;
            }
            return keyPairs;
        }

        /// <summary>
        /// Checks whether the snapshot settings of the given link allow change detection.
        /// </summary>
        /// <param name="externalDatabaseLink"></param>
        /// <param name="isCorrupt">True if the selected snapshot could not be opened</param>
        /// <param name="bringIntoModel">True if the data should be brought into the model without a comparison</param>
        /// <returns></returns>
        public static bool ValidateSnapshotSettings(IExternalDatabaseLink externalDatabaseLink, out bool isCorrupt, out bool bringIntoModel)
        {
            bringIntoModel = false;

            // When snapshots are not used for change detection, the method reports valid and asks
            // the caller to bring the data straight in.
            if (!externalDatabaseLink.SyncOptions.UseSnapshotToDetectChanges)
            {
                bringIntoModel = true;
                isCorrupt = false;
                return true;
            }

            // No snapshot exists yet to compare against
            if (externalDatabaseLink.SyncOptions.UseLatestSnapshot && externalDatabaseLink.SyncOptions.SnapshotForDetectingChanges(externalDatabaseLink.Label) == null)
            {
                bringIntoModel = true;
                isCorrupt = false;
                // This path returns false while still setting bringIntoModel, so callers must
                // check the out flag and not only the return value.
                return false;
            }

            // isCorrupt is assigned only on the paths above and inside ValidateSelectedSnapshot,
            // which satisfies the out parameter on every return.
            return ValidateSelectedSnapshot(externalDatabaseLink, out isCorrupt);
        }

        /// <summary>
        /// Creates diffs of two snapshots, keeping only status and creating change fields in addition.
        /// 
        /// Note that the <param name="afterSnapFolder">After snapshot</param>becomes the master database, so any added attributes
        /// will be rendered as well.
        /// </summary>
        /// <param name="keyFields"></param>
        /// <param name="beforeSnapFolder">Before snapshot, representing how the database structure looked when snapshotted</param>
        /// <param name="afterSnapFolder">After snapshot, which is considered the master index as far as added attributes</param>
        /// <param name="diffs"></param>
        /// <param name="usingSelectionSet"></param>
        /// <returns></returns>
        public static string CreateSnapshotDiff(Dictionary<string, string> keyFields, string beforeSnapFolder, string afterSnapFolder, out IList<SnapshotDiffPreviewElement> diffs, bool usingSelectionSet = false)
        {
            bool hasChanges = false;

            diffs = null;
            string snapshotCompareDirectory = null;

            bool successfullyComparedSnapshots = true;

            try
            {
                // With no before folder nothing is compared: diffs stays null, hasChanges stays
                // false, and the after folder is deleted in the finally block.
                if (!string.IsNullOrEmpty(beforeSnapFolder))
                {
                    // Create a temp directory to store the comparison shapefiles in
                    snapshotCompareDirectory = Path.Combine(Path.GetTempPath(), "SnapCompare" + DateTime.Now.ToString("yyyy.MM.dd HH.mm"));
                    Directory.CreateDirectory(snapshotCompareDirectory);

                    diffs = CompareSnapshots(keyFields, beforeSnapFolder, afterSnapFolder,
                        snapshotCompareDirectory, out hasChanges);
                }
            }
            catch (Exception)
            {
                // Delete the compare folder in case of error, since we did not successfully do the comparison
                successfullyComparedSnapshots = false;
                throw;
            }
            finally
            {
                // If there are no changes or a selection set is used, delete afterSnapFolder
                if (!hasChanges || usingSelectionSet)
                {
                    SupportLibrary.DeleteDirectoryQuietly(afterSnapFolder);
                }

                // If the comparison carried an error beyond this point, disregard the output
                if (!successfullyComparedSnapshots)
                {
                    SupportLibrary.DeleteDirectoryQuietly(snapshotCompareDirectory);
                }
            }

            // Returns null both when the comparison was skipped and when the folder was not
            // created, so callers cannot tell those cases apart.
            if (successfullyComparedSnapshots && Directory.Exists(snapshotCompareDirectory))
            {
                return snapshotCompareDirectory;
            }

            return null;
        }

        /// <summary>
        /// The snapshotCompareFields dictionary is created if null and receives one entry per
        /// written table label. A failure anywhere deletes the whole snapFolder and rethrows, so
        /// the method returns true or throws; it never returns false.
        /// </summary>
        public static bool WriteOutSnapshot(IExternalDatabaseLink externalDatabaseLink, string snapFolder, ref IDictionary<string, IList<string>> snapshotCompareFields)
        {
            Directory.CreateDirectory(snapFolder);
            bool successfullyWroteSnapshot = true;

            try
            {
                var tableLinks = externalDatabaseLink.GetGroupedExternalTableLinksSelected();
                for (int i = 0; i < tableLinks.Count; i++)
                {
                    IExternalTableLink tableLink = (IExternalTableLink)tableLinks[i];

                    // The grouped selection may still contain unselected links, so each one is
                    // checked again here.
                    if (!tableLink.IsSelected)
                    {
                        continue;
                    }

                    // Get the fields of the table link with <ACCEPT> appended as the last one
                    var dbfFieldInfo = GetFieldInfo(tableLink, ref snapshotCompareFields);

                    // Create the shapefile to be written to
                    using (var writer = new SnapshotDataSourceWriter())
                    {
                        // The file name comes from TableLinkKey. CompareSnapshots later looks up
                        // the key field map by file name, so this sanitising must stay in step
                        // with the keys from GetTableLinkKeyFields.
                        string objectSanitizedLabelName = SupportLibrary.ReplaceInvalidFilenameChars(tableLink.TableLinkKey, "_.shp");
                        var dataView = externalDatabaseLink.GetDataView(tableLink);
                        // Create a new datatable from the view so the table's Select functionality is still valid.  
                        var fieldData = dataView.ToTable();

                        IExternalDatabaseType extDataBaseType = externalDatabaseLink.ExternalDatabaseType;
                        if (tableLink.IsNodeTableType())
                        {
                            // Get the node geometry
                            var geometryPointMap = externalDatabaseLink.GetNodeGeometryMap(tableLink, extDataBaseType);

                            // GetNodeGeometryMap() advances the records, so reset.
                            extDataBaseType.ResetRecordPointer();

                            // Create the DBF
                            if (!writer.CreateDataFile(Path.Combine(snapFolder, objectSanitizedLabelName), dbfFieldInfo, true, ShapeType.Point))
                            {
                                throw new ApplicationException(TextManager.Current["MBSnapshotCreationError"]);
                            }

                            WriteElementsToSnapshot(writer, dbfFieldInfo, GeometryWriterHelper.WriteNodeToShapefile,
                                tableLink.KeyField, fieldData, geometryPointMap);
                        }
                        else if (tableLink.IsLinkTableType())
                        {
                            var geometryPolylineMap = externalDatabaseLink.GetPipeGeometryMap(tableLink, extDataBaseType);

                            // --Reset reader to beginning because we read it all in in advance
                            extDataBaseType.ResetRecordPointer();

                            ShapeType shpType = ShapeType.Polyline;
                            // Check one sample point for 3d
                            if (geometryPolylineMap.Count > 0 && geometryPolylineMap.SourceMap.Count > 0)
                            {
                                if (geometryPolylineMap.SourceMap.ElementAt(0).Value[0].Is3D)
                                {
                                    shpType = ShapeType.PolylineZ;
                                }
                            }

                            if (!writer.CreateDataFile(Path.Combine(snapFolder, objectSanitizedLabelName), dbfFieldInfo, true, shpType))
                            {
                                throw new ApplicationException(TextManager.Current["MBSnapshotCreationError"]);
                            }

                            WriteElementsToSnapshot(writer, dbfFieldInfo, GeometryWriterHelper.WritePolylineToShapefile,
                                tableLink.KeyField, fieldData, geometryPolylineMap);
                        }
                        else if (tableLink.TableLinkType.Equals(HmEnumExternalTableLinkTypes.Polygon))
                        {
                            var geometryPolylineMap = externalDatabaseLink.GetPolygonGeometryMap(tableLink, extDataBaseType);

                            // --Reset reader to beginning because we read it all in in advance
                            extDataBaseType.ResetRecordPointer();

                            // Wrap the polygon map so it can be written as coordinate lists
                            var geometryPolyLineMap2 = new GeometryPolylineDictionaryAdapter(geometryPolylineMap);

                            // Create the DBF
                            if (!writer.CreateDataFile(Path.Combine(snapFolder, objectSanitizedLabelName), dbfFieldInfo, true, ShapeType.Polygon))
                            {
                                throw new ApplicationException(TextManager.Current["MBSnapshotCreationError"]);
                            }

                            WriteElementsToSnapshot(writer, dbfFieldInfo, GeometryWriterHelper.WritePolygonToShapefile,
                                tableLink.KeyField, fieldData, geometryPolyLineMap2);
                        }
                        else if (tableLink.TableLinkType.Equals(HmEnumExternalTableLinkTypes.Table))
                        {
                            // Create the DBF
                            if (!writer.CreateDataFile(Path.Combine(snapFolder, objectSanitizedLabelName), dbfFieldInfo, true, ShapeType.Point))
                            {
                                throw new ApplicationException(TextManager.Current["MBSnapshotCreationError"]);
                            }

                            // This is a General table. It will not have geometry
                            var nullPointDictionary = externalDatabaseLink.GetNodeGeometryMap(tableLink, extDataBaseType);
                            WriteElementsToSnapshot(writer, dbfFieldInfo, GeometryWriterHelper.WriteNodeToShapefile,
                                tableLink.KeyField, fieldData, nullPointDictionary);
                        }
                        else
                        {
                            throw new ApplicationException(TextManager.Current["MBSnapshotShapefileTypeError"]);
                        }
                    }                    
                }
            }
            catch (Exception)
            {
                // If we failed to do the snapshot, discard it
                successfullyWroteSnapshot = false;
                // The flag is cleared before the rethrow so the finally block deletes the partial
                // snapshot folder.
                throw;
            }
            finally
            {
                // Delete the snap folder if there was an error
                if (!successfullyWroteSnapshot)
                {
                    SupportLibrary.DeleteDirectoryQuietly(snapFolder);
                }
            }

            return successfullyWroteSnapshot;
        }

        // Checks that the snapshot selected for detecting changes exists and that all of its shapefiles can be opened.
        private static bool ValidateSelectedSnapshot(IExternalDatabaseLink externalDatabaseLink, out bool isCorrupt)
        {
            isCorrupt = false;

            string snapshotFolderPath = externalDatabaseLink.SyncOptions.SnapshotForDetectingChanges(externalDatabaseLink.Label);
            // A missing folder returns false with isCorrupt left false, which tells the caller the
            // snapshot is absent rather than damaged.
            if (string.IsNullOrEmpty(snapshotFolderPath) || !Directory.Exists(snapshotFolderPath))
            {
                return false;
            }

            // Get the shapefile names
            var shpFiles = Directory.GetFiles(snapshotFolderPath, "*.shp");

            using (var reader = new ShapefileDataSourceReader())
            {
            foreach (var shpFile in shpFiles)
            {
                try
                {
                    // Try to open the DBF
                    if (!reader.OpenDataFile(shpFile))
                    {
                        isCorrupt = true;
                        break;
                    }
                }
                catch
                {
                    isCorrupt = true;
                    break;
                }
            }
            }

            return !isCorrupt;
        }

        /// <summary>
        /// For every DataRow in the field data, write the geometry of the element and the values of
        /// all required fields.
        /// </summary>
        /// <param name="geomap"></param>
        /// <param name="writer"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="insertGeom">A lambda associated with writing the geometry data of a given Technology</param>
        private static void WriteElementsToSnapshot<T>(ShapefileDataSourceWriter writer,
            IEnumerable<DBFFieldInfo> fieldInfo, GeometryWriterHelper.WriteGeometryToShapefile<T> insertGeom,
            string keyFieldName, DataTable fieldData, GeometryDictionaryBase<T> geomap)
        {
            foreach (DataRow row in fieldData.Rows)
            {
                // Begin row
                writer.AddRecordBegin();

                // Write the geometry information
                // If there is no geometry, the node/link was not in the selected Select Set
                var comparableKeyValue = row[keyFieldName];
                // Rows whose key has no geometry get a record with no shape written. This covers
                // elements outside the selection set and general tables.
                if (geomap != null && geomap.Contains(comparableKeyValue))
                {
                    insertGeom.Invoke(geomap[comparableKeyValue], writer);
                }

                // Write field content
                foreach (var field in fieldInfo)
                {
                    // The <ACCEPT> column is always written with its default value
                    if (field.FieldName.Equals("<ACCEPT>"))
                    {
                        WriteFieldDataToShapeFile(writer, field, true);
                    }
                    // The Z value comes from the geometry
                    else if (field.FieldName.Equals(HmExternalDatabaseLibrary.ZField))
                    {
                        // This lookup has no Contains guard, unlike the geometry write above.
                        ModelBuilderCoordinates coord = geomap[comparableKeyValue] as ModelBuilderCoordinates;
                        if (coord != null && coord.Is3D)
                        {
                            WriteFieldDataToShapeFile(writer, field, coord.Z);
                        }
                    }
                    // All other data comes from the database
                    else
                    {
                        WriteFieldDataToShapeFile(writer, field, row[field.FieldName]);
                    }
                }
                writer.AddRecordEnd();
            }
        }

        private static bool WriteFieldDataToShapeFile(ShapefileDataSourceWriter writer, DBFFieldInfo fieldInfo,
            object value)
        {
            // DBNull values are skipped, leaving the field unwritten.
            if (value is DBNull)
            {
                return false;
            }

            switch (fieldInfo.FieldType)
            {
                case DBFFieldType.Float:
                    if (value is string && string.IsNullOrEmpty((string)value))
                    {
                        return false;
                    }
                    value = Convert.ToDouble(value);
                    break;
                case DBFFieldType.Numeric:
                    if (value is string && string.IsNullOrEmpty((string)value))
                    {
                        return false;
                    }
                    value = Convert.ToInt32(value);
                    break;
                default:
                    break;
            }

            return writer.WriteFieldData(value, fieldInfo.FieldName);
        }

        /// <summary>
        /// Translate the tablelink fields into DBFFieldInfo Array
        /// </summary>
        /// <param name="tableLink"></param>
        /// <param name="snapshotCompareFields"></param>
        /// <returns></returns>
        private static DBFFieldInfo[] GetFieldInfo(IExternalTableLink tableLink, ref IDictionary<string, IList<string>> snapshotCompareFields)
        {
            // Get the actual field names in the linked table)
            var fieldNames = tableLink.FieldNames;
            // Turn into a list in order to insert the key field
            var dataFieldNames = new List<string>(fieldNames.Length);

            // Replace the fields with mapped fields as necessary
            string[] mappedFields = tableLink.GetMappedFields(fieldNames);

            // DT-2103 - Removed invalid duplicated field names for the snapshot files.
            mappedFields = mappedFields.Distinct().ToArray();

            if (mappedFields != null)
            {
                dataFieldNames.AddRange(mappedFields);
            }

            // Remove and reinsert the key field at the beginning of the list
            dataFieldNames.Remove(tableLink.KeyField);
            dataFieldNames.Insert(0, tableLink.KeyField);

            // Cache this information for later
            if (snapshotCompareFields == null)
            {
                snapshotCompareFields = new Dictionary<string, IList<string>>();
            }
            // The cache is keyed by Label, while file names and the key field map use
            // TableLinkKey.
            snapshotCompareFields[tableLink.Label] = dataFieldNames;

            var attributesDataTypes = dataFieldNames.Select(fieldName => tableLink.GetFieldLink(fieldName));

            // The level of attributes that needs to be output
            var recordFields = new List<DBFFieldInfo>(attributesDataTypes.Count());

            // Change the field links into DBF field definitions
            foreach (var attr in attributesDataTypes)
            {
                // Enumerated and referenced fields are written as text when their label is shown,
                // and as integer IDs when the value is used directly.
                var fieldType = TranslateFrameworkFieldTypeToDBFFieldType(attr.Attribute.FieldDataType, !attr.UseValueDirectly);

                var fieldInfo = new DBFFieldInfo(attr.Field, fieldType)
                {
                    FieldLength = 50
                };

                recordFields.Add(fieldInfo);
            }

            // <ACCEPT> is always the last field, and WriteElementsToSnapshot writes true into it
            // for every row.
            AppendAddtionalSnapshotFields(recordFields);

            return recordFields.ToArray();
        }

        /// <summary>
        /// Any FieldDataType not listed in the switch falls back to Text.
        /// </summary>
        private static DBFFieldType TranslateFrameworkFieldTypeToDBFFieldType(FieldDataType fieldType, bool useLabelForReferencedField)
        {
            var returnType = DBFFieldType.Text;
            switch (fieldType)
            {
                case FieldDataType.Boolean:
                    returnType = DBFFieldType.Boolean;
                    break;

                case FieldDataType.Integer:
                    returnType = DBFFieldType.Numeric;
                    break;

                case FieldDataType.Real:
                    returnType = DBFFieldType.Float;
                    break;

                case FieldDataType.DateTime:
                    returnType = DBFFieldType.Date;
                    break;

                case FieldDataType.Enumerated:
                case FieldDataType.Referenced:
                    if (useLabelForReferencedField)
                    {
                        returnType = DBFFieldType.Text;
                    }
                    else
                    {
                        returnType = DBFFieldType.Numeric;
                    }
                    break;
            }
            return returnType;
        }

        private static void AppendAddtionalSnapshotFields(IList<DBFFieldInfo> snapshotFields)
        {
            snapshotFields.Add(new DBFFieldInfo("<ACCEPT>", DBFFieldType.Boolean));
        }


        #region Comparison Methods

        /// <summary>
        /// Compare old shapefiles with new. Put the output result in a known temporary directory.
        /// </summary>
        /// <param name="keyFieldMap"></param>
        /// <param name="beforeSnapshotDirectory"></param>
        /// <param name="afterSnapshotDirectory"></param>
        /// <param name="compareSnapshotDirectory"></param>
        /// <param name="hasChanges"></param>
        /// <returns></returns>
        private static IList<SnapshotDiffPreviewElement> CompareSnapshots(
            IDictionary<string, string> keyFieldMap,
            string beforeSnapshotDirectory, string afterSnapshotDirectory, string compareSnapshotDirectory,
            out bool hasChanges)
        {
            // hasChanges is false until found otherwise
            hasChanges = false;

            string diffTempExportName;
            SnapshotLibrary.SnapshotDiffState snapshotState;

            // Create list of all shapefiles
            var beforeShps = Directory.GetFiles(beforeSnapshotDirectory, "*.shp");
            var afterShps = Directory.GetFiles(afterSnapshotDirectory, "*.shp");

            // Match up shapefiles with the same name
            var matchedShpFiles = beforeShps.Join(afterShps, Path.GetFileName, Path.GetFileName,
                (beforePath, afterPath) => new GenericPair<string, string>(beforePath, afterPath));

            IList<SnapshotDiffPreviewElement> diffList = new List<SnapshotDiffPreviewElement>(matchedShpFiles.Count());
            foreach (var shpFilePair in matchedShpFiles)
            {
                // The key field lookup throws KeyNotFoundException if a shapefile name has no
                // entry in the map, and that exception is not caught here.
                string keyFieldName = keyFieldMap[Path.GetFileNameWithoutExtension(shpFilePair.First)];
                var config = new HmSnapshotDiffConfig(keyFieldName, shpFilePair.First, shpFilePair.Second);
                // The state is reset for each pair, so a layer is Modified only when its own
                // comparison found changes.
                snapshotState = SnapshotLibrary.SnapshotDiffState.Unmodified;

                // Shapefiles of an unsupported type are skipped
                try
                {
                    switch (config.GetGeometryType())
                    {
                        case ShapeTypeBasic.Point:
                            var compare = HmSnapshotComparer.ComparePoints(config);

                            diffTempExportName = WriteChangesToShapefile(shpFilePair.Second, keyFieldName, compareSnapshotDirectory, compare,
                                GeometryWriterHelper.WritePointElementToShapefile);

                            // Modified if there was a node edit OR attribute edit
                            if (compare.HasChanges())
                            {
                                snapshotState = SnapshotLibrary.SnapshotDiffState.Modified;
                            }

                            break;
                        // DT-2873: Refactored PolyLine comparison w/ shared method for file I/O
                        case ShapeTypeBasic.Polyline:
                            if (config.Use3D())
                            {
                                var compare3d = HmSnapshotComparer.ComparePolylines3D(config);
                                diffTempExportName = WriteChangesToShapefile(shpFilePair.Second, keyFieldName, compareSnapshotDirectory, compare3d,
                                    GeometryWriterHelper.WritePolylineElement3DToShapefile);

                                if (compare3d.HasChanges())
                                {
                                    snapshotState = SnapshotLibrary.SnapshotDiffState.Modified;
                                }
                            }
                            else
                            {
                                var compare2d = HmSnapshotComparer.ComparePolylines(config);
                                diffTempExportName = WriteChangesToShapefile(shpFilePair.Second, keyFieldName, compareSnapshotDirectory, compare2d,
                                    GeometryWriterHelper.WritePolylineElementToShapefile);

                                if (compare2d.HasChanges())
                                {
                                    snapshotState = SnapshotLibrary.SnapshotDiffState.Modified;
                                }
                            }

                            break;
                        case ShapeTypeBasic.Polygon:
                            var compare3 = HmSnapshotComparer.ComparePolygons(config);
                            diffTempExportName = WriteChangesToShapefile(shpFilePair.Second, keyFieldName, compareSnapshotDirectory, compare3,
                                GeometryWriterHelper.WritePolygonElementToShapefile);

                            if (compare3.HasChanges())
                            {
                                snapshotState = SnapshotLibrary.SnapshotDiffState.Modified;
                            }

                            break;
                        default:
                            throw new ArgumentException(TextManager.Current["MBSnapshotShapefileTypeError"]);
                    }
                }
                catch (ArgumentException)
                {
                    continue;
                }

                // diffTempExportName is definitely assigned here, because every path that reaches
                // this line passes through a case that sets it.
                diffList.Add(new SnapshotDiffPreviewElement(diffTempExportName, snapshotState));
            }

            var beforeShpNames = beforeShps.Select(p => Path.GetFileName(p));
            var afterShpNames = afterShps.Select(p => Path.GetFileName(p));

            // Determine added layers and create shapefiles
            foreach (var shapefilename in afterShps)
            {
                var isInBeforeFiles = beforeShps.Any(p => Path.GetFileName(shapefilename).Equals(
                    Path.GetFileName(p), StringComparison.InvariantCultureIgnoreCase));

                // File doesn't exist in the before snapshot, it's new
                if (!isInBeforeFiles)
                {
                    diffList.Add(CreateAddedShapefileDiff(shapefilename, keyFieldMap[Path.GetFileNameWithoutExtension(shapefilename)], compareSnapshotDirectory));
                }
            }

            // Determine deleted layers
            var modelDeletedShpFiles = beforeShpNames.Except(afterShpNames);
            foreach (var shapefilename in modelDeletedShpFiles)
            {
                // Deleted layers carry only a file name, not a path, because no comparison
                // shapefile is written for them.
                diffList.Add(new SnapshotDiffPreviewElement(shapefilename, SnapshotLibrary.SnapshotDiffState.Deleted));
            }

            // Skipped layers are not in the list, so they never count as changes.
            hasChanges = diffList.Any(p => p.DiffState != SnapshotLibrary.SnapshotDiffState.Unmodified);
            return diffList;
        }

        private static void CopySnapshotToTemp(string filePath, string compareSnapshotDirectory)
        {
            string outputDbfFilePath = Path.Combine(compareSnapshotDirectory, Path.GetFileName(filePath));

            CopyAndSetPermission(filePath, outputDbfFilePath, ".shp");
            CopyAndSetPermission(filePath, outputDbfFilePath, ".shx");
            CopyAndSetPermission(filePath, outputDbfFilePath, ".dbf");

            // The .snp.xml file is optional, so it is copied only when it exists.
            if (File.Exists(Path.ChangeExtension(filePath, "snp.xml")))
            {
                CopyAndSetPermission(filePath, outputDbfFilePath, ".snp.xml");
            }
        }

        private static void CopyAndSetPermission(string fromFilePath, string toFilePath, string extension)
        {
            File.Copy(Path.ChangeExtension(fromFilePath, extension), Path.ChangeExtension(toFilePath, extension), true);
            // Copies may carry a read-only attribute from the source, so permissions are reset to
            // allow the later writes.
            FileLibrary.SetReadWriteSafely(Path.ChangeExtension(toFilePath, extension));
        }

        /// <summary>
        /// Adds &lt;STATE&gt;, &lt;CHANGES&gt; and &lt;ACCEPT&gt; only where they are missing, so
        /// running it twice adds no columns. A new &lt;ACCEPT&gt; column defaults to true.
        /// </summary>
        private static void AddSnapshotDiffColumns(string compareShpFilePath, string keyFieldName, object defaultState)
        {
            var compareWriter = new ShapefileDataSourceWriter();
            compareWriter.OpenDataFile(compareShpFilePath);
            
            var dataTable = compareWriter.GetDataTable(compareWriter.Name);

            var newFields = new List<DBFFieldInfo>(2);

            if (!dataTable.Columns.Contains("<STATE>"))
            {
                // Add the DataColumn
                if (defaultState != null)
                {
                    dataTable.Columns.Add(new DataColumn("<STATE>", typeof(string))
                        {
                            DefaultValue = defaultState
                        });
                }
                else
                {
                    dataTable.Columns.Add(new DataColumn("<STATE>", typeof(string)));
                }

                newFields.Add(new DBFFieldInfo("<STATE>", DBFFieldType.Text)
                {
                    FieldLength = 50
                });
            }

            if (!dataTable.Columns.Contains("<CHANGES>"))
            {
                // Add the DataColumn
                dataTable.Columns.Add(new DataColumn("<CHANGES>", typeof(string)));

                newFields.Add(new DBFFieldInfo("<CHANGES>", DBFFieldType.Text)
                {
                    FieldLength = 50
                });
            }

            if (!dataTable.Columns.Contains("<ACCEPT>"))
            {
                // Add the DataColumn
                dataTable.Columns.Add(new DataColumn("<ACCEPT>", typeof(bool)) { DefaultValue = true });

                newFields.Add(new DBFFieldInfo("<ACCEPT>", DBFFieldType.Boolean));
            }

            if (newFields.Count > 0)
            {
                compareWriter.AddFields(newFields.ToArray());
            }

            // Write the DataTable
            compareWriter.WriteDataTable(keyFieldName, GetColumnNames(dataTable).ToArray(), dataTable);
            compareWriter.Close();

            compareWriter.Dispose();
        }

        private static void AddSnapshotDiffColumns(string compareShpFilePath, string keyFieldName)
        {
            AddSnapshotDiffColumns(compareShpFilePath, keyFieldName, null);
        }

        private static SnapshotDiffPreviewElement CreateAddedShapefileDiff(string templateShpFilePath, string keyFieldName, string compareSnapshotDirectory)
        {
            // Copy the file to the temporary directory
            CopySnapshotToTemp(templateShpFilePath, compareSnapshotDirectory);

            // Also add the new fields
            string outputDbfFilePath = Path.Combine(compareSnapshotDirectory, Path.GetFileName(templateShpFilePath));

            // Add the state column defaulting to ADDED and the other diff columns
            AddSnapshotDiffColumns(outputDbfFilePath, keyFieldName, @"ADDED");
            
            return new SnapshotDiffPreviewElement(outputDbfFilePath, SnapshotLibrary.SnapshotDiffState.Added);
        }

        private static string WriteChangesToShapefile<T>(
            string templateShpFilePath, string keyFieldName,
            string compareSnapshotDirectory, CompareSummary<T> summary,
            GeometryWriterHelper.WriteGeometryToShapefile<T> geometryWriter) where T : GeoElementBase
        {
            // The template copy is placed directly in the system temp folder and is never removed.
            // A file there with the same name is overwritten.
            string tempUnwrittenShpPath = Path.GetTempPath();

            // Work from a temporary copy of the template snapshot
            CopySnapshotToTemp(templateShpFilePath, tempUnwrittenShpPath);
            string templateDbfPath = Path.Combine(tempUnwrittenShpPath, Path.GetFileName(templateShpFilePath));
            string outputShpFilePath = Path.Combine(compareSnapshotDirectory, Path.GetFileName(templateShpFilePath));

            // Open the input snapshot
            SnapshotDataSourceWriter compareWriter = new SnapshotDataSourceWriter();
            compareWriter.OpenDataFile(templateDbfPath);
            compareWriter.CreateDataFileCopy(outputShpFilePath);
            // The writer is closed before AddSnapshotDiffColumns opens the output file, which
            // avoids two open handles on it.
            compareWriter.Close();

            // The temp shape files are safe to write now
            AddSnapshotDiffColumns(outputShpFilePath, keyFieldName);

            compareWriter.OpenDataFile(outputShpFilePath);
            var compareDataTable = compareWriter.GetDataTable(compareWriter.Name);

            try
            {
                // Write rows
                // Processing order is "Added" > "Modified" > "Removed" > "Unchanged"
                foreach (var addedElement in summary.Added)
                {
                    compareWriter.AddRecordBegin();
                    geometryWriter(addedElement, compareWriter);

                    WriteElementFieldData(compareWriter, compareDataTable, addedElement.FieldData);
                    compareWriter.AddRecordEnd();
                }
                foreach (var modifiedElement in summary.Modified)
                {
                    compareWriter.AddRecordBegin();
                    geometryWriter(modifiedElement.Second, compareWriter);

                    WriteElementFieldData(compareWriter, compareDataTable, modifiedElement.Second.FieldData);
                    compareWriter.AddRecordEnd();
                }
                foreach (var remElement in summary.Removed)
                {
                    compareWriter.AddRecordBegin();
                    geometryWriter(remElement, compareWriter);

                    WriteElementFieldData(compareWriter, compareDataTable, remElement.FieldData);
                    compareWriter.AddRecordEnd();
                }
                foreach (var unchangedElement in summary.Unchanged)
                {
                    compareWriter.AddRecordBegin();
                    geometryWriter(unchangedElement, compareWriter);

                    WriteElementFieldData(compareWriter, compareDataTable, unchangedElement.FieldData);
                    compareWriter.AddRecordEnd();
                }
            }
            finally
            {
                compareWriter.Flush();
                compareWriter.Close();
                compareWriter.Dispose();
            }


            return outputShpFilePath;
        }

        private static void WriteElementFieldData(ShapefileDataSourceWriter writer, DataTable masterTable, DataRow fieldData)
        {
            // Only columns of the output table are written, taken from the element's row by name.
            // The row must contain every one of those columns, or the indexer throws.
            foreach (DataColumn col in masterTable.Columns)
            {
                if (col.ColumnName == "<ACCEPT>")
                {
                    // If the value doesn't exist, create it from the diff state in the DataRow
                    if (fieldData[col.ColumnName] == DBNull.Value)
                    {
                        var cell = fieldData["<STATE>"];
                        bool set = false;
                        if (cell is string && !string.IsNullOrEmpty((string)cell))
                        {
                            set = (string)cell != "UNMODIFIED" ? true : false;
                        }

                        writer.WriteFieldData(set, col.ColumnName);
                    }
                    else
                    {
                        var cell = fieldData[col.ColumnName];
                        if (cell != null && cell != DBNull.Value)
                        {
                            writer.WriteFieldData(cell, col.ColumnName);
                        }
                        // Set <ACCEPT> from the value in the <STATE> field
                        else if (cell == DBNull.Value)
                        {
                            var stateCell = fieldData["<STATE>"];
                            bool set = false;
                            if (stateCell is string && !string.IsNullOrEmpty((string)stateCell))
                            {
                                set = (string)stateCell != "UNMODIFIED" ? true : false;
                            }

                            writer.WriteFieldData(set, col.ColumnName);
                        }
                    }
                }
                else
                {
                    var cell = fieldData[col.ColumnName];
                    if (cell != null && cell != DBNull.Value)
                    {
                        writer.WriteFieldData(cell, col.ColumnName);
                    }
                }
            }
        }

        private static IEnumerable<string> GetColumnNames(DataTable table)
        {
            return from col in table.Columns.Cast<DataColumn>()
                   select col.ColumnName;
        }
        #endregion Comparison Methods
    }
}
