namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml;
	using System.Resources;
	using Bentley.Exceptions;
	using Bentley.ECObjects;
	using Bentley.ECObjects.Schema;	
	using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Soap;

	/// <summary>
	/// A representation of the sdo_geor_sys.user_sdo_themes view. Each entry defines a theme defined
	/// over the enhanced content ECSchema.
	/// 
	/// The cache allows the querying of all themes of a particular type for a specific ECClass (qualified).
	/// Only ECProperties of a defined type can have themes of that type defined.
	/// </summary>
	[Serializable()]
	public sealed class ThemeCache : Dictionary<string, IDictionary<string,IList<Theme>>>, ISerializable
	{
		/// <summary>
		/// These shared instances are added to the appearance lists of every theme with a style
		/// column, so a change to one of them reaches every theme.
		/// </summary>
		static readonly private ThematicColumnInfo m_defaultStyleColor = new ThematicColumnInfo( ThematicColumnType.STYLE_COLOR);
		static readonly private ThematicColumnInfo m_defaultStyleTextureRef = new ThematicColumnInfo(ThematicColumnType.STYLE_TEXTURE_REFERENCE);
		static readonly private ThematicColumnInfo m_defaultStyleTextureCooords = new ThematicColumnInfo(ThematicColumnType.STYLE_TEXTURE_COORDS);

		/// <summary>
		/// The mapping from a table plus column name to a Theme and the associated origin of the color info
		/// </summary>
		private IDictionary<string, IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>>> m_columnToColumnDefinition;

		/// <summary>
		/// Get the column to theme instance link
		/// </summary>
		/// <returns>The ColumnToColumnDefinition.</returns>
		private IDictionary<string, IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>>> ColumnToColumnDefinition
		{
			get { return m_columnToColumnDefinition; }
		}

		/// <summary>
		/// initialize me
		/// </summary>
		public ThemeCache()
		{
			// The outer key is the upper-cased OWNER.BASETABLE, as built by GetTableKey; the
			// middle key is the column name as written in the theme XML, compared
			// case-sensitively.
			m_columnToColumnDefinition = new Dictionary<string, IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>>>();
		}

		/// <summary>
		/// associate all of the 'hidden' columns in a collection of table info entries
		/// </summary>
		/// <param name="tableList">a collection of IECTableInfo objects</param>
		public void Associate(ICollection tableList)
		{
			// Every entry must implement IECTableInfo, or the cast in the foreach throws
			// InvalidCastException.
			foreach (IECTableInfo tableInfo in tableList)
				Associate(tableInfo.TableName, tableInfo.Columns);
		}

		/// <summary>
		/// verify that the supplied columns (type IECColumnDefinition) are associated with any themes for this cache
		/// </summary>
		/// <param name="tableName">name of the table</param>
		/// <param name="columns">a collection of IECColumnDefinition objects</param>
		public void Associate(string tableName, ICollection columns)
		{
			// Only hidden columns that a theme style names are returned, so a table with none of
			// them ends here before the SQL expression is built.
			IDictionary<IECColumnDefinition, IDictionary<Theme, IList<ThematicColumnInfo>>> columnsToAssociate = GetColumnsToAssociate(columns);
			int count = columnsToAssociate.Count;
			if (count == 0)
				return;

			// One base expression serves every column of the table, and PopulateAssociations
			// derives each synthetic column's SQL from it.
			string baseIsRefExpression = ThematicValueIdentifier.BaseThematicValueSQLExpression(tableName, columns);
			foreach (KeyValuePair<IECColumnDefinition, IDictionary<Theme, IList<ThematicColumnInfo>> > entry in columnsToAssociate)
				PopulateAssociations(baseIsRefExpression, entry.Key as IECColumnInfo, entry.Value);
		}

		/// <summary>
		/// Get the hidden columns from a collection of columns
		/// </summary>
		/// <param name="columns">A collection of IECColumnInfo instances</param>
		/// <returns>A dictionary from column info definition to ColumnInfo-to-Theme associations</returns>
		private IDictionary<IECColumnDefinition, IDictionary<Theme, IList<ThematicColumnInfo>>> GetColumnsToAssociate(ICollection columns)
		{
			IDictionary<IECColumnDefinition, IDictionary<Theme, IList<ThematicColumnInfo>>> results = new Dictionary<IECColumnDefinition, IDictionary<Theme, IList<ThematicColumnInfo>>>();
			IDictionary<Theme, IList<ThematicColumnInfo>> mapping;
			// Every entry must be an IECColumnInfo; a column that is only an IECColumnDefinition
			// fails the cast.
			foreach (IECColumnInfo column in columns)
			{
				if (column.IsHidden)
				{
					// The lookup upper-cases column.TableName so that it matches the
					// upper-cased key that Add stored.
					mapping = GetThemeToColumnMapping(column.TableName.ToUpperInvariant(), column.ColumnName);
					if (null != mapping)
						results.Add(column, mapping);
				}
			}

			return results;
		}

		/// <summary>
		/// Create the association objects for the column to theme(s) mapping
		/// </summary>
		/// <param name="baseInstanceRefExpression">the 'video' name to be used when synthesizing a blob column (null if lookup table or not a blob)</param>
		/// <param name="column">the column info for the lookup/association column</param>
		/// <param name="mapping">the Theme to ColumnAssociation</param>
		private static void PopulateAssociations(string baseInstanceRefExpression, IECColumnInfo column, IDictionary<Theme, IList<ThematicColumnInfo>> mapping)
		{
			string columnName = column.ColumnName;
			ThematicColumnInfo appearanceColumn;
			ThematicColumnInfo syntheticColumn = null;
			ECRelationalDataTypes dataType = column.DataType;
			ICollection<Theme> themes = mapping.Keys;
			// The types of all themes' entries are OR-ed together, so the new column answers to
			// every feature any theme asked of it. For example, a colour entry and a texture
			// reference entry give STYLE_COLOR | STYLE_TEXTURE_REFERENCE.
			ThematicColumnType mergedAppearanceFeature = ThematicColumnType.NOT_SET;
			foreach (IList<ThematicColumnInfo> appearance in mapping.Values)
			{
				foreach (ThematicColumnInfo metadata in appearance)
					mergedAppearanceFeature |= metadata.ThematicColumnType;
			}

			// A binary column with a base expression gets two columns: the blob itself, typed
			// STYLE_TEXTURE_BINARY, and a VARCHAR2 expression column that carries the merged
			// features.
			if (null != baseInstanceRefExpression && ECRelationalDataTypes.RELDATATYPE_Binary == dataType)
			{
				appearanceColumn = CloneAsThematicColumnInfo(column, column.TableName, columnName, dataType, column.ElementType, column.ColumnType, themes, ThematicColumnType.STYLE_TEXTURE_BINARY, column.TypeForColumn);
				syntheticColumn = CloneAsThematicColumnInfo(column, string.Empty, ThematicValueIdentifier.CompleteThematicValueSQLExpression(baseInstanceRefExpression, columnName), ECRelationalDataTypes.RELDATATYPE_String, ECRelationalDataTypes.RELDATATYPE_Unknown, "VARCHAR2", themes, mergedAppearanceFeature, ECObjects.StringType);
			}
			else
			{
				appearanceColumn = CloneAsThematicColumnInfo(column, column.TableName, columnName, dataType, column.ElementType, column.ColumnType, themes, mergedAppearanceFeature, column.TypeForColumn);
			}
			int count = themes.Count;
			Theme[] themeArray = new Theme[count];
			// The keys are copied first because the loop below assigns mapping[theme], and
			// changing the dictionary while enumerating Keys would throw.
			themes.CopyTo(themeArray, 0);		// copy to a sequential array for easy iteration

			for (int themeIndex = 0; themeIndex < count; themeIndex++)
			{
				Theme theme = themeArray[themeIndex];
				IList<ThematicColumnInfo> appearance = new List<ThematicColumnInfo>();
				// The old list is replaced, not cleared, so the default entries collected by Add
				// are dropped from this mapping and only the new columns remain.
				mapping[theme] = appearance;		// don't use appearance since it may be in use
				appearance.Add(appearanceColumn);
				if (null != syntheticColumn)
					appearance.Add(syntheticColumn);

				IList<ThematicColumnInfo> appearances = theme.AssociatedColumns;
				if (null == appearances)
				{
					appearances = new List<ThematicColumnInfo>();
					theme.AssociatedColumns = appearances;
				}
				// The same column objects are shared by the mapping and every theme, so a later
				// change to one of them is seen everywhere.
				appearances.Add(appearanceColumn);
				if (null != syntheticColumn)
					appearances.Add(syntheticColumn);
			}
		}

		/// <summary>
		/// transform an existing ColumnInfo instance into an instance of ThematicColumnInfo
		/// </summary>
		/// <param name="column">The destination column</param>
		/// <param name="tableName">The origin table name</param>
		/// <param name="columnName">The origin column name</param>
		/// <param name="dataType">The data type of the origin column</param>
		/// <param name="elementType">The element type of the origin column</param>
		/// <param name="columnType">The Oracle type in which the origin column is stored</param>
		/// <param name="associatedThemes">The list of themes with which to associate this column</param>
		/// <param name="thematicColumnType">The type of the column</param>
		/// <param name="typeForColumn">The specific origin column type</param>
		/// <returns>The source object as an instance of ThematicColumnInfo</returns>
		private static ThematicColumnInfo CloneAsThematicColumnInfo(IECColumnInfo column, string tableName, string columnName, ECRelationalDataTypes dataType, ECRelationalDataTypes elementType, string columnType, ICollection<Theme> associatedThemes, ThematicColumnType thematicColumnType, IECType typeForColumn)
		{
			// Every column property is copied except the table name, column name, data types,
			// Oracle type and thematic type, which come from the arguments so the caller can
			// override them.
			ThematicColumnInfo columnInfo = new ThematicColumnInfo(tableName, columnName, dataType, elementType, columnType, thematicColumnType, associatedThemes);
			columnInfo.IsHidden = column.IsHidden;
			columnInfo.IsPartOfPrimaryKey = column.IsPartOfPrimaryKey;
			columnInfo.Nullable = column.Nullable;
			columnInfo.Editable = column.Editable;
			columnInfo.DefaultValue = column.DefaultValue;
			columnInfo.Length = column.Length;
			columnInfo.NumberOfSpatialDimensions = column.NumberOfSpatialDimensions;
			columnInfo.Precision = column.Precision;
			columnInfo.SampledTypeForColumn = column.SampledTypeForColumn;
			columnInfo.Scale = column.Scale;
			columnInfo.SRID = column.SRID;
			columnInfo.Tolerance = column.Tolerance;
			columnInfo.TypeForColumn = typeForColumn;

			return columnInfo;
		}

		/// <summary>
		/// verify that a table column is one of the columns used to define a theme
		/// </summary>
		/// <param name="qualifiedTableName">the table name (case sensitive)</param>
		/// <param name="columnName">the column name (case sensitive)</param>
		/// <param name="columnDefinition">a ThematicColumnInfo instance to associate with this theme, theme metadata or child theme</param>
		private bool AssociateColumn(string qualifiedTableName, string columnName, ThematicColumnInfo columnDefinition)
		{
			IDictionary<Theme, IList<ThematicColumnInfo>> mapping = GetThemeToColumnMapping(qualifiedTableName, columnName);
			if (null == mapping)
				return false;

			bool foundTheme = false;
			// All keys come from this same dictionary, so TryGetValue below always succeeds and
			// the new-list branch is never taken.
			foreach (Theme theme in mapping.Keys)
			{
				IList<ThematicColumnInfo> appearance;
				if (!mapping.TryGetValue(theme, out appearance))
					appearance = new List<ThematicColumnInfo>();
				appearance.Add(columnDefinition);

				IList<ThematicColumnInfo> appearances = theme.AssociatedColumns;
				if (null == appearances)
				{
					appearances = new List<ThematicColumnInfo>();
					theme.AssociatedColumns = appearances;
				}
				appearances.Add(columnDefinition);
				foundTheme = true;
			}

			return foundTheme;
		}

		private bool AssociateColumn(ThematicColumnInfo columnDefinition)
		{
			return this.AssociateColumn(columnDefinition.TableName, columnDefinition.ColumnName, columnDefinition);
		}

		/// <summary>
		/// add a theme instance to the cache
		/// </summary>
		/// <param name="theme">the Theme instance</param>
		public void Add(Theme theme)
		{
			// Themes are grouped first by upper-cased OWNER.BASETABLE, then by theme column as
			// given, case-sensitively.
			string qualifiedTableName = GetTableKey(theme);
			IDictionary<string, IList<Theme>> tableEntries = null;
			if (!TryGetValue(qualifiedTableName, out tableEntries))
			{
				tableEntries = new Dictionary<string, IList<Theme>>();
				base.Add(qualifiedTableName, tableEntries);
			}

			IList<Theme> themes = null;
			string themeColumn = theme.ThemeColumn;
			if (!tableEntries.TryGetValue(themeColumn, out themes))
			{
				themes = new List<Theme>();
				tableEntries.Add(themeColumn, themes);
			}
			// Duplicates are not checked, so adding the same theme twice lists it twice, and
			// AddThemeColumns then throws for that column.
			themes.Add(theme);

			ThemeStyle style = theme.Style;
			if (null != style)
			{
				// The style's column names are registered with the shared default infos, so
				// Associate can find these columns later by table and column name.
				AddAppearanceColumn(theme, qualifiedTableName, style.ColorColumnName, m_defaultStyleColor);
				AddAppearanceColumn(theme, qualifiedTableName, style.TextureColumnName, m_defaultStyleTextureRef);
				AddAppearanceColumn(theme, qualifiedTableName, style.TextureCoordinatesColumnName, m_defaultStyleTextureCooords);
			}
		}

		/// <summary>
		/// Get the case sensitive table key, given a theme instance. The owner and base table name of the theme cannot be null.
		/// </summary>
		/// <param name="theme">the sdo_geor theme</param>
		/// <returns>the qualified key for the theme's base table</returns>
		private static string GetTableKey(Theme theme)
		{
			// Upper-casing makes lookups ignore the case of owner and table; for example owner
			// "gis" and table "Roads" give "GIS.ROADS".
			return string.Concat(theme.Owner, ".", theme.BaseTable).ToUpperInvariant();
		}

		/// <summary>
		/// Add the columns referenced by the default theme style, if any
		/// </summary>
		/// <param name="theme">the Theme instance</param>
		/// <param name="tableName">The target tableName (case sensitive)</param>
		/// <param name="columnName">The target columnName (case sensitive)</param>
		/// <param name="defaultInfo">The default definition</param>
		private void AddAppearanceColumn(Theme theme, string tableName, string columnName, ThematicColumnInfo defaultInfo)
		{
			// A style with no such column passes null, and nothing is registered.
			if (null != columnName)
			{
				IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>> columnAppearance = null;
				if (!m_columnToColumnDefinition.TryGetValue(tableName, out columnAppearance))
				{
					columnAppearance = new Dictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>>();
					m_columnToColumnDefinition.Add(tableName, columnAppearance);
				}

				IDictionary<Theme, IList<ThematicColumnInfo>> mapping = null;
				if (!columnAppearance.TryGetValue(columnName, out mapping))
				{
					mapping = new Dictionary<Theme, IList<ThematicColumnInfo>>();
					columnAppearance.Add(columnName, mapping);
				}

				IList<ThematicColumnInfo> appearance;
				if (!mapping.TryGetValue(theme, out appearance))
				{
					appearance = new List<ThematicColumnInfo>();
					mapping.Add(theme, appearance);
				}
				appearance.Add(defaultInfo);
			}
		}

		/// <summary>
		/// Add the thematic columns of the themes defined over the geometry columns of a table to a column list
		/// </summary>
		/// <param name="columns">the query columns (IECColumnDefinition instances); thematic columns are appended to it</param>
		/// <param name="tableName">the table whose geometry columns are considered</param>
		/// <param name="addAppearanceColumns">add the color columns</param>
		/// <param name="addTextureReferenceColumns">add the texture reference columns</param>
		/// <param name="addTextureBitmapColumns">add the texture binary columns</param>
		/// <param name="addTextureCoordinatesColumns">add the texture coordinate columns</param>
		/// <returns>the number of columns added</returns>
		public int AddThemeColumns(IList columns, string tableName, bool addAppearanceColumns, bool addTextureReferenceColumns, bool addTextureBitmapColumns, bool addTextureCoordinatesColumns)
		{
			// When no feature is asked for, the method returns at once without scanning columns.
			if (!addAppearanceColumns && !addTextureReferenceColumns && !addTextureBitmapColumns && !addTextureCoordinatesColumns)
				return 0;

			int addedColumns = 0;
			// Geometry columns are gathered into a separate list first because new columns are
			// appended to the same list while the loop runs.
			IList<IECColumnDefinition> geometryColumns = new List<IECColumnDefinition>();
			foreach (IECColumnDefinition column in columns)
			{
				if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType && column.TableName == tableName)
					geometryColumns.Add(column);
			}

			foreach (IECColumnDefinition column in geometryColumns)
			{
				// The column's TableName must already be owner-qualified, or it will never match a
				// key built by GetTableKey.
				string qualifiedTableName = column.TableName.ToUpperInvariant();
				IDictionary<string, IList<Theme>> tableEntries;
				if (!TryGetValue(qualifiedTableName, out tableEntries))
					continue;

				string columnName = column.ColumnName;
				IList<Theme> themes;
				if (!tableEntries.TryGetValue(columnName, out themes))
					continue;

				// Exactly one theme is allowed per geometry column; two or more fail the whole
				// call.
				if (themes.Count > 1)
					throw ThrowingPolicy.Apply(new UserFriendlyException(string.Format(Theme.StringResourceManager.GetString("TOO_MANY_THEMES"), columnName, qualifiedTableName)));

				foreach (Theme theme in themes)
					addedColumns += AddColumnsForTheme(theme, columns, addAppearanceColumns, addTextureReferenceColumns, addTextureBitmapColumns, addTextureCoordinatesColumns);
			}

			return addedColumns;
		}

		/// <summary>
		/// Add the requested thematic columns of a single theme to a column list
		/// </summary>
		/// <returns>the number of columns added</returns>
		private int AddColumnsForTheme(Theme theme, IList columns, bool addAppearanceColumns, bool addTextureReferenceColumns, bool addTextureBitmapColumns, bool addTextureCoordinatesColumns)
		{
			string qualifiedTableName = GetTableKey(theme);
			IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>> columnAppearance;
			if (!ColumnToColumnDefinition.TryGetValue(qualifiedTableName, out columnAppearance))
				return 0;

			// Each true flag adds one bit, and a column is returned when any of its bits matches.
			ThematicColumnType mask = ThematicColumnType.NOT_SET;
			if (addTextureReferenceColumns)
				mask |= ThematicColumnType.STYLE_TEXTURE_REFERENCE;
			if (addTextureBitmapColumns)
				mask |= ThematicColumnType.STYLE_TEXTURE_BINARY;
			if (addTextureCoordinatesColumns)
				mask |= ThematicColumnType.STYLE_TEXTURE_COORDS;
			if (addAppearanceColumns)
				mask |= ThematicColumnType.STYLE_COLOR;

			return MergeAppearanceColumn(columns, columnAppearance, theme, mask);
		}

		/// <summary>
		/// Append the theme's associated columns matching the mask to the query columns
		/// </summary>
		/// <returns>the number of columns added</returns>
		private static int MergeAppearanceColumn(IList queryColumns, IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>> appearanceColumns, Theme theme, ThematicColumnType mask)
		{
			IList<ThematicColumnInfo> associatedColumns = theme.AssociatedColumns;
			if (null == associatedColumns)
				return 0;

			int addedColumns = 0;
			foreach (ThematicColumnInfo column in associatedColumns)
			{
				// A merged synthetic column is added once, even if more than one of its features
				// was asked for.
				if ((column.ThematicColumnType & mask) != 0)
				{
					queryColumns.Add(column);
					addedColumns++;
				}
			}

			return addedColumns;
		}

		/// <summary>
		/// Get the themes that use a column of a table
		/// </summary>
		/// <param name="key">the qualified table name</param>
		/// <param name="columnName">the column name (case sensitive)</param>
		/// <returns>the themes, or null if none</returns>
		public ICollection<Theme> ThemesForColumn(string key, string columnName)
		{
			// Only the table name is upper-cased; the column name must match in case.
			IDictionary<Theme, IList<ThematicColumnInfo>> mapping = GetThemeToColumnMapping(key.ToUpperInvariant(), columnName);
			if (null == mapping)
				return null;

			return mapping.Keys;
		}

		/// <summary>
		/// Get the Theme to column association of a table column
		/// </summary>
		/// <param name="key">the qualified table name</param>
		/// <param name="columnName">the column name (case sensitive)</param>
		/// <returns>the mapping, or null if none</returns>
		private IDictionary<Theme, IList<ThematicColumnInfo>> GetThemeToColumnMapping(string key, string columnName)
		{
			IDictionary<string, IDictionary<Theme, IList<ThematicColumnInfo>>> columnAppearance;
			if (!ColumnToColumnDefinition.TryGetValue(key, out columnAppearance))
				return null;

			IDictionary<Theme, IList<ThematicColumnInfo>> mapping;
			if (!columnAppearance.TryGetValue(columnName, out mapping))
				return null;

			return mapping;
		}

		/// <summary>
		/// ThemeCache serializing
		/// </summary>
		/// <param name="info">unused</param>
		/// <param name="context">unused</param>
		internal ThemeCache(SerializationInfo info, StreamingContext context)
		{
			// The cache can only be serialized, one way, as XML; deserializing it always throws.
			throw new NotImplementedException("ThemeCache not deserializable.");
		}

		private static void Serialize(Theme themeToTest, XmlTextWriter writer)
		{
			IFormatter formatter = new SoapFormatter();
			MemoryStream stream = new MemoryStream();
			// Each theme is written as escaped SOAP text inside the entry element, not as child
			// elements.
			formatter.Serialize(stream, themeToTest);
			stream.Flush();
			stream.Seek(0, SeekOrigin.Begin);
			StreamReader reader = new StreamReader(stream);
			writer.WriteString(reader.ReadToEnd());
		}

		/// <summary>
		/// A simple XML serialization of the cache
		/// </summary>
		/// <param name="info">to serialize</param>
		/// <param name="context">not used</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			StringWriter writer = new StringWriter();
			XmlTextWriter xmlWriter = new XmlTextWriter(writer);
			xmlWriter.WriteStartElement("dictionary");

			foreach (KeyValuePair<string, IDictionary<string,IList<Theme>>> table in this)
			{
				xmlWriter.WriteStartElement("table");
				xmlWriter.WriteAttributeString("name", table.Key);	

				foreach (KeyValuePair<string, IList<Theme>> themes in table.Value)
				{
					xmlWriter.WriteStartElement("entry");
					xmlWriter.WriteAttributeString("key", themes.Key);

					foreach (Theme theme in themes.Value)
						Serialize(theme, xmlWriter);

					// closing entry element
					xmlWriter.WriteEndElement();
				}

				// closing table element
				xmlWriter.WriteEndElement();	
			}

			//closing dictionary document element
			xmlWriter.WriteEndElement();

			// The whole cache is stored as one string value named "cache".
			info.AddValue("cache", writer.ToString());
		}
	}
}
