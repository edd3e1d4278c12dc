/*
 * Holds the per-property data used to build the SQL/PLSQL table mapping and query. An abstract
 * base keeps the property name, table, table priority, singleton flag, context and a joined flag.
 * A primitive subclass adds a column name, key and geometry flags, and relational types. A
 * structure subclass adds a dictionary that callers fill. Callers can tell the two kinds apart
 * through the virtual IsPrimitive flag instead of testing types.
 */
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.SelectionCriteria;

using System.Collections;
using Bentley.ECObjects.Schema;

#pragma warning disable 436, 1570, 1591

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	/// <summary>
	/// This class aggregates the needed information to 
	/// generate the SQL/PLSQL for the table mapping
	/// and query
	/// </summary>
	internal abstract class ECDbPropertyWithInstructions
	{
		private string m_propertyName;
		private string m_tableName;
		private double m_tablePriority;
		private bool m_isSingleton;
		private bool m_isJoined;
		private ECPropertyContext m_context;

		/// <summary>
		/// The base answers false. The primitive subclass overrides it to true, and the structure
		/// subclass overrides it to false explicitly, so only primitive entries report true.
		/// </summary>
		public virtual bool IsPrimitive { get { return false; } }
		/// <summary>
		/// Virtual and settable so the join state can be changed after construction. The
		/// constructor always starts it as false.
		/// </summary>
		public virtual bool IsJoined { get { return m_isJoined; } set { m_isJoined = value; } }

		/// <summary>
		/// PropertyName, TableName, IsSingleton and Context are fixed once the constructor runs.
		/// Only TablePriority and IsJoined can change afterwards.
		/// </summary>
		public string PropertyName { get { return m_propertyName; } }
		public string TableName { get { return m_tableName; } }
		public double TablePriority { get { return m_tablePriority; } set { m_tablePriority = value; } }
		public bool IsSingleton { get { return m_isSingleton; } }
		public ECPropertyContext Context { get { return m_context; } }

		/// <summary>
		/// Stores every argument as given, with no checks, so null names or a null context are
		/// accepted and passed on.
		/// </summary>
		public ECDbPropertyWithInstructions
		(
            string          propertyName,
			string			tableName,
			double			tablePriority,
			bool			isSingleton,
			ECPropertyContext		context
		)
		{
			m_propertyName  = propertyName;
			m_tableName     = tableName;
			m_tablePriority = tablePriority;
			m_isSingleton   = isSingleton;
			m_context       = context;
			m_isJoined      = false;
		}
	}

	/// <summary>
	/// This derived class aggregates the needed information to 
	/// generate the SQL/PLSQL for the table mapping   of a 
	/// single primitive data type (points, strings, etc.)
	/// </summary>
	internal class ECDbPrimitivePropertyWithInstructions : ECDbPropertyWithInstructions
	{
		private string  m_columnName;
		private bool    m_isObjectKey;
		private bool    m_isContainerKey;
		private bool    m_isClassKey;
		private bool    m_isSpatial;
		private bool    m_isHidden;
		private bool    m_isFeature;
		private bool    m_isComponent;
		private bool    m_useCompositeSurface;
		private bool    m_allowNonPlanar;
		private bool    m_isHorizontal;
		/// <summary>
		/// Both the relational data type and the element type use the ECRelationalDataTypes enum.
		/// Here the element type is an enum value rather than a string.
		/// </summary>
		private ECRelationalDataTypes m_relationalDataType;
		private ECRelationalDataTypes m_elementType;
		private string m_columnType;

		private string  m_units;

		public override bool IsPrimitive       { get { return true; } }
		public          string ColumnName     { get { return m_columnName;  } }
		/// <summary>
		/// Of the primitive settings, only IsObjectKey, IsContainerKey, AllowNonPlanar,
		/// IsHorizontal and Units have setters. Every other flag is fixed by the constructor.
		/// </summary>
		public          bool   IsObjectKey     { get { return m_isObjectKey; } set { m_isObjectKey = value; } }
		public          bool   IsContainerKey  { get { return m_isContainerKey; } set { m_isContainerKey = value; } }
		public          bool   IsClassKey      { get { return m_isClassKey; } }
		public          bool   IsSpatial       { get { return m_isSpatial; } }
		public          bool   IsHidden        { get { return m_isHidden; } }
		public          bool   IsFeature       { get { return m_isFeature; } }
		public          bool   IsComponent     { get { return m_isComponent; } }
		public          bool   UseCompositeSurface { get { return m_useCompositeSurface; } }
		public          bool   AllowNonPlanar  { get { return m_allowNonPlanar; } set { m_allowNonPlanar = value; } }
		public          bool   IsHorizontal  { get { return m_isHorizontal; } set { m_isHorizontal = value; } }
		public          ECRelationalDataTypes RelationalDataType  { get { return m_relationalDataType; } }
		public          ECRelationalDataTypes ElementType  { get { return m_elementType; } }
		public          string ColumnType  { get { return m_columnType; } }

		public          string Units           { get { return m_units; } set { m_units = value; } }

		/// <summary>
		/// This constructor has no parameters for allowNonPlanar, isHorizontal or units. Those
		/// start as false, false and an empty string, and must be set through their properties
		/// after construction if needed.
		/// </summary>
		public ECDbPrimitivePropertyWithInstructions
		(
            string      propertyName,
			string		tableName,
			double		tablePriority,
			bool		isSingleton,
			ECPropertyContext	context,
			string		columnName,
			bool        isObjectKey,
			bool        isContainerKey,
			bool        isClassKey,
			bool        isSpatial,
			bool        isHidden,
            bool        isFeature,
			bool        isComponent,
			bool        useCompositeSurface,
			ECRelationalDataTypes relationalDataType,
			ECRelationalDataTypes elementType,
			string columnType
		) : base(propertyName, tableName, tablePriority, isSingleton, context)
		{
			m_columnName    = columnName;
			m_isObjectKey   = isObjectKey;
			m_isContainerKey = isContainerKey;
			m_isClassKey    = isClassKey;
			m_isSpatial     = isSpatial;
			m_isFeature     = isFeature;
			m_isHidden      = isHidden;
			m_isComponent   = isComponent;
			m_useCompositeSurface = useCompositeSurface;
			m_relationalDataType = relationalDataType;
			m_elementType   = elementType;
			m_columnType    = columnType;
			// Units starts empty rather than null, so callers can read it without a null check
			// even when no units were ever assigned.
			m_units         = string.Empty;
			m_allowNonPlanar = false;
			m_isHorizontal = false;
		}

	}

	/// <summary>
	/// This derived class aggregates the needed information to 
	/// generate the SQL/PLSQL for the table mapping   of 
	/// structure data type 
	/// </summary>
	internal class ECDbStructurePropertyWithInstructions : ECDbPropertyWithInstructions
	{
		/// <summary>
		/// Typed as the non-generic IDictionary, so keys and values are plain objects and callers
		/// must cast whatever they read back.
		/// </summary>
		private IDictionary			m_properties;

		public override bool IsPrimitive { get { return false; } }
		public          IDictionary		Properties { get { return m_properties; } }

		public ECDbStructurePropertyWithInstructions
		(
            string          propertyName,
			string			tableName,
			double			tablePriority,
			bool			isSingleton,
			ECPropertyContext		context
		) : base(propertyName, tableName, tablePriority, isSingleton, context)
		{
			// Created empty, and the Properties getter returns this same instance, so callers add
			// entries to it directly. Hashtable throws on a null key and on a duplicate key passed
			// to Add.
			m_properties = new Hashtable();
		}
	}
}
