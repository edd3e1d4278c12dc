/*
 * Appends log lines in CSV form to a text file, one line per call. Each line starts with an OLE
 * Automation date for the current UTC time, an entry type name and the session id. Text, assembly
 * and exception entries differ only in the fields that follow, and each row is built as a list and
 * joined by StringLibrary.ToCsv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
    public class CsvLogWriter
    {
        private StreamWriter m_streamWriter;

        private Guid m_session;

        public CsvLogWriter(string path, Guid session)
        {
            // File.AppendText creates the file if it is missing and keeps any existing content.
            m_streamWriter = File.AppendText(path);
            m_session = session;
        }

        public void Write(string message)
        {
            var csvString = GetTextCsv(message);
            m_streamWriter.WriteLine(csvString);
        }

        public void WriteAssembly(Assembly loadedAssembly)
        {
            var csvString = GetAssemblyCsv(loadedAssembly);
            m_streamWriter.WriteLine(csvString);
        }

        public void WriteException(Exception ex)
        {
            var csvString = GetExceptionCsv(ex);
            m_streamWriter.WriteLine(csvString);
        }

        private string GetAssemblyCsv(Assembly loadedAssembly)
        {
            AssemblyName name = loadedAssembly.GetName();

            List<string> items = new List<string>(7);

            // ToOADate gives a day count with the time of day as the fraction, so 6 a.m. ends in
            // .25.
            items.Add(DateTime.UtcNow.ToOADate().ToString());
            items.Add(EntryType.ASSEMBLY.ToString());
            items.Add(m_session.ToString());
            items.Add(name.Name);
            items.Add(name.FullName);
            items.Add(name.CodeBase);
            items.Add(name.Version.ToString());

            return StringLibrary.ToCsv(items);
        }

        private string GetTextCsv(string aString)
        {
            List<string> items = new List<string>(4);

            items.Add(DateTime.UtcNow.ToOADate().ToString());
            items.Add(EntryType.TRACE.ToString());
            items.Add(m_session.ToString());
            items.Add(aString);

            return StringLibrary.ToCsv(items);
        }

        private string GetExceptionCsv(Exception aexception)
        {
            List<string> items = new List<string>(7);

            items.Add(DateTime.UtcNow.ToOADate().ToString());
            items.Add(EntryType.EXCEPTION.ToString());
            items.Add(m_session.ToString());
            // Example: an InvalidOperationException with the message Boom gives
            // System.InvalidOperationException: Boom.
            items.Add(String.Format("{0}: {1}", aexception.GetType().FullName,
                     String.IsNullOrEmpty(aexception.Message) ? "" : aexception.Message));
            items.Add(String.IsNullOrEmpty(aexception.StackTrace) ? "" : aexception.StackTrace);

            string returnString = StringLibrary.ToCsv(items);
            // Windows line breaks in the stack trace become single newlines across the whole row.
            returnString = returnString.Replace("\r\n", "\n");
            return returnString;
        }

        /// <summary>
        /// Does nothing, so lines stay in the StreamWriter's buffer until it fills or Close runs.
        /// </summary>
        public void Flush()
        {

        }

        public void Close()
        {
            m_streamWriter.Close();
        }
    }
}
