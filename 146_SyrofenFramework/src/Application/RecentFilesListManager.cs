/*
 * Keeps a fixed-size list of recently opened documents, with the most recent in slot 0, and
 * mirrors that list into menu items through an IMenuItemEditor. FromDirectory loads an instance
 * through a settings file in the given directory, and Save writes it back the same way. AddPath
 * and RemovePath reorder the slot array and then call AdjustMenuItems, which rebuilds the menu
 * from the non-null slots, so an editor must be present before either is called. Read and Write
 * store one child element per slot, and the element's name selects the document type.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// The root name matters only to the XmlSerializer paths further down; the storage format uses
    /// Name and Write instead.
    /// </summary>
    [XmlRoot("RecentFiles", IsNullable = false)]
    public class RecentFilesListManager: IStorageElement
    {
        public static readonly string SETTINGS_FILE =
               "Syrofen.Framework.Application.RecentFilesListManager.xml";
        public static readonly int DEFAULT_FILE_LIST_COUNT = 4;
        private static readonly string RECENT_FILE_ELEMENT_NAME = "RecentFile";
        private static readonly string RECENT_PROJECTWISE_FILE_ELEMENT_NAME = "RecentProjectWiseFile";

        private static readonly int m_maxLength = 40;

        public static RecentFilesListManager FromDirectory(String asDirectory, IMenuItemEditor aeditor)
        {
            return FromDirectory(asDirectory, aeditor, RecentFilesListManager.DEFAULT_FILE_LIST_COUNT);
        }

        /// <summary>
        /// The settings file is located through SettingsPath, and the editor and maximum count go
        /// to its Instantiate, whose result is cast back to this type.
        /// </summary>
        public static RecentFilesListManager FromDirectory(String asDirectory, IMenuItemEditor aeditor, int aiRecentFilesMax)
        {
            RecentFilesListManagerSettingsFile file = NewSettingsFile(asDirectory);

            return (RecentFilesListManager)file.Instantiate(aeditor, aiRecentFilesMax);
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one leaves the editor null
        /// and creates DEFAULT_FILE_LIST_COUNT empty slots.
        /// </summary>
        public RecentFilesListManager()
            : this(null)
        {
            return;
        }

        public RecentFilesListManager(IMenuItemEditor aeditor)
            : this(aeditor, RecentFilesListManager.DEFAULT_FILE_LIST_COUNT)
        {
        }

        public RecentFilesListManager(IMenuItemEditor aeditor, int numPaths)
        {
            m_imenuitemeditor = aeditor;
            m_documents = new SyrofenDocumentSpecification[numPaths];
        }

        public SyrofenDocumentSpecification[] Documents
        {
            get { return m_documents; }
        }

        public int NumberOfFiles
        {
            get { return m_documents.Length; }

            // Resizing keeps the leading entries. Shrinking 4 slots to 2 keeps slots 0 and 1, and
            // growing 2 slots to 4 adds two null slots. Setting the current length does nothing.
            set
            {
                if (m_documents.Length != value)
                {
                    SyrofenDocumentSpecification[] oldResultSolutions = m_documents;
                    m_documents = new SyrofenDocumentSpecification[value];
                    Array.Copy(oldResultSolutions, m_documents, Math.Min(oldResultSolutions.Length, m_documents.Length));
                }
            }
        }

        /// <summary>
        /// document must not be null, since Equals is called on it. If it already sits at slot k,
        /// entries 0 to k-1 move down one and it goes to slot 0; otherwise the last slot is
        /// overwritten. Example with [A,B,C,D]: adding C gives [C,A,B,D], and adding E gives
        /// [E,A,B,C].
        /// </summary>
        public void AddPath(SyrofenDocumentSpecification document)
        {
            int index = Documents.Length - 1;

            for (int i = 0; i < Documents.Length; ++i)
            {
                if (document.Equals(Documents[i]))
                {
                    index = i;

                    break;
                }
            }

            // A null predecessor is not copied down, so the slot below it keeps its value: with
            // [A,null,null,null], adding B gives [B,A,null,null].
            for (int i = index; i > 0; --i)
            {
                if (Documents[i - 1] != null)
                {
                    Documents[i] = Documents[i - 1];
                }
            }

            Documents[0] = document;

            AdjustMenuItems();
        }

        /// <summary>
        /// Menu numbers follow slot position, not the count of listed documents. The two lists stay
        /// parallel so that each caption matches its document.
        /// </summary>
        public void AdjustMenuItems()
        {
            ArrayList descriptions = new ArrayList();
            ArrayList documentList = new ArrayList();

            for (int i = 0; i < Documents.Length; ++i)
            {
                if (Documents[i] != null)
                {
                    // Each caption is the TextManager entry filled with the mnemonic, the
                    // document's Prefix and its label shortened to 40 characters.
                    string maskDescription = TextManager.Current["hfa.menu.RecentFilesListManagerAdjustMenuItemsTextMnemonicStringForIndexDocumentPrefixCompactPath",
                        MnemonicStringFor(i + 1),
                        Documents[i].Prefix, CompactPath(Documents[i].TagLabel())];
                    descriptions.Add(maskDescription);
                    documentList.Add(Documents[i]);
                }
            }

            this.MenuItemEditor.ReplaceItems(descriptions, documentList);
        }

        /// <summary>
        /// Allowed slot counts run from 1 to 15; MnemonicStringFor gives counts above 10 plain
        /// numbers.
        /// </summary>
        public static Syrofen.Framework.Support.NumericRangeValidater RecentFilesMaxValidater
        {
            get
            {
                return Syrofen.Framework.Support.NumericRangeValidater.MinimumMaximum(1, 15);
            }
        }

        /// <summary>
        /// Matches by reference, whereas AddPath uses Equals. Later entries shift up one and the
        /// last slot is cleared, so removing B from [A,B,C,D] gives [A,C,D,null]. When no slot
        /// matches, index stays at the last slot, and only that slot is cleared.
        /// </summary>
        public void RemovePath(SyrofenDocumentSpecification document)
        {
            int index = Documents.Length - 1;

            for (int i = 0; i < Documents.Length; ++i)
            {
                if (Documents[i] == document)
                {
                    index = i;

                    break;
                }
            }

            for (int i = index; i < Documents.Length - 1; ++i)
            {
                Documents[i] = Documents[i + 1];
            }

            Documents[Documents.Length - 1] = null;

            AdjustMenuItems();
        }

        public void Save(String asDirectory, IStorageWriteContext acontext)
        {
            SaveSyrofenStorage(asDirectory, acontext);
        }

        #region IStorageElement Members

        public int Id
        {
            get { return (1); }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return ("RecentFilesListManager"); }
        }

        public int Version
        {
            get { return (1); }
        }

        public void PostRead()
        {
            return;
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            if (aiVersion != this.Version)
            {
                throw new StorageVersionException(this, aiVersion);
            }

            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            // The stored count is capped at the current slot count: a file listing 6 entries, read
            // into 4 slots, reads only the first 4 elements.
            int recentFilesCount = xmlStream.ReadIntAttribute("NumberOfFiles");
            recentFilesCount = Math.Min(recentFilesCount, this.NumberOfFiles);
            int i = 0;

            for (int count = 0; count < recentFilesCount; ++count)
            {
                xmlStream.NextContentNode();

                SyrofenDocumentSpecification document;

                // The element name chooses the document type; any other name aborts the read with
                // a StorageException.
                if (xmlStream.Name == RECENT_FILE_ELEMENT_NAME)
                {
                    document = new LocalFileDocumentSpecification();
                }
                else if (xmlStream.Name == RECENT_PROJECTWISE_FILE_ELEMENT_NAME)
                {
                    document = new ProjectWiseDocumentSpecification();
                }
                else
                {
                    throw new StorageException(TextManager.Current["hfa.error.StorageExceptionReadExpectingRecentFileElementNameOrRecentProjectWiseFileElementName", RECENT_FILE_ELEMENT_NAME, RECENT_PROJECTWISE_FILE_ELEMENT_NAME]);
                }

                // A document whose own Read returns false is dropped and i does not advance, so
                // accepted documents stay packed from slot 0 and the slots after them are cleared
                // below.
                if (document.Read(xmlStream))
                {
                    this.Documents[i] = document;
                    ++i;
                }
            }

            while (i < this.NumberOfFiles)
            {
                this.Documents[i++] = null;
            }

            return;
        }

        /// <summary>
        /// Writes the slot count followed by one element per slot, empty slots included, so the
        /// count attribute equals the number of child elements.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)astream;

            xstream.WriteAttribute("NumberOfFiles", this.NumberOfFiles);

            foreach (SyrofenDocumentSpecification document in Documents)
            {
                // Empty slots and local files share the RecentFile element, and an empty slot
                // carries only an empty Path attribute. Every other document type is written as
                // RecentProjectWiseFile.
                if ((document == null) ||
                    (document is LocalFileDocumentSpecification))
                {
                    xstream.WriteStartElement(RECENT_FILE_ELEMENT_NAME);

                    if (document == null)
                    {
                        xstream.WriteAttribute("Path", String.Empty);
                    }
                    else
                    {
                        document.Write(xstream);
                    }
                }
                else
                {
                    xstream.WriteStartElement(RECENT_PROJECTWISE_FILE_ELEMENT_NAME);

                    document.Write(xstream);
                }

                xstream.WriteEndElement();
            }

            return;
        }

        #endregion

        private string CompactPath(String sourcePath)
        {
            return (FileLibrary.CompactPath(sourcePath, RecentFilesListManager.m_maxLength, true));
        }

        /// <summary>
        /// Index 0 is the most recent document, null marks an empty slot, and the array length is
        /// the list's capacity.
        /// </summary>
        private SyrofenDocumentSpecification[] m_documents;

        private IMenuItemEditor MenuItemEditor
        {
            get { return m_imenuitemeditor; }
            set { m_imenuitemeditor = value; }
        }

        /// <summary>
        /// Numbers 1 to 9 become "&amp;1" to "&amp;9", and 10 becomes "1&amp;0", with the &amp;
        /// placed before the digit that acts as the mnemonic. 11 and above get no &amp;, so 12
        /// gives "12".
        /// </summary>
        private String MnemonicStringFor(int ai)
        {
            if (ai < 10)
            {
                return ("&" + Convert.ToString(ai, CultureInfo.InvariantCulture));
            }
            else if (ai == 10)
            {
                return ("1&0");
            }

            return (Convert.ToString(ai, CultureInfo.InvariantCulture));
        }

        private static RecentFilesListManagerSettingsFile NewSettingsFile(String asDirectory)
        {
            return new RecentFilesListManagerSettingsFile("RecentFilesListManager", SettingsPath(asDirectory));
        }

        /// <summary>
        /// Deserializes a whole instance with XmlSerializer. Any failure, such as a missing file,
        /// is traced at Debug2 and yields null, and the finally block closes the reader on both
        /// paths.
        /// </summary>
        private static RecentFilesListManager ReadFromXmlSerialization(String astringPath)
        {
            RecentFilesListManager manager = null;
            TextReader reader = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof (RecentFilesListManager));

                reader = new StreamReader(astringPath);
                manager = (RecentFilesListManager) serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, typeof(RecentFilesListManager), "ReadFrom",
                          e, (e.InnerException != null) ? e.InnerException.Message : String.Empty);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return (manager);
        }

        /// <summary>
        /// Saving builds its settings file the same way FromDirectory does, so load and save
        /// resolve the same path.
        /// </summary>
        private void SaveSyrofenStorage(String asDirectory, IStorageWriteContext acontext)
        {
            RecentFilesListManagerSettingsFile file = NewSettingsFile(asDirectory);

            file.Save(this, acontext);
        }

        /// <summary>
        /// Serializes this instance to the settings path with XmlSerializer, overwriting the file;
        /// failures are traced at Debug2 and are not thrown.
        /// </summary>
        private void SaveXmlSerialization(String asDirectory)
        {
            TextWriter writer = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType());

                writer = new StreamWriter(SettingsPath(asDirectory));
                serializer.Serialize(writer, this);
            }

            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "Save",
                          e, (e.InnerException != null) ? e.InnerException.Message : String.Empty);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// A null directory yields the bare file name, which resolves against the current working
        /// directory.
        /// </summary>
        private static String SettingsPath(String asDirectory)
        {
            if (asDirectory != null)
            {
                return (System.IO.Path.Combine(asDirectory, RecentFilesListManager.SETTINGS_FILE));
            }

            return (RecentFilesListManager.SETTINGS_FILE);
        }

        private IMenuItemEditor m_imenuitemeditor;
    }
}
