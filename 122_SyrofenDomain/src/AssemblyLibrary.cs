/*
 * Resolves assemblies by name from the dependentAssembly entries in the current AppDomain's
 * configuration file, and falls back to Assembly.Load. The configuration text is read once,
 * lowercased and scanned by plain string search into two DataTables, assemblyidentity names and
 * codebase hrefs, whose rows are paired by index. GetAssembly and GetSolverAssembly both search
 * that cache for the name and prefer the entry whose file lies in the given domain directory. They
 * differ in what they load when no entry lies there.
 */
using System;
using System.Reflection;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Globalization;

namespace Syrofen.Domain
{
    public static class AssemblyLibrary
    {
        /// <summary>
        /// Built on first use by DependenciesDataSet and then reused from this static field.
        /// </summary>
        static DataSet dependenciesDataSet;

        public static Assembly GetAssembly(string assemblyName, string domainPath)
        {
            if (DependenciesDataSet.Tables.Count > 0)
            {
                DataTable codeBaseTable = DependenciesDataSet.Tables["codebase"];
                DataTable assemblyIdentityTable = DependenciesDataSet.Tables["assemblyidentity"];

                string codeBase = null;
                if (assemblyIdentityTable != null && codeBaseTable != null)
                {
                    // Lowercased because the cached text was lowercased; names compare with ==, so
                    // a match must be exact after lowercasing.
                    string assemblyName_LC = assemblyName.ToLower();
                    string domainPath_LC = domainPath.ToLower();
                    Debug.Assert(assemblyIdentityTable.Rows.Count == codeBaseTable.Rows.Count);

                    DataRowCollection rows = assemblyIdentityTable.Rows;
                    for (int index = 0; index < rows.Count; index++)
                    {
                        // Every matching row overwrites codeBase, and the loop stops only on one
                        // in domainPath. With no directory match, the last matching href is still
                        // loaded below.
                        if ((string)rows[index]["name"] == assemblyName_LC)
                        {
                            codeBase = (string)codeBaseTable.Rows[index]["href"];
                            string directory = System.IO.Path.GetDirectoryName(new Uri(codeBase).LocalPath);
                            if (domainPath_LC.Equals(directory))
                                break;
                        }
                    }
                }

                if (codeBase != null)
                {
                    return (System.Reflection.Assembly.LoadFrom(codeBase));
                }
            }

            // Reached when the configuration has no entry for the name; loads it by name instead.
            return System.Reflection.Assembly.Load(assemblyName);
        }

