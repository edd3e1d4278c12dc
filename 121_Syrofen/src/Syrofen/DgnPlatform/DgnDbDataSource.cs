using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Syrofen.Support.Cad;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.DgnPlatform
{
	/// <summary>
	/// This class handles all API calls to DgnDb.
	/// </summary>
	public partial class DgnDbDataSource : IDisposable
	{
		#region Fields(DgnDb fields represented as metadata in DgnDb.)
		// available on Point, Polygon, PolyLine, and Annotations.
		public static string FIELD_Category = "Category";	//	string
		public static string FIELD_Color = "Color";			//	ulong
		public static string FIELD_Entity = "Entity";		//	int
		public static string FIELD_LineStyle = "LineStyle";	//	string
		public static string FIELD_LineWeight = "LineWeight";//	uint
		public static string FIELD_LineWidth = "LineWidth";	//	int
		public static string FIELD_Text = "Text";			//	string
		public static string ECINSTANCEID = "ECInstanceId";
		#endregion

		#region Public Methods
		/// <summary>
		/// Takes the native data source pointer; Dispose destroys it.
		/// </summary>
		internal unsafe DgnDbDataSource(NativeDataSource* nativeDatasource)
		{
			m_disposed = false;
			m_dgndbNative = nativeDatasource;
		}

		/// <summary>
		/// Occurs when the data source reports an issue.
		/// </summary>
		public event ReportIssueHandler ReportIssue
		{
			// The native listener is registered only on the first subscription. The delegate is
			// kept in a field so it stays reachable while native code may call it.
			add
			{
				unsafe
				{
					m_issueListener += value;
					//	Set the delegate for DgnDbConnection class if necessary.
					if (m_onReportErrorDelegate == null && m_issueListener != null)
					{
						m_onReportErrorDelegate = OnReportError;
						NativeDgnDbConnection.SetManyScanIssuesListener(m_dgndbNative, m_onReportErrorDelegate);
					}
				}
			}

			remove
			{
				// Removing a handler that was never added leaves the list unchanged. Native code
				// is told only when the list becomes empty.
				unsafe
				{
					//	Notify native code only when the last listener is removed.
					ReportIssueHandler event_ = (ReportIssueHandler)Delegate.Remove(m_issueListener, value);

					m_issueListener = event_;

					if ((null == event_) && (null != m_onReportErrorDelegate))
					{
						NativeDgnDbConnection.SetManyScanIssuesListener(m_dgndbNative, null);
						m_onReportErrorDelegate = null;
					}
				}
			}
		}
		#endregion

		#region Public Methods
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate",
	Justification = "Event is somewhat inappropriate for this use.")]
		public void raise_ReportIssue(IssueSeverity severity, string message)
		{
			// Does nothing when there are no listeners.
			if (null != m_issueListener)
				m_issueListener(severity, message);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasValidModel()
		{ unsafe { return NativeDgnDbDataSource.HasValidModel(m_dgndbNative); } }

		public ICADFileDataSet GetEntityDataIterator(CADEntityType entityType)
		{
			unsafe
			{
				// Entity types outside the four handled below return null.
				EntityDataIterator* iteratorNative =
					NativeDgnDbDataSource.GetEntityDataIterator(m_dgndbNative, (int)entityType);

				switch (entityType)
				{
					case CADEntityType.Point:
						return new DgnDbPointDataIterator(iteratorNative);

					case CADEntityType.Polyline:
						return new DgnDbPolylineDataIterator(iteratorNative);

					case CADEntityType.Area:
						return new DgnDbPolygonDataIterator(iteratorNative);

					case CADEntityType.Text:
						return new DgnDbTextDataIterator(iteratorNative);
				}
			}

			return null;
		}
		#endregion

		#region Public Methods
		public unsafe IList<ulong> GetClassIds()
		{
			// Skips class id 0, ids with no metadata and classes not reported as defined. count is
			// only a capacity hint, so the list may be shorter.
			int count = NativeECSqlMetaDataProvider.GetClassCount(this.SqlAccessor);

			ECClassMetaData* classMeta;

			var retVal = new List<ulong>(count);

			for (int iClass = 0; iClass < count; ++iClass)
			{
				ulong classId = NativeECSqlMetaDataProvider.GetClassIdAt(this.SqlAccessor, iClass);
				if (classId != 0)
				{
					classMeta = NativeECSqlMetaDataProvider.GetClassById(this.SqlAccessor, classId);
					if (classMeta != null && NativeECSqlMetaDataProvider.IsClassDefined(classMeta) != 0)
						retVal.Add(classId);
				}
			}

			return retVal;
		}

		public unsafe string GetClassName(ulong classId)
		{
			ECClassMetaData* classMeta = NativeECSqlMetaDataProvider.GetClassById(this.SqlAccessor, classId);

			// An unknown id yields an empty string, never null.
			return null == classMeta ? string.Empty : new string(NativeECSqlMetaDataProvider.GetClassName(classMeta));
		}

		/// <summary>
		/// Forget about changes since the last commit.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool AbandonChanges()
		{ unsafe { return NativeDgnDbDataSource.AbandonChanges(m_dgndbNative); } }
		#endregion

		#region Public Properties - Miscellaneous
		/// <summary>
		/// Return the filename of this .DGNDB.
		/// </summary>
		public string Filename
		{ get { unsafe { return new string(NativeDgnDbDataSource.GetFilename(m_dgndbNative)); } } }

		/// <summary>
		/// Return the name of the model-under-study within this .DGNDB.
		/// </summary>
		public string Modelname
		{ get { unsafe { return new string(NativeDgnDbDataSource.GetModelName(m_dgndbNative)); } } }

		public bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return NativeDgnDbDataSource.IsReadOnly(m_dgndbNative); } }
		}

		public bool IsOpen
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return NativeDgnDbDataSource.IsOpen(m_dgndbNative); } }
		}
		#endregion

		#region Public Properties - ICADDataSet properties
		/// <summary>
		/// Return the number of point objects = count of primary keys in point table.
		/// </summary>
		public int PointCount
		{ get { unsafe { return NativeDgnDbDataSource.GetPointCount(m_dgndbNative); } } }
		/// <summary>
		/// Return the number of line objects = count of primary keys in line table.
		/// </summary>
		public int LineCount
		{ get { unsafe { return NativeDgnDbDataSource.GetLineCount(m_dgndbNative); } } }
		/// <summary>
		/// Return the number of polygon objects = count of primary keys in polygon table.
		/// </summary>
		public int PolygonCount
		{ get { unsafe { return NativeDgnDbDataSource.GetPolygonCount(m_dgndbNative); } } }
		/// <summary>
		/// Return the number of annotation objects = count of primary keys in annoation table.
		/// </summary>
		public int AnnotationCount
		{ get { unsafe { return NativeDgnDbDataSource.GetAnnotationCount(m_dgndbNative); } } }

		/// <summary>
		/// When a line is also a polygon, with the same ID, then set this flag to true.
		/// </summary>
		public bool TreatClosedPolylinesAsPolygons
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return NativeDgnDbDataSource.IsTreatingClosedPolylinesAsPolygons(m_dgndbNative); } }

			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { NativeDgnDbDataSource.SetTreatClosedPolylinesAsPolygons(m_dgndbNative, value); } }
		}

		/// <summary>
		/// When a cell is encountered, should the cell origin be treated as a point?
		/// </summary>
		public bool TreatCellsAsPoints
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return NativeDgnDbDataSource.IsTreatingCellsAsPoints(m_dgndbNative); } }

			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { NativeDgnDbDataSource.SetTreatCellsAsPoints(m_dgndbNative, value); } }
		}

		/// <summary>
		/// Extent as a rectangle in coordinate space of model-under-study.
		/// </summary>
		public GeometryRectangle Extent
		{
			get
			{
				unsafe
				{
					double minx = NativeDgnDbDataSource.GetMinX(m_dgndbNative);
					double miny = NativeDgnDbDataSource.GetMinY(m_dgndbNative);
					double maxx = NativeDgnDbDataSource.GetMaxX(m_dgndbNative);
					double maxy = NativeDgnDbDataSource.GetMaxY(m_dgndbNative);

					return GeometryRectangle.FromLTRB(minx, miny, maxx, maxy);
				}
			}
		}

		/// <summary>
		/// Every DGNDB must save its data in meters.
		/// </summary>
		public Unit UnitOfLength
		{ get { return Unit.FromLabel(Dimension.Length, "m"); } }

		/// <summary>
		/// DGNDB user can select a different set of units when displaying and editing.
		/// </summary>
		public Unit DisplayUnitOfLength
		{ get { unsafe { return Unit.FromLabel(Dimension.Length, new string(NativeDgnDbDataSource.GetUnitOfLength(m_dgndbNative))); } } }
		#endregion

		#region Internal methods
		/// <summary>
		/// Null or empty labels return null without tracing. A label with no match is traced as an
		/// error and also returns null. Matching is case-sensitive.
		/// </summary>
		internal Unit GetUnitFromECUnitName(string unitLabel)
		{
			string[] substitutions;

			//	DgnDB stores unit name as strings like M, IN, FT etc. in the ECDefinition.
			Unit unit = null;

			if (string.IsNullOrEmpty(unitLabel))
				return null;

			unit = null;
			// unit is left null by a failed TryGetValue, so the error path returns null.
			if (!ECUnitNameToSyrofenUnitMap.TryGetValue(unitLabel, out unit))
			{
				substitutions = new string[] { unitLabel };
				string message = TextManager.Current["DgnDbMatchingUnitNotFound", substitutions];
				TraceLibrary.WriteLine(HmTraceLevel.Release, message);
			}

			return unit;
		}
		#endregion

		#region Internal methods; Called by data iterators.
		internal unsafe NativeSqlStatement* NewNativeSqlStatement()
		{ return NativeDgnDbDataSource.GetNewNativeSqlStatement(m_dgndbNative); }
		#endregion

		#region Private Methods
		/// <summary>
		/// Types not listed, including any added later natively, map to Object.
		/// </summary>
		private Type GetManagedDataType(PropertyDataType dataType)
		{
			Type returnType;
			switch (dataType)
			{
				case PropertyDataType.PropertyDataType_Bool:
					returnType = typeof(Boolean);
					break;

				case PropertyDataType.PropertyDataType_Int:
					returnType = typeof(Int32);
					break;

				case PropertyDataType.PropertyDataType_Long:
					returnType = typeof(Int64);
					break;

				case PropertyDataType.PropertyDataType_ULong:
					returnType = typeof(UInt64);
					break;

				case PropertyDataType.PropertyDataType_Double:
					returnType = typeof(Double);
					break;

				case PropertyDataType.PropertyDataType_String:
					returnType = typeof(String);
					break;

				case PropertyDataType.PropertyDataType_DateTime:
					returnType = typeof(DateTime);
					break;

				default:
					returnType = typeof(Object);
					break;
			}
			return returnType;
		}

		/// <summary>
		/// Handler for DgnDb issue events - issues sent via "trace".
		/// </summary>
		private unsafe void OnReportError(IssueSeverity severity, char* message)
		{
			// Copies the native text into a managed string before any handler runs, so handlers
			// never see the native pointer.
			string s = new string(message);
			if (null != m_issueListener)
				m_issueListener(severity, s);
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Both paths destroy the native handle. Nulling the pointer keeps repeated calls from
		/// destroying it twice, even on the path that leaves m_disposed unset.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				if (!m_disposed)
				{
					unsafe
					{
						if (null != m_dgndbNative)
						{
							NativeDgnDbDataSource.Destroy(m_dgndbNative);
							m_dgndbNative = null;
						}
					}
					m_disposed = true;
				}
			}
			else
			{
				unsafe
				{
					if (null != m_dgndbNative)
					{
						NativeDgnDbDataSource.Destroy(m_dgndbNative);
						m_dgndbNative = null;
					}
				}
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Provides access to the DgnDb via its SQL query method.
		/// </summary>
		private unsafe ECSqlAccessor* SqlAccessor
		{ get { return NativeDgnDbDataSource.GetSQLAccessor(m_dgndbNative); } }

		private IDictionary<string, Unit> ECUnitNameToSyrofenUnitMap
		{
			get
			{
				// Built once on first use. If several units share a BentleyName, the first wins
				// and each later one is traced as a warning.
				if (null == m_ecUnitNameToSyrofenUnitMap)
				{
					m_ecUnitNameToSyrofenUnitMap = new Dictionary<string, Unit>();
					Unit unit;
					foreach (UnitConversionManager.UnitIndex ui in Enum.GetValues(typeof(UnitConversionManager.UnitIndex)))
					{
						unit = UnitConversionManager.Current.UnitAt(ui);
						if (m_ecUnitNameToSyrofenUnitMap.ContainsKey(unit.BentleyName))
						{
							TraceLibrary.WriteLine(HmTraceLevel.Caution, "Non unique unit name: " +
								unit.BentleyName);
						}
						else
						{
							m_ecUnitNameToSyrofenUnitMap.Add(unit.BentleyName, unit);
						}
					}
				}
				return m_ecUnitNameToSyrofenUnitMap;
			}
		}
		#endregion

		#region Member variables
		private bool m_disposed;
		private unsafe NativeDataSource* m_dgndbNative;

		private IDictionary<string, Unit> m_ecUnitNameToSyrofenUnitMap;

		//	Listeners.
		private ReportIssueHandler m_issueListener;
		private OnReportErrorDelegate m_onReportErrorDelegate;
		#endregion

		/// <summary>
		/// Matches the native callback signature. The message arrives as a raw character pointer.
		/// </summary>
		private unsafe delegate void OnReportErrorDelegate(IssueSeverity severity, char* message);
	}
}
