using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.TopologyPosting;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

using Bentley.Ogc.Geometry;

using Bentley.Geospatial.Support;
using Bentley.Exceptions;

#pragma warning disable 436, 1570, 1591

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	/// <summary>
	///  Column and table mapping info for ECDb
	/// </summary>
	public class ECDbMappingInfo
	{
		private string  m_tableName;
		private string  m_columnName;
		private bool    m_isSingleton;
		private bool    m_isObjectKey;
		private bool    m_isContainerKey;
		private bool    m_isClassKey;
		private bool    m_isSpatial;
		private bool    m_isFeature;
		private bool    m_isComponent;
		private bool    m_isView;
		private bool    m_isHidden;
		private bool    m_allowNonPlanar;
		private bool    m_isHorizontal;
		private double  m_tablePriority;
		private string  m_rotationColumnName;
		private string  m_xScaleColumnName;
		private string  m_yScaleColumnName;
		private string  m_rotationColumnUnits;
		private string  m_temporalSupport;
		private string  m_elementType;
		private string  m_columnType;
		private bool    m_useCompositeSurface;
		/// <summary>
		/// Left at zero by both constructors until SpatialReferenceID is assigned.
		/// </summary>
		private int     m_srid;

		/// <summary> Name of the table where data is stored </summary>
		public string  TableName
		{ get {return m_tableName;} set {m_tableName = value;} }

		/// <summary> Name of the column that the value is in </summary>
		public string ColumnName { get { return m_columnName; } set { m_columnName = value; } }

		/// <summary> Whether the column stores temporal information </summary>
		public string TemporalSupport { get { return m_temporalSupport; } set { m_temporalSupport = value; } }

		/// <summary> 
		/// Name of the column this column expects to be its positioning matrix's rotation (or unit x axis)
		/// this requires geometry string storage for reassembly (e.g. EC_EXTRACT_GSTRING)
		/// </summary>
		public string RotationColumnName { get { return m_rotationColumnName; } set { m_rotationColumnName = value; } }

		/// <summary> 
		/// Name of the column this column expects to be its default positioning matrix's x scale factor
		/// this requires geometry string storage for reassembly (e.g. EC_EXTRACT_GSTRING)
		/// </summary>
		public string XScaleColumnName { get { return m_xScaleColumnName; } set { m_xScaleColumnName = value; } }

		/// <summary> 
		/// Name of the column this column expects to be its default positioning matrix's y scale factor
		/// this requires geometry string storage for reassembly (e.g. EC_EXTRACT_GSTRING)
		/// </summary>
		public string YScaleColumnName { get { return m_yScaleColumnName; } set { m_yScaleColumnName = value; } }

		/// <summary> 
		/// If this column stores a positioning matrix's rotation (or unit x axis)
		/// this identifies its units type (e.g. "Angle.Degrees")
		/// this is used for assembling the rotation correctly since it may be stored
		/// with different units than the value that handled the assembly
		/// </summary>
		public  string  RotationColumnUnits
		{ get {return m_rotationColumnUnits;} set {m_rotationColumnUnits = value;} }

		/// <summary> whether value is singleton or array member </summary>
		public  bool    IsSingleton
		{ get { return m_isSingleton; } set { m_isSingleton = value; } }

		/// <summary> whether this is a view of the table </summary>
		public bool IsView
		{ get { return m_isView; } set { m_isView = value; } }

		/// <summary> whether the data itself (not a ref) is the object's key </summary>
		public bool IsObjectKey
		{ get { return m_isObjectKey; } set { m_isObjectKey = value; } }

		/// <summary> whether the data itself (not a ref) is the object's folder's key </summary>
		public bool IsContainerKey
		{ get { return m_isContainerKey; } set { m_isContainerKey = value; } }

		/// <summary> whether the data itself (not a ref) is the object's class's key </summary>
		public bool IsClassKey
		{ get { return m_isClassKey; } set { m_isClassKey = value; } }

		/// <summary> whether the data is spatial data to be used for spatial indexing </summary>
		public bool IsSpatial
		{ get { return m_isSpatial; } set { m_isSpatial = value; } }

		/// <summary> whether the column is hidden </summary>
		public bool IsHidden
		{ get { return m_isHidden; } set { m_isHidden = value; } }

		/// <summary> EPSG OGC SpatialReferenceID. </summary>
		public int SpatialReferenceID
		{ get { return m_srid; } set { m_srid = value; } }

		/// <summary> whether the geometry is allowed to not be planar (for triangulation from ECGeometry into SDO storage) </summary>
		public bool AllowNonPlanar
		{ get { return m_allowNonPlanar; } set { m_allowNonPlanar = value; } }

		/// <summary> whether the geometry is horizontal </summary>
		public bool IsHorizontal
		{ get { return m_isHorizontal; } set { m_isHorizontal = value; } }

		/// <summary> whether the data is a feature </summary>
		public bool IsFeature
		{ get { return m_isFeature; } set { m_isFeature = value; } }

		/// <summary> whether the data is a component </summary>
		public bool IsComponent
		{ get { return m_isComponent; } set { m_isComponent = value; } }

		/// <summary> priority of the table the rows are stored in </summary>
		public double TablePriority
		{ get { return m_tablePriority; } set { m_tablePriority = value; } }

		/// <summary> If the object is an element or geometry (not having started out as triangle soup in ECGeometry) then use CompositeSurfaces to store the Component Elements in a SDO row </summary>
		public bool UseCompositeSurface
		{ get { return m_useCompositeSurface; } set { m_useCompositeSurface = value; } }

		/// <summary> Specifies if this is an element or component geometry.  Used for validation purposes </summary>
		public string ElementType
		{ get { return m_elementType; } set { m_elementType = value; } }

		/// <summary> Specifies if this is an effective or historical column (or if this is a view, main or historical).  Used for validation purposes </summary>
		public string ColumnType
		{ get { return m_columnType; } set { m_columnType = value; } }

		/// <summary> Constructor </summary>
		public ECDbMappingInfo()
		{
			// A default instance maps to no table or column, is a single value rather than an
			// array member, carries no key, spatial or geometry flags, and has table priority 1.0.
			m_tableName = string.Empty;
			m_columnName = string.Empty;
			// Only IsSingleton starts true, so a mapping counts as one value per row unless a
			// caller marks it as an array member.
			m_isSingleton      = true;
			m_isView           = false;
			m_isObjectKey      = false;
			m_isContainerKey   = false;
			m_isClassKey       = false;
			m_isSpatial        = false;
			m_isFeature        = false;
			m_isComponent      = false;
			m_isHorizontal	   = false;
			m_allowNonPlanar   = false;
			m_useCompositeSurface = false;
			// Priority starts at 1.0 rather than zero, so an unset mapping still holds a nonzero
			// table priority.
			m_tablePriority    = 1.0;
			// Rotation, scale and unit column names start empty rather than null, so callers can
			// test for an unset column with an empty-string check.
			m_rotationColumnName  = string.Empty;
			m_xScaleColumnName    = string.Empty;
			m_yScaleColumnName    = string.Empty;
			m_rotationColumnUnits = string.Empty;
			m_elementType = string.Empty;
			m_columnType = string.Empty;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="template">an element to copy information from</param>
		public ECDbMappingInfo(ECDbMappingInfo template)
		{
			// Every field except IsHidden, TemporalSupport and SpatialReferenceID is copied from
			// the template, and a null template throws NullReferenceException.
			m_tableName              = template.TableName;
			m_columnName             = template.ColumnName;
			m_isSingleton            = template.IsSingleton;
			m_isView                 = template.IsView;
			m_isObjectKey            = template.IsObjectKey;
			m_isContainerKey         = template.IsContainerKey;
			m_isClassKey             = template.IsClassKey;
			m_isSpatial              = template.IsSpatial;
			m_allowNonPlanar         = template.AllowNonPlanar;
			m_isHorizontal           = template.IsHorizontal;
			m_isFeature              = template.IsFeature;
			m_isComponent            = template.IsComponent;
			m_useCompositeSurface    = template.UseCompositeSurface;
			m_tablePriority          = template.TablePriority;
			m_rotationColumnName     = template.RotationColumnName;
			m_xScaleColumnName       = template.XScaleColumnName;
			m_yScaleColumnName       = template.YScaleColumnName;
			m_rotationColumnUnits    = template.RotationColumnUnits;
			// The template's element and column types are read through its private fields; these,
			// like the other strings, are shared references rather than copies.
			m_elementType            = template.m_elementType;
			m_columnType             = template.m_columnType;
		}
	}
}