        public static Assembly GetSolverAssembly(string assemblyName, string domainPath)
        {
            if (DependenciesDataSet.Tables.Count > 0)
            {
                DataTable codeBaseTable = DependenciesDataSet.Tables["codebase"];
                DataTable assemblyIdentityTable = DependenciesDataSet.Tables["assemblyidentity"];

                string codeBase = null;
                // Records whether the chosen codebase lies in domainPath, which decides the branch
                // below.
                bool found = false;
                if (assemblyIdentityTable != null && codeBaseTable != null)
                {
                    string assemblyName_LC = assemblyName.ToLower();
                    string domainPath_LC = domainPath.ToLower();
                    Debug.Assert(assemblyIdentityTable.Rows.Count == codeBaseTable.Rows.Count);

                    DataRowCollection rows = assemblyIdentityTable.Rows;
                    for (int index = 0; index < rows.Count; index++)
                    {
                        if ((string)rows[index]["name"] == assemblyName_LC)
                        {
                            codeBase = (string)codeBaseTable.Rows[index]["href"];
                            string directory = System.IO.Path.GetDirectoryName(new Uri(codeBase).LocalPath);
                            if (domainPath_LC.Equals(directory))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                }

                if (codeBase != null)
                {
                    if (found)
                    {
                        return (System.Reflection.Assembly.LoadFrom(codeBase));
                    }
                    else
                    {
                        // No entry in domainPath: the last matching codebase is loaded and
                        // returned only if its version equals this assembly's version. Otherwise
                        // the load by name below is used.
                        Assembly rootDomainAssembly = Assembly.GetExecutingAssembly();
                        Assembly specifiedDomainAssembly = Assembly.LoadFrom(codeBase);
                        if (rootDomainAssembly.GetName().Version == specifiedDomainAssembly.GetName().Version)
                        {
                            // give priority to codebase (i.e. app/*/bin.
                            return (System.Reflection.Assembly.LoadFrom(codeBase));
                        }
                    }
                }
            }

            return System.Reflection.Assembly.Load(assemblyName);
        }

        static DataSet DependenciesDataSet
        {
            get
            {
                if (dependenciesDataSet == null)
                {
                    dependenciesDataSet = new DataSet();
                    // Invariant locale, so table behavior does not change with the machine's
                    // culture.
                    dependenciesDataSet.Locale = CultureInfo.InvariantCulture;

                    DataTable codeBaseTable = dependenciesDataSet.Tables.Add("codebase");
                    codeBaseTable.Columns.Add("href", typeof(string));

                    DataTable assemblyIdentityTable = dependenciesDataSet.Tables.Add("assemblyidentity");
                    assemblyIdentityTable.Columns.Add("name", typeof(string));

                    AppDomainSetup appDomainSetup = AppDomain.CurrentDomain.SetupInformation;
                    // Without a configuration file both tables stay empty, and every lookup ends
                    // in Assembly.Load.
                    if(File.Exists( appDomainSetup.ConfigurationFile ))
                    {
                        string contentOfFile = null;
                        using (StreamReader streamReader = new StreamReader(appDomainSetup.ConfigurationFile))
                        {
                            // Lowercased once here, so the lowercase tokens, table names and
                            // column names below match whatever case the file uses.
                            contentOfFile = streamReader.ReadToEnd().ToLowerInvariant() ;
                        }

                        // Both tables are filled from each dependentassembly block, so row i of
                        // each refers to the same block.
                        LoadTables(new DataTable[] { assemblyIdentityTable, codeBaseTable}, contentOfFile);
                    }
                }

                return (dependenciesDataSet);
            }
        }

        static void LoadTables(DataTable[] tables, string contentOfFile)
        {
            string assemblyStartToken = "<dependentassembly";
            string assemblyEndToken = "</dependentassembly>";

            int offset = 0;
            int assemblyStartIndex = 0;
            do
            {
                // Each pass handles one block, from its start token to the next end token.
                assemblyStartIndex = contentOfFile.IndexOf(assemblyStartToken, offset);
                if (assemblyStartIndex > -1)
                {
                    int assemblyEndIndex = contentOfFile.IndexOf(assemblyEndToken, assemblyStartIndex);

                    bool tryTables = true;
                    for (int index = 0; index < tables.Length; index++)
                    {
                        // A block is used only if both table names occur inside it, which keeps
                        // rows from different blocks from being paired.
                        if (contentOfFile.IndexOf(tables[index].TableName, assemblyStartIndex, assemblyEndIndex - assemblyStartIndex) < 0)
                        {
                            tryTables = false;
                            break;
                        }
                    }

                    if (tryTables)
                    {
                        for (int index = 0; index < tables.Length; index++)
                        {
                            DataTable table = tables[index];
                            string rowStartToken = string.Format(CultureInfo.InvariantCulture, "<{0}", table.TableName);
                            string rowEndToken = "/>";
                            // Searches only inside the current block for the element named after
                            // the table.
                            int tableStartIndex = contentOfFile.IndexOf(
                                rowStartToken,
                                assemblyStartIndex,
                                assemblyEndIndex - assemblyStartIndex);

                            if (tableStartIndex > -1)
                            {
                                // The element is taken to end at the next "/>", so it must be
                                // self-closing.
                                int tableEndIndex = contentOfFile.IndexOf(rowEndToken, tableStartIndex);
                                Debug.Assert(tableEndIndex < assemblyEndIndex);

                                DataRow row = table.NewRow();
                                foreach (DataColumn column in table.Columns)
                                {
                                    // Finds the column name inside the element and takes the text
                                    // between the next two double quotes: <assemblyidentity
                                    // name="foo" .../> gives foo.
                                    int columnStartIndex = contentOfFile.IndexOf(
                                        column.ColumnName,
                                        tableStartIndex,
                                        tableEndIndex - tableStartIndex);

                                    if (columnStartIndex > -1)
                                    {
                                        int nameQuoteStart = contentOfFile.IndexOf('\"', columnStartIndex);
                                        int nameQuoteEnd = contentOfFile.IndexOf('\"', nameQuoteStart + 1);
                                        row[column] = contentOfFile.Substring(nameQuoteStart + 1, nameQuoteEnd - nameQuoteStart - 1);
                                    }
                                }

                                // A column whose name is not in the element is left as DBNull in
                                // the added row.
                                table.Rows.Add(row);          
                            }
                        }
                    }

                    // Continues searching just after the end of this block, and the loop stops
                    // once no further start token is found.
                    offset = assemblyEndIndex + 1;
                }

            } while (assemblyStartIndex > -1);
        }


    }
}
