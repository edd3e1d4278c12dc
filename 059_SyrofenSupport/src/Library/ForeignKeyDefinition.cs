using System.Text.RegularExpressions;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// A foreign key definition.
	/// </summary>
	/// <example>
	/// ALTER TABLE `FACILITY` ADD CONSTRAINT `FACILITYTYPE_FACILITY_FK` FOREIGN KEY (
	///		`ID_FACILITYTYPE`
	///	)
	///	REFERENCES `FACILITYTYPE` (
	///		`ID`
	///	)
	///	ON DELETE SET NULL ;
	/// </example>
	public class ForeignKeyDefinition : IConstraintDefinition
	{
		/// <summary>
		/// Foreign key pattern.
		/// </summary>
		private static readonly string FOREIGN_KEY_PATTERN =
			@"
			\s*alter\s+table\s+`(.+)`\s+
				add\s+constraint\s+`(.+)`\s+foreign\s+key\s*\(\s*
					`(.+)`\s*\)\s*
				references\s+`(.+)`\s*\(\s*
					`(.+)`\s*\)\s*
				(?:on\s+(?:delete|update)\s+(?:set\s+null|set\s+default|cascade|restrict|no\s+action)\s*)*
				;\s*
			";



		//////////////////////////////////////////////////////////////////////
		// Static methods.
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// / Parse a foreign key definition.
		/// </summary>
		/// <param name="astringSql">SQL string.</param>
		/// <returns></returns>
		public static ForeignKeyDefinition FromString( string astringSql )
		{
			// With IgnorePatternWhitespace the line breaks and indents in the pattern are ignored,
			// so whitespace in the SQL is matched only by \s.
			Regex regex = new Regex( FOREIGN_KEY_PATTERN, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace );

			Match match = regex.Match( astringSql );
			if( !match.Success )
				return null;

			// Group 1 is the altered table, the foreign side, and group 4 is the referenced table,
			// the primary side. For the example this gives name FACILITYTYPE_FACILITY_FK, primary
			// FACILITYTYPE.ID and foreign FACILITY.ID_FACILITYTYPE.
			return new ForeignKeyDefinition( match.Groups[ 2 ].Value, match.Groups[ 4 ].Value, match.Groups[ 5 ].Value, match.Groups[ 1 ].Value, match.Groups[ 3 ].Value );
		}




		//////////////////////////////////////////////////////////////////////
		// Data
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Foreign key constraint name.
		/// </summary>
		private string m_stringName;

		/// <summary>
		/// Primary table name.
		/// </summary>
		private string m_stringTablePrimary;

		/// <summary>
		/// Primary field name.
		/// </summary>
		private string m_stringFieldPrimary;

		/// <summary>
		/// Foreign table name.
		/// </summary>
		private string m_stringTableForeign;

		/// <summary>
		/// Foreign field name.
		/// </summary>
		private string m_stringFieldForeign;



		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Initializes an instance of a foreign key definition.
		/// </summary>
		/// <param name="asName">Identifier.</param>
		/// <param name="asTablePrimary">Primary table name.</param>
		/// <param name="asFieldPrimary">Primary field name.</param>
		/// <param name="asTableForeign">Foreign table name.</param>
		/// <param name="asFieldForeign">Foreign field name.</param>
		public ForeignKeyDefinition( string asName, string asTablePrimary, string asFieldPrimary, string asTableForeign, string asFieldForeign )
		{
			this.m_stringName = asName;
			this.m_stringTablePrimary = asTablePrimary;
			this.m_stringFieldPrimary = asFieldPrimary;
			this.m_stringTableForeign = asTableForeign;
			this.m_stringFieldForeign = asFieldForeign;
		}



		//////////////////////////////////////////////////////////////////////
		// Properties
		//////////////////////////////////////////////////////////////////////
		
		/// <summary>
		/// / Gets the identifier.
		/// </summary>
		public string Name
		{
			get
			{
				return this.m_stringName;
			}
		}
	
		/// <summary>
		/// / Gets the primary table name.
		/// </summary>
		public string PrimaryTable
		{
			get
			{
				return this.m_stringTablePrimary;
			}
		}

		/// <summary>
		/// / Gets the primary field name.
		/// </summary>
		public string PrimaryField
		{
			get
			{
				return this.m_stringFieldPrimary;
			}
		}

		/// <summary>
		/// / Gets the foreign table name.
		/// </summary>
		public string ForeignTable
		{
			get
			{
				return this.m_stringTableForeign;
			}
		}

		/// <summary>
		/// / Gets the foreign field name.
		/// </summary>
		public string ForeignField
		{
			get
			{
				return this.m_stringFieldForeign;
			}
		}

	}
	// end ForeignKeyDefinition
}
// end namespace Syrofen.Support.Library
