// Stand-in for the DAO engine's SQL (outside code): Jet's data-definition statements change the
// schema that the engine keeps (and the working store's tables); Jet's query syntax is put in the
// form that the working store (SQLite) runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace DAO
{
	internal static class JetDdl
	{
		private const string Name = @"(?:\[([^\]]+)\]|`([^`]+)`|([\w]+))";
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		private static string Id(Match m, int first)
		{
			for (int g = first; g < first + 3; g++)
				if (m.Groups[g].Success) return m.Groups[g].Value;
			return null;
		}

		private static List<string> Names(string list)
		{
			List<string> names = new List<string>();
			foreach (string item in Split(list))
			{
				Match m = Regex.Match(item.Trim(), "^" + Name, Options);
				if (m.Success) names.Add(Id(m, 1));
			}
			return names;
		}

		/// <summary>
		/// The items of a list, split at the commas outside parentheses and quotes.
		/// </summary>
		internal static List<string> Split(string list)
		{
			List<string> items = new List<string>();
			int depth = 0, start = 0;
			char quote = '\0';
			for (int i = 0; i < list.Length; i++)
			{
				char c = list[i];
				if (quote != '\0') { if (c == quote || (quote == '[' && c == ']')) quote = '\0'; continue; }
				if (c == '\'' || c == '"' || c == '`' || c == '[') quote = c;
				else if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0) { items.Add(list.Substring(start, i - start)); start = i + 1; }
			}
			items.Add(list.Substring(start));
			return items;
		}

		/// <summary>
		/// Runs a data-definition statement; false when the statement is none.
		/// </summary>
		public static bool Execute(EngineFile file, string sql)
		{
			sql = sql.Trim().TrimEnd(';').Trim();
			Match m;
			if ((m = Regex.Match(sql, @"^CREATE\s+TABLE\s+" + Name + "$", Options)).Success)
			{
				// a table without fields yet; they come with ALTER TABLE ... ADD COLUMN
				file.AddTable(new TableSchema { Name = Id(m, 1) });
				return true;
			}
			if ((m = Regex.Match(sql, @"^CREATE\s+TABLE\s+" + Name + @"\s*\((.*)\)$", Options)).Success)
			{
				TableSchema table = new TableSchema { Name = Id(m, 1) };
				List<string> constraints = new List<string>();
				foreach (string item in Split(m.Groups[4].Value))
				{
					if (Regex.IsMatch(item.Trim(), @"^CONSTRAINT\b", Options)) constraints.Add(item.Trim());
					else table.Columns.Add(Column(item, table, file));
				}
				file.AddTable(table);
				foreach (string constraint in constraints) AddConstraint(file, table, constraint);
				return true;
			}
			if ((m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+ADD\s+(CONSTRAINT\b.*)$", Options)).Success)
			{
				AddConstraint(file, file.Table(Id(m, 1)), m.Groups[4].Value);
				return true;
			}
			if ((m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+ADD\s+(?:COLUMN\s+)?(.*)$", Options)).Success)
			{
				TableSchema table = file.Table(Id(m, 1));
				foreach (string item in Split(m.Groups[4].Value))
				{
					ColumnSchema column = Column(item, table, file);
					if (table.Columns.Exists(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase)))
						throw Jet.Error(3380, "Field '" + column.Name + "' already exists in table '" + table.Name + "'.");
					file.Store.Execute("ALTER TABLE [" + table.Name + "] ADD COLUMN " + Types.Declaration(column));
					if (column.Default != null)
						file.Store.Execute("UPDATE [" + table.Name + "] SET [" + column.Name + "] = ?", Types.ToStore(column.Default, column.Type));
					table.Columns.Add(column);
					if (table.Columns.Count == 1) file.Store.Execute("ALTER TABLE [" + table.Name + "] DROP COLUMN [" + EngineFile.NoField + "]");
					if (column.Counter) file.AddCounter(table, column);
				}
				return true;
			}
			if ((m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+DROP\s+CONSTRAINT\s+" + Name + "$", Options)).Success)
			{
				TableSchema table = file.Table(Id(m, 1));
				string name = Id(m, 4);
				table.Indexes.RemoveAll(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
				file.Relations.RemoveAll(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
				return true;
			}
			if ((m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+DROP\s+(?:COLUMN\s+)?" + Name + "$", Options)).Success)
			{
				TableSchema table = file.Table(Id(m, 1));
				string name = Id(m, 4);
				ColumnSchema column = table.Columns.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
				if (column == null) throw Jet.ItemNotFound();
				if (table.Indexes.Exists(i => i.Fields.Exists(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase))))
					throw Jet.Error(3280, "Can't delete a field that is part of an index or is needed by the system.");
				file.Store.Execute("DROP TRIGGER IF EXISTS [" + table.Name + "_" + column.Name + "_counter]");
				file.Store.Execute("ALTER TABLE [" + table.Name + "] DROP COLUMN [" + column.Name + "]");
				table.Columns.Remove(column);
				return true;
			}
			if ((m = Regex.Match(sql, @"^ALTER\s+TABLE\s+" + Name + @"\s+ALTER\s+(?:COLUMN\s+)?(.*)$", Options)).Success)
			{
				TableSchema table = file.Table(Id(m, 1));
				ColumnSchema changed = Column(m.Groups[4].Value, table, file);
				int at = table.Columns.FindIndex(c => string.Equals(c.Name, changed.Name, StringComparison.OrdinalIgnoreCase));
				if (at < 0) throw Jet.ItemNotFound();
				// Only type and size change, and only in the schema; Jet also converts the values
				// stored in the field to the new type.
				table.Columns[at].Type = changed.Type;
				table.Columns[at].Size = changed.Size;
				return true;
			}
			if ((m = Regex.Match(sql, @"^CREATE\s+(UNIQUE\s+)?INDEX\s+" + Name + @"\s+ON\s+" + Name + @"\s*\((.*?)\)\s*(WITH\s+(.*))?$", Options)).Success)
			{
				TableSchema table = file.Table(Id(m, 5));
				// Only PRIMARY is kept from the options; UNIQUE and WITH DISALLOW NULL or IGNORE
				// NULL are dropped, where Jet enforces them on the data.
				IndexSchema index = new IndexSchema { Name = Id(m, 2), Primary = m.Groups[10].Success && Regex.IsMatch(m.Groups[10].Value, "PRIMARY", Options) };
				foreach (string item in Split(m.Groups[8].Value))
				{
					Match field = Regex.Match(item.Trim(), "^" + Name, Options);
					if (field.Success) index.Fields.Add(Id(field, 1));
				}
				table.Indexes.Add(index);
				return true;
			}
			if ((m = Regex.Match(sql, @"^DROP\s+TABLE\s+" + Name + "$", Options)).Success)
			{
				file.DropTable(file.Table(Id(m, 1)));
				return true;
			}
			if ((m = Regex.Match(sql, @"^DROP\s+INDEX\s+" + Name + @"\s+ON\s+" + Name + "$", Options)).Success)
			{
				string name = Id(m, 1);
				if (file.Table(Id(m, 4)).Indexes.RemoveAll(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)) == 0)
					throw Jet.ItemNotFound();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A field definition: name, type (with its size), NOT NULL, DEFAULT and an inline primary
		/// key, unique or references constraint.
		/// </summary>
		private static ColumnSchema Column(string definition, TableSchema table, EngineFile file)
		{
			Match m = Regex.Match(definition.Trim(), "^" + Name + @"\s+(\w+)\s*(?:\(\s*(\d+)(?:\s*,\s*\d+)?\s*\))?(.*)$", Options);
			if (!m.Success) throw Jet.Error(3290, "Syntax error in field definition '" + definition.Trim() + "'.");
			string type = m.Groups[4].Value.ToUpperInvariant();
			ColumnSchema column = new ColumnSchema { Name = Id(m, 1), Type = Types.FromDeclared(type) };
			column.Counter = type == "COUNTER" || type == "AUTOINCREMENT";
			column.Size = m.Groups[5].Success && (column.Type == 10 || column.Type == 9) ? int.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture) : Types.Size(column.Type);
			string rest = m.Groups[6].Value;
			column.Required = Regex.IsMatch(rest, @"\bNOT\s+NULL\b", Options);
			Match value = Regex.Match(rest, @"\bDEFAULT\s+('(?:[^']|'')*'|""[^""]*""|[^\s,]+)", Options);
			if (value.Success) column.Default = Literal(value.Groups[1].Value);
			Match constraint = Regex.Match(rest, @"\b(?:CONSTRAINT\s+" + Name + @"\s+)?(PRIMARY\s+KEY|UNIQUE)\b", Options);
			if (constraint.Success)
			{
				string name = Id(constraint, 1) ?? (constraint.Groups[4].Value.StartsWith("P", StringComparison.OrdinalIgnoreCase) ? "PrimaryKey" : column.Name);
				IndexSchema index = new IndexSchema { Name = name, Primary = constraint.Groups[4].Value.StartsWith("P", StringComparison.OrdinalIgnoreCase) };
				index.Fields.Add(column.Name);
				table.Indexes.Add(index);
			}
			Match reference = Regex.Match(rest, @"\b(?:CONSTRAINT\s+" + Name + @"\s+)?REFERENCES\s+" + Name + @"\s*(?:\((.*?)\))?", Options);
			if (reference.Success)
			{
				RelationSchema relation = new RelationSchema { Name = Id(reference, 1) ?? (Id(reference, 4) + table.Name), Table = Id(reference, 4), ForeignTable = table.Name };
				relation.ForeignFields.Add(column.Name);
				relation.Fields.AddRange(reference.Groups[7].Success ? Names(reference.Groups[7].Value) : new List<string> { column.Name });
				file.Relations.Add(relation);
			}
			return column;
		}

		private static void AddConstraint(EngineFile file, TableSchema table, string definition)
		{
			Match m = Regex.Match(definition.Trim(), @"^CONSTRAINT\s+" + Name + @"\s+(PRIMARY\s+KEY|UNIQUE|FOREIGN\s+KEY)\s*\((.*?)\)(?:\s*REFERENCES\s+" + Name + @"\s*(?:\((.*?)\))?)?", Options);
			if (!m.Success) throw Jet.Error(3289, "Syntax error in CONSTRAINT clause.");
			string kind = m.Groups[4].Value.ToUpperInvariant();
			if (kind.StartsWith("FOREIGN"))
			{
				RelationSchema relation = new RelationSchema { Name = Id(m, 1), Table = Id(m, 6), ForeignTable = table.Name };
				relation.ForeignFields.AddRange(Names(m.Groups[5].Value));
				relation.Fields.AddRange(m.Groups[9].Success ? Names(m.Groups[9].Value) : relation.ForeignFields);
				file.Relations.Add(relation);
				return;
			}
			IndexSchema index = new IndexSchema { Name = Id(m, 1), Primary = kind.StartsWith("PRIMARY") };
			index.Fields.AddRange(Names(m.Groups[5].Value));
			table.Indexes.Add(index);
		}

		private static object Literal(string text)
		{
			if (text.StartsWith("'") || text.StartsWith("\"")) return text.Substring(1, text.Length - 2).Replace("''", "'");
			double number;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
			if (string.Equals(text, "True", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "Yes", StringComparison.OrdinalIgnoreCase)) return true;
			if (string.Equals(text, "False", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "No", StringComparison.OrdinalIgnoreCase)) return false;
			return text;
		}
	}

	/// <summary>
	/// Jet's query syntax in the form SQLite runs: True and False as 1 and 0, dates (#...#) as the
	/// engine's day numbers, text in double quotes as text, "&amp;" joining text, and the Jet
	/// functions that SQLite names otherwise; Jet's "DELETE * FROM" as "DELETE FROM".
	/// </summary>
	internal static class JetSql
	{
		public static string ToStore(string sql)
		{
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				if (c == '\'' || c == '"')
				{
					int end = i + 1;
					StringBuilder text = new StringBuilder();
					while (end < sql.Length)
					{
						if (sql[end] == c && end + 1 < sql.Length && sql[end + 1] == c) { text.Append(c); end += 2; continue; }
						if (sql[end] == c) break;
						text.Append(sql[end++]);
					}
					result.Append('\'').Append(text.ToString().Replace("'", "''")).Append('\'');
					i = end + 1;
				}
				else if (c == '[' || c == '`')
				{
					int end = sql.IndexOf(c == '[' ? ']' : '`', i + 1);
					if (end < 0) end = sql.Length - 1;
					result.Append('[').Append(sql, i + 1, end - i - 1).Append(']');
					i = end + 1;
				}
				else if (c == '#')
				{
					int end = sql.IndexOf('#', i + 1);
					DateTime date;
					if (end > i && DateTime.TryParse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
					{
						result.Append(date.ToOADate().ToString("R", CultureInfo.InvariantCulture));
						i = end + 1;
					}
					else result.Append(sql[i++]);
				}
				else if (c == '&')
				{
					// SQLite's || gives Null when either side is Null, whereas Jet's & treats Null
					// as empty text.
					result.Append("||");
					i++;
				}
				else
				{
					int start = i;
					while (i < sql.Length && "'\"[`#&".IndexOf(sql[i]) < 0) i++;
					result.Append(Words(sql.Substring(start, i - start)));
				}
			}
			return IsNull(Regex.Replace(result.ToString(), @"^\s*DELETE\s+\*\s+FROM\b", "DELETE FROM", RegexOptions.IgnoreCase));
		}

		/// <summary>
		/// An action query in SQLite's statements: Jet's update of joined tables, "UPDATE (A INNER
		/// JOIN B ON ...) SET B.x = ..., A.y = ... WHERE ...", as one SQLite update of each table whose
		/// fields are set (a field named without its table goes with the first table named), for the
		/// rows that the join selects; any other statement as it is.
		/// </summary>
		public static List<string> Statements(string sql)
		{
			List<string> statements = new List<string>();
			Match m = Regex.Match(sql, @"^\s*UPDATE\s+(.*?\bJOIN\b.*?)\s+SET\s+(.*?)(?:\s+WHERE\s+(.*?))?\s*;?\s*$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!m.Success || !Regex.IsMatch(m.Groups[2].Value, @"^\s*(\[[^\]]+\]|\w+)\."))
			{
				statements.Add(sql);
				return statements;
			}
			List<string> tables = new List<string>();
			Dictionary<string, StringBuilder> assignments = new Dictionary<string, StringBuilder>(StringComparer.OrdinalIgnoreCase);
			foreach (string assignment in JetDdl.Split(m.Groups[2].Value))
			{
				Match target = Regex.Match(assignment, @"^\s*(\[[^\]]+\]|\w+)\.(?=[^=]*=)");
				string table = target.Success ? target.Groups[1].Value : tables[0];
				if (!assignments.ContainsKey(table))
				{
					tables.Add(table);
					assignments.Add(table, new StringBuilder());
				}
				assignments[table].Append(assignments[table].Length == 0 ? " " : ", ").Append(assignment.Substring(target.Length).Trim());
			}
			foreach (string table in tables)
				statements.Add("UPDATE " + table + " SET" + assignments[table] + " WHERE rowid IN (SELECT " + table + ".rowid FROM " + m.Groups[1].Value +
					(m.Groups[3].Success ? " WHERE " + m.Groups[3].Value : "") + ")");
			return statements;
		}

		/// <summary>
		/// Jet's IsNull(x) as SQLite's ((x) IS NULL).
		/// </summary>
		private static string IsNull(string sql)
		{
			Match m;
			while ((m = Regex.Match(sql, @"\bIsNull\s*\(", RegexOptions.IgnoreCase)).Success)
			{
				int depth = 1, i = m.Index + m.Length;
				for (; i < sql.Length && depth > 0; i++)
				{
					if (sql[i] == '\'') { i = sql.IndexOf('\'', i + 1); if (i < 0) break; }
					else if (sql[i] == '(') depth++;
					else if (sql[i] == ')') depth--;
				}
				if (depth != 0 || i < 0) break;
				string inner = sql.Substring(m.Index + m.Length, i - 1 - (m.Index + m.Length));
				sql = sql.Substring(0, m.Index) + "((" + inner + ") IS NULL)" + sql.Substring(i);
			}
			return sql;
		}

		private static string Words(string text)
		{
			// Jet's True is -1, so a value written or compared as True is 1 here instead.
			text = Regex.Replace(text, @"\b(True|Yes)\b", "1", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\b(False|No)\b", "0", RegexOptions.IgnoreCase);
			// Jet's DISTINCTROW drops rows that repeat whole records of the tables beneath, not
			// rows that repeat the selected values as DISTINCT does, so the results can differ.
			text = Regex.Replace(text, @"\bDISTINCTROW\b", "DISTINCT", RegexOptions.IgnoreCase);
			// Jet's Nz may take one argument, whereas SQLite's IFNULL always takes two.
			text = Regex.Replace(text, @"\bNz\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\bLen\s*\(", "LENGTH(", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\bUCase\s*\(", "UPPER(", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\bLCase\s*\(", "LOWER(", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\bMid\s*\(", "SUBSTR(", RegexOptions.IgnoreCase);
			return text;
		}
	}
}
