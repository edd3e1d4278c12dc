/*
 * Describes one kind of external data source that the model builder can read from and write back
 * to, and doubles as a row cursor over a table loaded from that source. The static members build
 * the catalogue of every supported source kind, with extra entries added only when Bentley Map
 * query, Oracle support or an ArcGIS helper is available. Per instance, InitializeTableRecords
 * loads and caches a DataTable with a filtered, sorted DataView over it. After that, MoveNext,
 * MoveTo or Find sets the current row, which the field, geometry, add and delete methods then read
 * or change. Subclasses supply connection testing, table and field discovery, browsing, and table
 * loading, and may override geometry and writing.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	public abstract class HmExternalDatabaseType : IExternalDatabaseType, IDatabaseRecordAccessor, IDatabaseRecordMutator, ICloneable, IDisposable, IComparable
	{
		#region Static Public Members
		/// <summary>
		/// Process-wide setting shared by every instance; it defaults to true.
		/// </summary>
		private static bool m_appSupportsPolygonElementTypes = true;
		public static bool ApplicationSupportsPolygonElementTypes
		{
			get { return m_appSupportsPolygonElementTypes; }
			set { m_appSupportsPolygonElementTypes = value; }
		}
		/// <summary>
		/// Process-wide switch that defaults to false; only when it is set does
		/// AvailableExternalDatabaseTypes append the Oracle entry.
		/// </summary>
		private static bool m_appSupportsOracle = false;
		public static bool ApplicationSupportsOracle
		{
			get { return m_appSupportsOracle; }
			set { m_appSupportsOracle = value; }
		}
		/// <summary>
		/// Builds a fresh list on every call, so each caller gets new instances with no shared
		/// cursor or cache state. Display labels are looked up in TextManager under
		/// "MBDataSourceName" plus the enum name. Several entries share the "*.mdb", "*.dbf" or
		/// "*.xls" patterns and differ only in their provider string. Optional entries are either
		/// appended at the end or inserted at fixed positions.
		/// </summary>
		public static ArrayList AvailableExternalDatabaseTypes(ISyrofenArcGisHelper arcGisHelper)
		{
			ArrayList availableDatabaseTypes = new ArrayList();
			string labelPrefix = "MBDataSourceName";
			availableDatabaseTypes = new ArrayList(new object[] {
				new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.AccessJet4x,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.AccessJet4x],
					"*.mdb", "Provider=Microsoft.Jet.OLEDB.4.0;"),
				new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.AccessJet3x,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.AccessJet3x],
					"*.mdb", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"Jet 3.x;\";"),
				new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.AccessJet2x,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.AccessJet2x],
					"*.mdb", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"Jet 2.x;\";"),
				new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.Access2007,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.Access2007],
					"*.accdb", "Provider=Microsoft.ACE.OLEDB.12.0;"),
				new HmAutoCADExternalDatabaseType(HmEnumExternalDatabaseTypes.AutoCAD,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.AutoCAD],
					"", ""),
				new DgnDbExternalDatabaseType(),
				new HmOleDBMultifileExternalDatabaseType(HmEnumExternalDatabaseTypes.dBase50,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.dBase50],
					"*.dbf", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"DBASE 5.0;\";"),
				new HmDBaseExternalDatabaseType(HmEnumExternalDatabaseTypes.dBaseIV,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.dBaseIV],
					"*.dbf"),
				new HmOleDBMultifileExternalDatabaseType(HmEnumExternalDatabaseTypes.dBaseIII,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.dBaseIII],
					"*.dbf", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"DBASE III;\";"),
				new HmShapefileExternalDatabaseType2(HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles],
					"*.shp"),
				new HmDAOExternalDatabaseType(HmEnumExternalDatabaseTypes.Excel120,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.Excel120],
					"*.xlsx", "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel 12.0;HDR=YES\";"),
				new HmDAOExternalDatabaseType(HmEnumExternalDatabaseTypes.Excel80,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.Excel80],
					"*.xls", "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel 8.0;HDR=Yes;\";"),
				new HmDAOExternalDatabaseType(HmEnumExternalDatabaseTypes.Excel50,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.Excel50],
					"*.xls", "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel 5.0;HDR=Yes;\";"),
				new HmOleDBMultifileExternalDatabaseType(HmEnumExternalDatabaseTypes.HTMLExport,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.HTMLExport],
					"*.html;*.htm", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"HTML Export;\";"),
				new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.HTMLImport,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.HTMLImport],
					"*.html;*.htm", "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"HTML Import;\";"),
				new HmOleDBUniversalDataLinkExternalDatabaseType(HmEnumExternalDatabaseTypes.OleDB,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.OleDB],
					"", "Provider=Microsoft.Jet.OLEDB.4.0")
			});

			// Bentley Map is appended after the fixed entries, and Oracle after that, so both
			// always come after any ArcGIS entries inserted below.
			if (HmBentleyMapECExternalDatabaseType.IsBentleyMapQueryAvailable())
			{
				availableDatabaseTypes.Add(new HmBentleyMapECExternalDatabaseType(
					HmEnumExternalDatabaseTypes.BentleyMap,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.BentleyMap],
					"", ""));
			}

			if (ApplicationSupportsOracle)
			{
				availableDatabaseTypes.Add(new HmOracleExternalDatabaseType(
					HmEnumExternalDatabaseTypes.Oracle,
					TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.Oracle],
					"", ""));
			}

			// With a helper present, geometric network and geodatabase features go in at indexes 4
			// and 5, ahead of AutoCAD. That shifts AutoCAD to index 6, so the Insert at 7 places
			// coverages right after AutoCAD and before the DgnDb entry. Both indexes assume the
			// first four Access entries stay in place.
			if (arcGisHelper != null)
			{
				availableDatabaseTypes.InsertRange(4, new object[]
				{
					new HmGeonetworkExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, arcGisHelper,
						TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork],
						"", ""),
					new HmGeodatabaseExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeodatabaseFeatures, arcGisHelper,
						TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.ArcGISGeodatabaseFeatures],
						"", "")
				});
				availableDatabaseTypes.Insert(7, new HmGeodatabaseExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeodatabaseCoverages, arcGisHelper,
						TextManager.Current[labelPrefix + HmEnumExternalDatabaseTypes.ArcGISGeodatabaseCoverages],
						"", ""));
			}

			return availableDatabaseTypes;
		}

		/// <summary>
		/// Rebuilds the whole catalogue and returns the first entry whose ID matches, or null when
		/// none does. An ArcGIS ID therefore resolves only when a helper is passed, and Oracle only
		/// while ApplicationSupportsOracle is true.
		/// </summary>
		public static IExternalDatabaseType GetExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, ISyrofenArcGisHelper arcGisHelper)
		{
			foreach (IExternalDatabaseType tempType in AvailableExternalDatabaseTypes(arcGisHelper))
			{
				if (tempType.ID == aenumid)
					return tempType;
			}
			return null;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Stores the four values that Write, Read and Clone round-trip; derived types that Clone
		/// must copy need a public constructor with this exact parameter list.
		/// </summary>
		public HmExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
		{
			m_enumid = aenumid;
			m_label = alabel;
			m_fileExtension = aextension;
			m_connectionString = aconnectionString;
		}
		/// <summary>
		/// Overwrites the same four identity values after construction; the cached table and cursor
		/// are left untouched.
		/// </summary>
		public void SetDatabaseTypeProperties(HmEnumExternalDatabaseTypes enumid, string label, string extension, string connectionString)
		{
			m_enumid = enumid;
			m_label = label;
			m_fileExtension = extension;
			m_connectionString = connectionString;
		}
		#endregion

		#region Abstracts
		public abstract string DatabaseNameFor(IExternalDatabaseLink aexdblink);

		public abstract bool TestConnection(IExternalDatabaseLink aexdblink);

		public abstract ArrayList GetTableLinks(IExternalDatabaseLink aexdblink);

		public abstract DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns);

		protected abstract ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename);

		protected abstract bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes);
		#endregion

		#region Virtuals
		/// <summary>
		/// The base type allows synchronizing out for any link; derived types can refuse.
		/// </summary>
		public virtual bool CanSynchronizeOut(IExternalDatabaseLink aexdblink, StatusManager astatusmgr)
		{
			return true;
		}

		/// <summary>
		/// Appends the data source to the provider string. For example,
		/// "Provider=Microsoft.Jet.OLEDB.4.0;" and "C:\a.mdb" become
		/// "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\a.mdb".
		/// </summary>
		public virtual string ConnectionStringFor(IExternalDatabaseLink aexdblink)
		{
			return ConnectionString + "Data Source=" + aexdblink.ExternalDataSource;
		}

		/// <summary>
		/// Any direction other than SyncIn gets the outbound synchronizer.
		/// </summary>
		public virtual IDataSynchronizer GetSynchronizer(IExternalDatabaseLink aexdblink, SyncDirection syncDirection)
		{
			if (syncDirection == SyncDirection.SyncIn)
				return new HmDataSynchronizer(aexdblink);

			return new HmDataSynchronizerOut(aexdblink);
		}

		/// <summary>
		/// Lower-cases with the invariant culture, so descriptions such as "Pipes" and "PIPES" map
		/// to the same source table key.
		/// </summary>
		public virtual string SourceTableKeyFor(IExternalTableLink tablelink)
		{
			return tablelink.Description.ToLowerInvariant();
		}

		public virtual bool IsWritable()
		{
			return true;
		}

		/// <summary>
		/// Returns an empty map when either coordinate field is the none field. Otherwise it walks
		/// every record the accessor yields and keys each point by the link's key field value, so a
		/// repeated key keeps the last record's point. The accessor may be this instance or
		/// another, and InitializeTableRecords resets its pointer before the loop.
		/// </summary>
		public virtual GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
		{
			GeometryPointDictionary geometryMap = new GeometryPointDictionary();

			string xField = atablelink.ElementTypeDefinition.XField;
			string yField = atablelink.ElementTypeDefinition.YField;
			if (HmExternalDatabaseLibrary.IsNoneField(xField) || HmExternalDatabaseLibrary.IsNoneField(yField))
			{
				return geometryMap;
			}

			databaseAccessor.InitializeTableRecords(atablelink, aexdblink, SyncDirection.SyncIn);
			while (databaseAccessor.MoveNext())
			{
				// Pumps the Windows message queue on each record so the UI stays responsive during
				// long reads.
				Application.DoEvents();

				double xcoord = GetCoordinateValue(databaseAccessor, xField);
				double ycoord = GetCoordinateValue(databaseAccessor, yField);

				ModelBuilderCoordinates point = new ModelBuilderCoordinates(xcoord, ycoord);
				geometryMap[databaseAccessor.GetFieldValue(atablelink.KeyField)] = point;
			}

			return geometryMap;
		}

		/// <summary>
		/// DBNull and any value that fails invariant-culture conversion both give 0.0; for example,
		/// "abc" throws FormatException inside the try and yields 0.0.
		/// </summary>
		private double GetCoordinateValue(IDatabaseRecordAccessor databaseAccessor, string coordinateField)
		{
			double value = 0.0;
			try
			{
				object xfieldObj = databaseAccessor.GetFieldValue(coordinateField);
				value = xfieldObj is DBNull ? 0.0 : Convert.ToDouble(xfieldObj, CultureInfo.InvariantCulture);
			}
			catch
			{
			}

			return value;
		}

		public virtual bool SupportsImplicitNodeGeometry(IExternalDatabaseLink databaseLink)
		{
			return false;
		}

		public virtual bool SupportsImplicitPipeTopology
		{
			get { return false; }
		}

		/// <summary>
		/// The base type has no pipe geometry and returns an empty dictionary wrapped in the
		/// adapter; spatial types override this.
		/// </summary>
		public virtual GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
		{
			return new GeometryPolylineDictionaryAdapter(NewPolylineDictionary());
		}

		/// <summary>
		/// Follows the same pattern as GetNodeGeometryMap, but stores a GeometryPoint per key in a
		/// Hashtable. Null and unconvertible coordinates become 0.0, and duplicate keys keep the
		/// last record.
		/// </summary>
		public virtual IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
		{
			Hashtable geometryMap = new Hashtable();

			string xField = atablelink.ElementTypeDefinition.XField;
			string yField = atablelink.ElementTypeDefinition.YField;
			if (HmExternalDatabaseLibrary.IsNoneField(xField) || HmExternalDatabaseLibrary.IsNoneField(yField))
			{
				return geometryMap;
			}

			databaseAccessor.InitializeTableRecords(atablelink, aexdblink, SyncDirection.SyncIn);
			while (databaseAccessor.MoveNext())
			{
				Application.DoEvents();

				//-------X FIELD--------
				object xfieldObj = databaseAccessor.GetFieldValue(xField);
				double xcoord;
				try
				{
					xcoord = xfieldObj is DBNull ? 0.0 : Convert.ToDouble(xfieldObj, CultureInfo.InvariantCulture);
				}
				catch
				{ xcoord = 0.0; }

				//------Y FIELD---------
				object yfieldObj = databaseAccessor.GetFieldValue(yField);
				double ycoord;
				try
				{
					ycoord = yfieldObj is DBNull ? 0.0 : Convert.ToDouble(yfieldObj, CultureInfo.InvariantCulture);
				}
				catch
				{ ycoord = 0.0; }

				GeometryPoint point = new GeometryPoint();
				point.X = xcoord;
				point.Y = ycoord;
				geometryMap[databaseAccessor.GetFieldValue(atablelink.KeyField)] = point;
			}

			return geometryMap;
		}

		/// <summary>
		/// Wraps the abstract overload and always reports success; derived types can override to
		/// report failure through the return value.
		/// </summary>
		public virtual bool GetTableLinks(IExternalDatabaseLink aexdblink, out ArrayList tableLinks)
		{
			tableLinks = GetTableLinks(aexdblink);
			return true;
		}

		/// <summary>
		/// The base schema is a new table carrying only the given name, with no columns from the
		/// source.
		/// </summary>
		public virtual DataTable GetDataTableSchema(string tableName, IExternalDatabaseLink aexdblink)
		{
			return SupportLibrary.NewDataTable(tableName);
		}

		public virtual bool IsFieldReadOnly(string fieldname, IExternalTableLink atablelink, IExternalDatabaseLink aexdblink)
		{
			return false;
		}

		public virtual bool IsTypeWritable
		{
			get { return false; }
		}

		public virtual bool SupportsProgressDuringSyncOutCommit
		{
			get { return false; }
		}

		#region Move to ISynchonizer
		/// <summary>
		/// True only while a current row exists in the Added state, meaning it was created by
		/// AddRecord and its changes have not yet been accepted.
		/// </summary>
		public bool IsCurrentRecordNew
		{
			get
			{
				return ( m_CurrentRow != null && m_CurrentRow.RowState == DataRowState.Added )
							? true : false;
			}
		}
		#endregion

		public virtual bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
		{
			return false;
		}
		#endregion

		#region IDatabaseRecordMutator Members
		/// <summary>
		/// Writes to the current row; MoveNext, MoveTo, Find or AddRecord must have set it first.
		/// </summary>
		public void SetField(string fieldname, object fieldValue)
		{
			m_CurrentRow[fieldname] = fieldValue;
		}

		/// <summary>
		///	Returns int.MaxValue if it cannot determine a max length.
		/// </summary>
		public int GetFieldMaxLength(string fieldname)
		{
			// DataColumn.MaxLength is -1 when no limit is set, and that -1 is mapped below.
			int maxLength = m_CachedTable.Columns[fieldname].MaxLength;

			if (maxLength == -1)
			{
				maxLength = int.MaxValue;
			}

			return maxLength;
		}

		public virtual void SetGeometry(string keyValue, IExternalTableLink tableLink, IModelBuilderCoordinates point)
		{
			// An automatic X or Y (the source's own shape geometry, as for shapefiles) is no column of
			// the row; the spatial types write the geometry itself.
			if (!HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.XField) && !HmExternalDatabaseLibrary.IsAutoField(tableLink.ElementTypeDefinition.XField))
			{
				m_CurrentRow[tableLink.ElementTypeDefinition.XField] = point.X;
			}
			if (!HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.YField) && !HmExternalDatabaseLibrary.IsAutoField(tableLink.ElementTypeDefinition.YField))
			{
				m_CurrentRow[tableLink.ElementTypeDefinition.YField] = point.Y;
			}
		}

		/// <summary>
		/// Writes only the start and stop node columns; the point list is not stored by the base
		/// type. If the start write fails, the method records the error and stops without trying
		/// the stop field. If the stop write fails, the start column goes back to its earlier
		/// value, so the row never keeps half of a new topology.
		/// </summary>
		public virtual void SetLinkGeometry(string keyValue, IExternalTableLink tableLink, ModelBuilderCoordinatesList points,
											bool shouldWriteTopology, string startNode, string stopNode, int linkId, IStatusResultTracker statusTracker)
		{
			if (!shouldWriteTopology)
			{
				return;
			}

			bool setStartNode = false;
			object oldStartNodeValue = null;
			try
			{
				if (!HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.StartField))
				{
					oldStartNodeValue = m_CurrentRow[tableLink.ElementTypeDefinition.StartField];
					m_CurrentRow[tableLink.ElementTypeDefinition.StartField] = startNode;
					setStartNode = true;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				statusTracker.AddSimpleStatusResultForElement(SyncResult.SyncLinkTopologyStartNodeWriteError, tableLink, linkId, ex.Message);
				return;
			}

			try
			{
				if (!HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.StopField))
				{
					m_CurrentRow[tableLink.ElementTypeDefinition.StopField] = stopNode;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				statusTracker.AddSimpleStatusResultForElement(SyncResult.SyncLinkTopologyStopNodeWriteError, tableLink, linkId, ex.Message);
				if (setStartNode)
				{
					m_CurrentRow[tableLink.ElementTypeDefinition.StartField] = oldStartNodeValue;
				}
			}
		}

		/// <summary>
		/// The base type stores no polygon geometry.
		/// </summary>
		public virtual void SetPolygonGeometry(string keyValue, IExternalTableLink tableLink, GeometryPoint[][] points)
		{
		}

		public virtual void HandleFixUpTableLinks(IExternalDatabaseLink aexdblink)
		{
		}
		#endregion

		/// <summary>
		///	Returns false if the user canceled the dialog.
		/// </summary>
		public bool BrowseForDataSource(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			ArrayList oldTableLinks = null;
			try
			{
				oldTableLinks = aexdblink.ExternalTableLinks;

				bool userSelectedFile = BrowseForDatabase(aexdblink, hasPolygonElementTypes);
				
				if (userSelectedFile && oldTableLinks != null)
				{
					Application.DoEvents();
					Cursor.Current = Cursors.WaitCursor;
					aexdblink.InitializeTableLinkMappingsFrom(oldTableLinks);
					Cursor.Current = Cursors.Default;
				}

				return userSelectedFile;
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "BrowseForDataSource", ex);
				System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["MBName"]);
				aexdblink.ExternalTableLinks = oldTableLinks;
				return false;
			}
		}

		/// <summary>
		/// Loads all columns.
		/// </summary>
		public DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink)
		{
			return GetDataTable(atablelink, aexdblink, true);
		}

		/// <summary>
		/// The base type writes nothing; writable derived types override this overload, and the two
		/// overloads below route into it.
		/// </summary>
		public virtual void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink
											, DataTable newTable, IStatusResultTracker statusManager
											, IProgressIndicator progress)
		{
		}

		/// <summary>
		/// Writes back the table cached by InitializeTableRecords, including rows changed through
		/// SetField, AddRecord and DeleteCurrentRecord.
		/// </summary>
		public virtual void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink
											, IStatusResultTracker statusManager, IProgressIndicator progress)
		{
			WriteDataTable(tableLink, aexdblink, m_CachedTable, statusManager, progress);
		}

		/// <summary>
		/// Passes no status tracker and a progress indicator that reports nothing.
		/// </summary>
		public void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable)
		{
			WriteDataTable(tableLink, aexdblink, newTable, null, new NullProgressIndicator());
		}

		/// <summary>
		/// Creates a row holding only the key and makes it current. A string key longer than the
		/// column's limit is refused with a localized message and no row is added. Any other key
		/// type is converted with Convert.ChangeType, and a failed conversion lands in the catch,
		/// which returns false with the exception text.
		/// </summary>
		public bool AddRecord(string keyField, object keyValue, out string errorMessage)
		{
			bool retval = false;
			try
			{
				DataRow newrow = m_ViewForCachedTable.Table.NewRow();
				Type curtype = m_ViewForCachedTable.Table.Columns[keyField].DataType;
				if (curtype == typeof(string))
				{
					int maxlen = GetFieldMaxLength(keyField);
					string cleankeyvalue = keyValue.ToString();
					if (cleankeyvalue.Length > maxlen)
					{
						errorMessage = TextManager.Current["mb.KeyFieldValueTooLong", keyField];
						return false;
					}
					else
					{
						newrow[keyField] = keyValue;
					}
				}
				else
				{
					newrow[keyField] = Convert.ChangeType(keyValue, curtype);
				}
				m_CachedTable.Rows.Add(newrow);
				m_CurrentRow = newrow;
				m_CurrentRecordIndex = m_ViewForCachedTable.Table.Rows.Count - 1;
				retval = true;
				errorMessage = "";
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				errorMessage = e.Message;
			}
			return retval;
		}

		/// <summary>
		/// Marks the current row deleted and steps the index back by one. A deleted row leaves the
		/// CurrentRows view and the rows after it shift down, so the next MoveNext lands on the row
		/// that followed it. When no row is current, it returns false and changes nothing.
		/// </summary>
		public bool DeleteCurrentRecord()
		{
			bool retval = false;
			if (m_CurrentRow != null)
			{
				m_CurrentRow.Delete();
				retval = true;
				m_CurrentRecordIndex--;
			}
			return retval;
		}

		/// <summary>
		/// Reloads only when IsTableCached reports a different table, description or filter. A
		/// reload clears the geometry key name, so the sort below is always reapplied to the new
		/// view. For SyncIn the view is sorted on the geometry key field. If that column does not
		/// exist, the view keeps its earlier sort, which Find relies on. The record pointer is
		/// reset on every call, cached or not.
		/// </summary>
		public virtual void InitializeTableRecords(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, SyncDirection direction)
		{
			if (!IsTableCached(tableLink))
			{
				m_CachedTable = null;
				m_ViewForCachedTable = null;

				bool useWhereClause = tableLink.UseWhereClause;
				m_CachedTable = GetDataTable(tableLink, aexdblink, useWhereClause);
				m_CachedTableDescription = tableLink.Description;
				// A missing where clause becomes an empty filter, and only current (non-deleted)
				// rows are visible.
				m_ViewForCachedTable = new DataView(m_CachedTable, (tableLink.UseWhereClause && tableLink.WhereClause != null) ? tableLink.WhereClause : "", "", DataViewRowState.CurrentRows);
				m_GeometryKeyFieldname = null;
			}
			if (tableLink.GeometryKeyField != m_GeometryKeyFieldname)
			{
				m_GeometryKeyFieldname = tableLink.GeometryKeyField;

				try
				{
					if (direction == SyncDirection.SyncIn)
					{
						m_ViewForCachedTable.Sort = ("[" + m_GeometryKeyFieldname + "] ASC");
					}
				}
				catch (Exception)
				{
					// This is okay, just means we don't have crossedIDs corresponding to database fields
				}
			}
			ResetRecordPointer();
		}

		/// <summary>
		/// Suspends notifications, index maintenance and constraints on the cached table during
		/// bulk changes; EndLoadData must follow.
		/// </summary>
		public void BeginLoadData()
		{
			m_ViewForCachedTable.Table.BeginLoadData();
		}

		public void EndLoadData()
		{
			m_ViewForCachedTable.Table.EndLoadData();
		}

		public void AddSortOrder(string fieldname, bool sortAscending)
		{
			if (m_CachedTable.Columns.Contains(fieldname))
			{
				string sortDescription = "[" + fieldname + "]" + (sortAscending ? " ASC" : " DESC");
				// This appends to the existing sort, so InitializeTableRecords must run first to
				// set the primary key sort. If the sort is empty this field becomes the whole sort.
				string currentSort = m_ViewForCachedTable.Sort;
				m_ViewForCachedTable.Sort = String.IsNullOrEmpty(currentSort) ? sortDescription : currentSort + "," + sortDescription;
			}
		}

		/// <summary>
		/// Index -1 means before the first row, so the next MoveNext moves to view position 0.
		/// </summary>
		public virtual void ResetRecordPointer()
		{
			m_CurrentRecordIndex = -1;
			m_CurrentRow = null;
		}

		public int GetCurrentRecordIndex()
		{
			return m_CurrentRecordIndex;
		}

		public virtual object GetFieldValue(string fieldname)
		{
			return m_CurrentRow[fieldname];
		}

		/// <summary>
		/// Pre-increments from the current position. With three visible rows, calls starting from
		/// -1 return true at 0, 1 and 2, then false with the index left at 3 and the current row
		/// unchanged.
		/// </summary>
		public virtual bool MoveNext()
		{
			bool validRecord = true;

			if (++m_CurrentRecordIndex < GetNumRecords())
			{
				m_CurrentRow = m_ViewForCachedTable[m_CurrentRecordIndex].Row;
			}
			else
			{
				validRecord = false;
			}
			return validRecord;
		}

		/// <summary>
		/// An out-of-range index clears the pointer instead of keeping the earlier row.
		/// </summary>
		public virtual bool MoveTo(int index)
		{
			bool validRecord = true;
			if (index >= 0 && index < GetNumRecords())
			{
				m_CurrentRecordIndex = index;
				m_CurrentRow = m_ViewForCachedTable[m_CurrentRecordIndex].Row;
			}
			else
			{
				m_CurrentRecordIndex = -1;
				m_CurrentRow = null;
				validRecord = false;
			}
			return validRecord;
		}

		/// <summary>
		/// DataView.Find matches against the view's sort columns, so a sort must already be set by
		/// InitializeTableRecords or AddSortOrder. The index is reset to -1 either way, so a later
		/// MoveNext starts again from the first row.
		/// </summary>
		public virtual bool Find(object keyValue)
		{
			int rowIndex = m_ViewForCachedTable.Find(keyValue);
			if (rowIndex >= 0)
			{
				m_CurrentRow = m_ViewForCachedTable[rowIndex].Row;
			}
			else
			{
				m_CurrentRow = null;
			}
			m_CurrentRecordIndex = -1;
			return (m_CurrentRow != null);
		}

		public virtual int GetNumRecords()
		{
			if (m_ViewForCachedTable != null)
			{
				return m_ViewForCachedTable.Count;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Writes one element named by Name, carrying the enum as an integer plus the label,
		/// extension and raw connection string; Read expects the same attribute names.
		/// </summary>
		public virtual void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xmlwritestream = (IStorageXmlWriteStream)astream;
			xmlwritestream.WriteStartElement(Name);
			xmlwritestream.WriteAttribute("ExternalDatabaseType", (int)m_enumid);
			xmlwritestream.WriteAttribute("Label", m_label);
			xmlwritestream.WriteAttribute("FileExtension", m_fileExtension);
			xmlwritestream.WriteAttribute("ConnectionString", m_connectionString);
			xmlwritestream.WriteEndElement();
		}

		/// <summary>
		/// Moves to this type's element, then restores the four values Write stored; the version
		/// argument is not consulted here.
		/// </summary>
		public virtual void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream xmlreadstream = (IStorageXmlReadStream)astream;

			// move onto our node
			xmlreadstream.NextContentNode();

			m_enumid = (HmEnumExternalDatabaseTypes)xmlreadstream.ReadIntAttribute("ExternalDatabaseType");
			m_label = xmlreadstream.ReadStringAttribute("Label");
			m_fileExtension = xmlreadstream.ReadStringAttribute("FileExtension");
			m_connectionString = xmlreadstream.ReadStringAttribute("ConnectionString");
		}

		#region ICloneable Members

		/// <summary>
		/// Creates a new instance of the runtime type through its public (enum, string, string,
		/// string) constructor, copying only the four identity values. The cached table and cursor
		/// are not copied. A derived type without that constructor makes GetConstructor return
		/// null.
		/// </summary>
		public object Clone()
		{
			Type[] tmpArray = new Type[4];
			tmpArray[0] = typeof(HmEnumExternalDatabaseTypes);
			tmpArray[1] = typeof(string);
			tmpArray[2] = typeof(string);
			tmpArray[3] = typeof(string);
			System.Reflection.ConstructorInfo cloneconstructor = this.GetType().GetConstructor(tmpArray);
			object[] parameterArray = new object[4];
			parameterArray[0] = m_enumid;
			parameterArray[1] = m_label;
			parameterArray[2] = m_fileExtension;
			parameterArray[3] = m_connectionString;
			return cloneconstructor.Invoke(parameterArray);
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Anything that is not an HmExternalDatabaseType, including null, compares as -1.
		/// Otherwise labels are ordered case-sensitively under the current culture.
		/// </summary>
		public int CompareTo(object obj)
		{
			HmExternalDatabaseType converted = (obj as HmExternalDatabaseType);
			if (converted == null)
				return -1;
			
			return string.Compare(Label, converted.Label, false, CultureInfo.CurrentCulture);
		}

		#endregion

		public virtual void Dispose()
		{
		}

		#region Properties
		public virtual string Name
		{
			get { return "ExternalDatabaseType"; }
		}
		public HmEnumExternalDatabaseTypes ID
		{
			get { return m_enumid; }
		}
		public string Label
		{
			get { return m_label; }
		}
		public string FileExtension
		{
			get { return m_fileExtension; }
		}
		/// <summary>
		/// Returns the stored provider string after passing it through
		/// OleDbLibrary.FixupOleDbJetConnectionStringsIfX64; Write stores the unaltered field.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				return OleDbLibrary.FixupOleDbJetConnectionStringsIfX64(m_connectionString);
			}
		}

		public virtual bool CanDeleteExternalRecords
		{
			get { return true; }
		}

		public virtual bool ShouldCompareFieldnamesInsensitively
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Builds one filter clause for a file dialog, for example "*.mdb" gives " (*.mdb)|*.mdb",
		/// which FileDialogFilter then prefixes with the label.
		/// </summary>
		protected static string FileDialogFilterExtensionString(string fileExtension)
		{
			return " (" + fileExtension + ")|" + fileExtension;
		}
		protected string FileDialogFilter()
		{
			return m_label + FileDialogFilterExtensionString(m_fileExtension);
		}

		/// <summary>
		/// The cache counts as valid only when the table name equals the link's Label and the
		/// description and row filter also match, all as case-sensitive ordinal-style invariant
		/// comparisons. The filter is compared against the where clause only when UseWhereClause is
		/// set, and against an empty string otherwise.
		/// </summary>
		protected bool IsTableCached(IExternalTableLink tableLink)
		{
			bool cached = true;
			if (m_CachedTable == null
				|| String.Compare(m_CachedTable.TableName, tableLink.Label, false, CultureInfo.InvariantCulture) != 0
				|| String.Compare(m_CachedTableDescription, tableLink.Description, false, CultureInfo.InvariantCulture) != 0
				|| String.Compare(m_ViewForCachedTable.RowFilter, (tableLink.UseWhereClause) ? tableLink.WhereClause : "", false, CultureInfo.InvariantCulture) != 0)
			{
				cached = false;
			}
			return cached;
		}

		protected ChunkyDictionary<object, ArrayList> NewPolylineDictionary()
		{
			return NewPolylineDictionary(ChunkyDictionary<object, ArrayList>.LargeDefaultCapacity);
		}

		protected ChunkyDictionary<object, ArrayList> NewPolylineDictionary(int capacity)
		{
			return new ChunkyDictionary<object, ArrayList>(capacity);
		}

		#endregion

		#region Members
		private HmEnumExternalDatabaseTypes m_enumid;
		private string m_label;
		protected string m_connectionString;
		/// <summary>
		/// Table loaded by InitializeTableRecords, with m_ViewForCachedTable as the filtered,
		/// sorted view that the cursor walks.
		/// </summary>
		protected DataTable m_CachedTable;
		protected DataView m_ViewForCachedTable;
		protected DataRow m_CurrentRow;
		/// <summary>
		/// Position within the view, not within the table; -1 means no position.
		/// </summary>
		protected int m_CurrentRecordIndex;
		protected string m_CachedTableDescription = string.Empty;
		protected string m_GeometryKeyFieldname;
		protected string m_fileExtension;
		#endregion
	}
}
