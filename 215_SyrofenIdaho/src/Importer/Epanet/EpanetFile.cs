/*
 * Holds an INP input file as lists of item objects, one list per bracketed section, and writes
 * them back out. Open reads the whole file under code page 1252, then follows an OPTIONS MAP entry
 * to a second file in the same folder and merges its sections into the same lists. Each data line
 * becomes an instance of a class named after its section and ending in Item. The instance is built
 * by reflection and filled field by field from the line's tokens, with the constructor and public
 * fields cached per section name. Callers can add or drop items, and Write emits the non-empty
 * sections in the fixed order set up in the constructor.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// EPANET input file data structure.
	/// </summary>
	public sealed class EpanetFile
	{
		private string m_fileName;
		private StreamReader m_reader;
		private IDictionary m_sections;
		/// <summary>
		/// Cache of each section's parameterless item constructor, keyed by the section name as
		/// passed to AddNewItem.
		/// </summary>
		private IDictionary m_sectionsConstructor;
		/// <summary>
		/// Public fields of each section's item class under the same key, which AssignFields fills
		/// in the order GetFields returns them.
		/// </summary>
		private IDictionary m_sectionsFields;
		/// <summary>
		/// Section writers in the order sections appear in written files. Write walks this list and
		/// looks each name up in m_sections.
		/// </summary>
		private IList m_orderedSectionWriters;

		private const int INPCodePage = 1252;  //windows-1252 aka iso-8859-1

		/// <summary>
		/// EPANET constructor
		/// </summary>
		public EpanetFile()
		{
			m_sections = new Hashtable();
			m_sectionsConstructor = new Hashtable();
			m_sectionsFields = new Hashtable();
			m_orderedSectionWriters = new ArrayList();
			// Patterns, curves, demands, emitters, vertices, quality, controls and rules get
			// dedicated writers, and the other sections share the generic one.
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Title"));
			m_orderedSectionWriters.Add(new PatternsEpanetFileWriter("Patterns"));
			m_orderedSectionWriters.Add(new CurvesEpanetFileWriter("Curves"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Junctions"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Reservoirs"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Tanks"));
			m_orderedSectionWriters.Add(new DemandsEpanetFileWriter("Demands"));
			m_orderedSectionWriters.Add(new EmittersEpanetFileWriter("Emitters"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Pumps"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Valves"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Pipes"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Status"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Coordinates"));
			m_orderedSectionWriters.Add(new VerticesEpanetFileWriter("Vertices"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Options"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Times"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Reactions"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Sources"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Mixing"));
			m_orderedSectionWriters.Add(new QualityEpanetFileWriter("Quality"));
			m_orderedSectionWriters.Add(new GenericEpanetFileWriter("Energy"));
			m_orderedSectionWriters.Add(new ControlsEpanetFileWriter("Controls"));
			m_orderedSectionWriters.Add(new RulesEpanetFileWriter("Rules"));
		}

		/// <summary>
		/// Open an EPANET file and load the data structure.
		/// </summary>
		public void Open(string fileName)
		{
			m_fileName = fileName;
			// The reader is closed in finally even when parsing fails, and the field then keeps
			// the closed reader.
			m_reader = new StreamReader(fileName, Encoding.GetEncoding(INPCodePage));
			try
			{
				LoadSections();
			}
			finally
			{
				m_reader.Close();
			}
		}

		/// <summary>
		/// Close an EPANET file.
		/// </summary>
		public void Close()
		{
		}

		/// <summary>
		/// Return an array list of item objects for the specified section name.
		/// There will be one item object instance for each line in the specified EPANET section.
		/// </summary>
		public IList GetValuesForSection(string sectionName)
		{
			// Section names are upper-cased for lookup, and a missing section gets a new empty
			// list that is stored, so this never returns null.
			IList lst = (IList)m_sections[sectionName.ToUpper()];
			if (lst == null)
			{
				lst = new ArrayList();
				m_sections[sectionName.ToUpper()] = lst;
			}
			return lst;
		}

		/// <summary>
		/// Appends a fresh item to the section's list and returns it. For a section with no
		/// matching item class it traces the name and returns null, though the list has already
		/// been created.
		/// </summary>
		public object AddNewItem(string sectionName)
		{
			IList lst = this.GetValuesForSection(sectionName);
			ConstructorInfo cons = (ConstructorInfo)m_sectionsConstructor[sectionName];
			if (cons == null)
			{
				// Keeps the first letter and lower-cases the rest, so "JUNCTIONS" gives
				// "Junctions", looked up as JunctionsItem in this namespace.
				string className = string.Concat(sectionName.Substring(0, 1), sectionName.Substring(1).ToLower());
				Type t = Assembly.GetExecutingAssembly().GetType(
					string.Format("Syrofen.Idaho.Importer.Epanet.{0}Item", className));
				if (t != null)
				{
					Type[] tp = new Type[]{};
					// An empty type array selects the public parameterless constructor.
					cons = t.GetConstructor(tp);
					m_sectionsConstructor[sectionName] = cons;
					m_sectionsFields[sectionName] = t.GetFields();
				}
				else
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, string.Format("EPANET Section not recognized: {0}", className));
					return null;
				}
			}
			object[] a = new object[] { };
			object newInst = cons.Invoke(a);
			lst.Add(newInst);
			return newInst;
		}

		public void RemoveLastItem(string sectionName)
		{
			IList lst = this.GetValuesForSection(sectionName);
			// Drops the newest item. On an empty section RemoveAt(-1) throws
			// ArgumentOutOfRangeException.
			lst.RemoveAt(lst.Count - 1);
		}

		public void Write(string fileName)
		{
			// The target is overwritten, not appended to, using the same 1252 code page as
			// reading.
			StreamWriter writer = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(INPCodePage));

			try
			{
				for (int o=0; o<m_orderedSectionWriters.Count; o++)
				{
					EpanetFileWriterBase writeBase = (EpanetFileWriterBase)m_orderedSectionWriters[o];
					string section = writeBase.SectionName;
					// Looked up by the writer's name in upper case, such as "TITLE", which is how
					// items are keyed when they are added.
					IList lst = (IList)m_sections[section];
					// Sections with no items produce no header at all.
					if (lst == null || lst.Count == 0)
						continue;

					// Each section is written as a [NAME] header, then one line per item from its
					// writer, then a blank separator line.
					writer.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}]", section));
					for (int j = 0; j < lst.Count; j++)
					{
						writeBase.WriteItem(lst[j], writer);
					}
					writer.WriteLine();
				}
			}
			finally
			{
				// Flushing and closing in finally releases the file even when a writer throws.
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Same naming rule as AddNewItem, but the class part must already be formed. Returns null
		/// when no such type exists.
		/// </summary>
		public static Type GetSectionItemType(string className)
		{
			return Assembly.GetExecutingAssembly().GetType(
				string.Format("Syrofen.Idaho.Importer.Epanet.{0}Item", className));
		}

		private void LoadSections()
		{
			try
			{
				//load the short version (.inp file)
				LoadSectionsBasic(m_reader);

				//now, see if there is a map file attached to this file: if so load it!
				IList optionsSection = (IList)m_sections["OPTIONS"];
				if (optionsSection != null)
				{
					for (int i = 0; i < optionsSection.Count; i++)
					{
						OptionsItem o = (OptionsItem)optionsSection[i];
						if (o.Keyword.ToUpper().Equals("MAP"))
						{
							// The MAP value is taken relative to the folder of the INP file, and a
							// missing map file is skipped silently.
							string mapFileName = Path.Combine(Path.GetDirectoryName(m_fileName), o.Value);
							if (File.Exists(mapFileName))
							{
								// Opened with the StreamReader default encoding, not the 1252 code
								// page of the main file.
								StreamReader mapReader = new StreamReader(mapFileName);
								try
								{
									LoadSectionsBasic(mapReader);
								}
								finally
								{
									mapReader.Close();
								}
							}
						}
					}
				}

			}
			catch (Exception e)
			{
				// Any failure, including a data line before the first section, is rethrown as an
				// ApplicationException whose localized text includes the original message.
				throw new ApplicationException(
					Syrofen.Support.Support.TextManager.Current["hwde.error.ReadingFileProblem", new string[] { e.Message }]);
			}
		}

		private void LoadSectionsBasic(StreamReader reader)
		{
			string line = reader.ReadLine();
			if (line == null) return;

			string currentSection = null;
			char[] seps = { ' ', '\t' };

			while (true)
			{
				line = line.Trim();
				if (line.Length > 0)
				{
					switch (line[0])
					{
						case ';':
							//comment
							break;

						case '[':
							//new section
							currentSection = line.Substring(1, line.Length - 2);
							if (m_sections.Contains(currentSection) == false)
							{
								m_sections[currentSection] = new ArrayList();
							}
							break;

						default:
							//line of data
							string[] tokens = StringLibrary.GetTokens(line, seps);
							if (tokens.Length > 0)
							{
								if (currentSection == null)
								{
									// Data before any section header has no list to go into, so
									// the load stops.
									throw new ApplicationException(
										Syrofen.Support.Support.TextManager.Current["hwde.error.nosectionfound", new string[0]]);
								}
								AddTokens(tokens, currentSection);
							}
							break;
					}
				}
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
			}
		}

		private void AddTokens(string[] tokens, string section)
		{
			// Lines of unrecognized sections yield null and are ignored.
			object newInst = this.AddNewItem(section);  
			if (newInst != null)
			{
				this.AssignFields(newInst, (FieldInfo[])m_sectionsFields[section], tokens);
			}
		}

		/// <summary>
		/// Pairs tokens with fields in order. A string field takes one token, a double field parses
		/// one token, and an array field takes all remaining tokens. A ';' ends the data, and once
		/// it is seen no later field is filled. For example, tokens J1, 100, 0.5;x with fields
		/// string, double, double give "J1", 100 and 0.5.
		/// </summary>
		private void AssignFields(object newInst, FieldInfo[] fields, string[] tokens)
		{
			int tokensIdx = 0;
			int fieldsIdx = 0;
			int j = 0;
			bool foundComment = false;

			if (fieldsIdx < fields.Length)
			{
				while (tokensIdx < tokens.Length)
				{
					if (!foundComment)
					{
						int commentPos = tokens[tokensIdx].IndexOf(';');
						if (commentPos > -1)
						{
							// Only the text before ';' is kept in this token.
							tokens[tokensIdx] = tokens[tokensIdx].Substring(0, commentPos);
							foundComment = true;
						}

						FieldInfo field = fields[fieldsIdx];
						object objVal = null;

						if (field.FieldType == typeof(string))
						{
							//string
							StringBuilder sb = new StringBuilder();
							string v = tokens[tokensIdx];
							tokensIdx++;
							sb.Append(v);
							//grab the rest of the line in "label" case
							if (!foundComment && fieldsIdx == fields.Length - 1)
							{
								// The last string field soaks up the remaining non-empty tokens
								// joined by single spaces, up to any ';', so a value such as Main
								// Pump Station survives as one string.
								j = tokensIdx;
								if (tokensIdx < tokens.Length)
								{
									while (j < tokens.Length)
									{
										if (tokens[j] != null)
										{
											commentPos = tokens[j].IndexOf(';');
											if (commentPos > -1)
											{
												tokens[j] = tokens[j].Substring(0, commentPos);
												foundComment = true;
											}
											if (tokens[j].Length > 0)
											{
												sb.Append(" ");
												sb.Append(tokens[j]);
											}
											if (foundComment)
												break;
										}
										j++;
									}
								}
							}

							// An empty result, such as a token that held only a comment, sets the
							// field to null rather than an empty string.
							if (sb.Length > 0)
							{
								objVal = sb.ToString();
							}
						}
						else if (field.FieldType == typeof(double))
						{
							//double
							double dbl = 0.0;
							string v = tokens[tokensIdx];
							tokensIdx++;
							// The return value is ignored, so text that does not parse stores 0.0.
							// The invariant culture keeps the result independent of the machine's
							// locale.
							double.TryParse(v, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dbl);
							objVal = dbl;
						}
						else if (field.FieldType == typeof(double[]))
						{
							//arrays of double
							double[] dbls = new double[tokens.Length - tokensIdx];
							// Every remaining token goes into the array in order, so 1.0 0.8 1.2
							// gives three entries, and tokens that fail to parse become 0.0.
							j = 0;
							if (0 < dbls.Length)
							{
								do
								{
									double.TryParse(tokens[tokensIdx], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dbls[j]);
									j++;
									tokensIdx++;
								} while (j < dbls.Length);
							}
							objVal = dbls;
						}
						else if (field.FieldType == typeof(string[]))
						{
							//arrays of string
							if (!foundComment)
							{
								// Cuts the first token holding ';' at that point and puts the
								// cut-off text plus a space in front of the following token. Every
								// remaining token, that following one included, is then copied
								// into the array.
								for (j = tokensIdx; j < tokens.Length; j++)
								{
									if (tokens[j] != null)
									{
										int pos = tokens[j].IndexOf(';');
										if (pos > -1)
										{
											string before = tokens[j];
											tokens[j] = before.Substring(0, pos);
											int nextTokensIdx = j + 1;
											if (tokens.Length > nextTokensIdx)
											{
												string a = tokens[nextTokensIdx] != null ? tokens[nextTokensIdx] : string.Empty;
												tokens[nextTokensIdx] = before.Substring(pos) + " " + a;
											}
											foundComment = true;
											break;
										}
									}
								}
							}

							string[] strs = new string[tokens.Length - tokensIdx];
							Array.Copy(tokens, tokensIdx, strs, 0, strs.Length);
							objVal = strs;
						}

						field.SetValue(newInst, objVal);
					}


					// Advances even when nothing was assigned, and the loop ends once every field
					// has been visited or the tokens run out.
					fieldsIdx++;
					if (fieldsIdx >= fields.Length)
						break;
				}
			}
		}

	}
}
