using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Syrofen.Support.FileParser
{
    /// <summary>
    /// Called for each line whose fields all converted; the fields hold that line's values.
    /// </summary>
    public delegate void RecordFoundHandler(ref int CurrentLineNumber, TextFieldCollection TextFields);

    /// <summary>
    /// Called for each line that could not be read into the fields; set Continue to false to stop.
    /// </summary>
    public delegate void RecordFailedHandler(ref int CurrentLineNumber, string LineText, string ErrorMessage, ref bool Continue);

    /// <summary>
    /// How the lines of a file hold their fields; the parser reads delimited lines.
    /// </summary>
    public enum FileFormat
    {
        Delimited
    }

    /// <summary>
    /// One column of a delimited text file: its name, the type its text converts to and the value
    /// read from the current line.
    /// </summary>
    public class TextField
    {
        public TextField(string name, TypeCode typeCode)
        {
            Name = name;
            TypeCode = typeCode;
        }

        public string Name { get; private set; }

        public TypeCode TypeCode { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The columns of a delimited text file, in file order.
    /// </summary>
    public class TextFieldCollection : List<TextField>
    {
    }

    /// <summary>
    /// Reads a delimited text file line by line into its text fields, reporting each line as a
    /// record found or a record failed.
    /// </summary>
    public class TextFieldParser
    {
        public event RecordFoundHandler RecordFound;
        public event RecordFailedHandler RecordFailed;

        public TextFieldParser(string fileName)
        {
            FileName = fileName;
            Delimeter = ',';
        }

        public string FileName { get; set; }

        public char Delimeter { get; set; }

        /// <summary>
        /// When true, blank lines and the empty entries between repeated delimiters are skipped.
        /// </summary>
        public bool RemoveBlanks { get; set; }

        public TextFieldCollection TextFields { get; set; }

        public FileFormat FileFormat { get; set; }

        /// <summary>
        /// The name ParseToDataTable gives its table.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Parses the file into a table with one column per text field (named and typed as the
        /// field) and one row per line read; lines that fail go to RecordFailed and add no row.
        /// </summary>
        public DataTable ParseToDataTable()
        {
            DataTable table = new DataTable(TableName);
            foreach (TextField field in TextFields)
            {
                table.Columns.Add(field.Name, Type.GetType("System." + field.TypeCode));
            }

            RecordFoundHandler addRow = delegate(ref int CurrentLineNumber, TextFieldCollection fields)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < fields.Count; i++)
                {
                    row[i] = fields[i].Value;
                }
                table.Rows.Add(row);
            };
            RecordFound += addRow;
            try
            {
                ParseFile();
            }
            finally
            {
                RecordFound -= addRow;
            }
            return table;
        }

        /// <summary>
        /// Columns beyond the text fields are ignored; a line with fewer columns, or one whose text
        /// does not convert to its field's type, fails.
        /// </summary>
        public void ParseFile()
        {
            bool continueParsing = true;
            int lineNumber = 0;
            using (StreamReader reader = new StreamReader(FileName))
            {
                string line;
                while (continueParsing && (line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    if (RemoveBlanks && line.Trim().Length == 0)
                    {
                        continue;
                    }

                    string[] values = line.Split(new char[] { Delimeter }, RemoveBlanks ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
                    string errorMessage = null;
                    if (values.Length < TextFields.Count)
                    {
                        errorMessage = string.Format("Line {0} has {1} fields; {2} are expected.", lineNumber, values.Length, TextFields.Count);
                    }
                    for (int i = 0; errorMessage == null && i < TextFields.Count; i++)
                    {
                        try
                        {
                            TextFields[i].Value = Convert.ChangeType(values[i].Trim(), TextFields[i].TypeCode);
                        }
                        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                        {
                            errorMessage = string.Format("Line {0}: the value '{1}' of the field '{2}' is not a valid {3}.", lineNumber, values[i].Trim(), TextFields[i].Name, TextFields[i].TypeCode);
                        }
                    }

                    if (errorMessage == null)
                    {
                        RecordFound?.Invoke(ref lineNumber, TextFields);
                    }
                    else
                    {
                        RecordFailed?.Invoke(ref lineNumber, line, errorMessage, ref continueParsing);
                    }
                }
            }
        }
    }
}
