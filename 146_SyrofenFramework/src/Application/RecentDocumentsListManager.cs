/*
 * Keeps a fixed-size array of recent document specifications, most recent first, and mirrors it
 * into a menu through an IMenuItemEditor. AddPath moves a document to the front and RemovePath
 * deletes one, shifting the others; both then rebuild the menu from the non-null slots. The array
 * is saved as an XML settings file in a given directory through the storage framework, with each
 * slot written under one of two element names by document kind. Reading clips the stored count to
 * the array size and packs successfully read entries to the front.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
  /// <summary>
  /// RecentDocumentsListManager class manages a list of recently used document paths.
  /// Upon connection to a forms menu item editor it can maintain the list corresponding to user interactions.
  /// or programmatically.
  /// 
  /// To connect to a forms menu item editor, pass that interface to the constructor.
  /// </summary>
  [XmlRoot("RecentFiles", IsNullable = false)]
  public class RecentDocumentsListManager : IStorageElement, IStorageAtom, INamable
  {
    #region Fields
    //file name
    public static readonly string SETTINGS_FILE = "Syrofen.Framework.Application.RecentFilesListManager.xml";
    // Recent file default limit
    public static readonly int DEFAULT_FILE_LIST_COUNT = 25;

    //recently used lists
    private IMenuItemEditor m_imenuitemeditor;
    private SyrofenDocumentSpecification[] m_documents;
    #endregion

    #region Construction
    // programs check for this file to load on startup
    // -----------------------------------------------------------------------------
    public static RecentDocumentsListManager FromDirectory(string asDirectory, IMenuItemEditor aeditor)
    {
      return FromDirectory(asDirectory, aeditor, DEFAULT_FILE_LIST_COUNT);
    }

    /// <summary>
    /// aiRecentFilesMax sets the array size; the settings file is looked up under asDirectory, or
    /// by bare file name when asDirectory is null.
    /// </summary>
    public static RecentDocumentsListManager FromDirectory(string asDirectory, IMenuItemEditor aeditor, int aiRecentFilesMax)
    {
      return (RecentDocumentsListManager)NewSettingsFile(asDirectory).Instantiate(aeditor, aiRecentFilesMax);
    }

    public RecentDocumentsListManager()
      : this(null) { }

    public RecentDocumentsListManager(IMenuItemEditor aeditor)
      : this(aeditor, DEFAULT_FILE_LIST_COUNT)
    { }

    /// <summary>
    /// numPaths fixes the capacity, and all slots start null.
    /// </summary>
    public RecentDocumentsListManager(IMenuItemEditor aeditor, int numPaths)
    {
      m_imenuitemeditor = aeditor;
      m_documents = new SyrofenDocumentSpecification[numPaths];
    }

    public void Read(IStorageReadStream astream, int aiVersion)
    {
      // Only storage version 1 is accepted.
      if (aiVersion != Version)
        throw new StorageVersionException(this, aiVersion);
      IStorageXmlReadStream _xml = (IStorageXmlReadStream)astream;
      int _numFilesToRead = _xml.ReadIntAttribute("NumberOfFiles");
      // The stored count is clipped to the array size; for example, 30 stored entries with 25
      // slots reads only the first 25 elements and leaves the rest unread.
      _numFilesToRead = Math.Min(_numFilesToRead, NumberOfFiles);

      int _j = 0;

      for (int _i = 0; _i < _numFilesToRead; _i++)
      {
        // Each element must carry one of the two recent-file element names, otherwise a
        // StorageException ends the read partway through.
        _xml.NextContentNode();
        SyrofenDocumentSpecification _document;
        if (_xml.Name == RECENT_FILE_ELEMENT_NAME)
          _document = new LocalFileDocumentSpecification();
        else if (_xml.Name == RECENT_PROJECTWISE_FILE_ELEMENT_NAME)
          _document = new ProjectWiseDocumentSpecification();
        else
          throw new StorageException(TextManager.Current["hfa.error.StorageExceptionReadExpectingRecentFileElementNameOrRecentProjectWiseFileElementName", RECENT_FILE_ELEMENT_NAME, RECENT_PROJECTWISE_FILE_ELEMENT_NAME]);
        // Entries whose Read returns false are dropped and later ones move up, so _j can trail _i;
        // if the second of three fails, slots 0 and 1 receive the first and third.
        if (_document.Read(_xml))
        {
          Documents[_j] = _document;
          _j++;
        }
      }

      // Clears the remaining slots so entries from before the read do not survive it.
      while (_j < NumberOfFiles)
        Documents[_j++] = null;
    }

    public void PostRead()
    {
    }

    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream _xml = (IStorageXmlWriteStream)astream;
      // Records the array length rather than the used count, so every slot, empty ones included,
      // is written.
      _xml.WriteAttribute("NumberOfFiles", NumberOfFiles);
      foreach (SyrofenDocumentSpecification _document in Documents)
      {
        // Null slots become local-file elements with an empty Path; whether they come back as
        // entries on reading depends on that element's Read.
        if (_document == null || _document is LocalFileDocumentSpecification)
        {
          _xml.WriteStartElement(RECENT_FILE_ELEMENT_NAME);
          if (_document == null)
            _xml.WriteAttribute("Path", string.Empty);
          else
            _document.Write(_xml);
        }
        else
        {
          _xml.WriteStartElement(RECENT_PROJECTWISE_FILE_ELEMENT_NAME);
          _document.Write(_xml);
        }
        _xml.WriteEndElement();
      }
    }

    /// <summary>
    /// Local files open in Windows Explorer with the file selected, after quotes are stripped from
    /// the path; the other kind is passed to the shell as it is. Any exception from starting the
    /// process, or any other document type, yields false.
    /// </summary>
    public bool OpenDocumentLocation(SyrofenDocumentSpecification document)
    {
      bool _success = false;
      try
      {
        if (document is LocalFileDocumentSpecification)
        {
          System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + document.ToString().Replace("\"", string.Empty) + "\"");
          _success = true;
        }
        else if (document is ProjectWiseDocumentSpecification)
        {
          System.Diagnostics.Process.Start(document.ToString());
          _success = true;
        }
      }
      catch
      {
        _success = false;
      }
      return _success;
    }

    public void AddPath(SyrofenDocumentSpecification document)
    {
      //If the document already exists in the list, then find its index.
      //Otherwise set its index to the last document in the list (it will be overwritten).
      int _i = Documents.Length - 1;
      // document must not be null, because Equals is called on it; when no slot matches, _i stays
      // on the last slot, so that entry is dropped.
      for (int j = 0; j < Documents.Length; j++)
      {
        if (document.Equals(Documents[j]))
        {
          _i = j;
          break;
        }
      }

      //Move all of the documents down to make first index empty
      for (int j = _i; j > 0; j--)
      {
        if (Documents[j - 1] != null)
        {
          Documents[j] = Documents[j - 1];
        }
      }

      Documents[0] = document;
      AdjustMenuItems();
    }

    //Iterates over the documents and inserts them into the menu item collection.
    public void AdjustMenuItems()
    {
      ArrayList _menuitems = new ArrayList();
      ArrayList _paths = new ArrayList();

      for (int i = 0; i < Documents.Length; i++)
      {
        if (Documents[i] != null)
        {
          // The menu text is the file-name part of the document's tag label; texts and document
          // objects go to ReplaceItems as parallel lists. AddPath and RemovePath end here, so both
          // need a manager built with a menu item editor.
          string _menuitem = Path.GetFileName(Documents[i].TagLabel());
          _menuitems.Add(_menuitem);
          _paths.Add(Documents[i]);
        }
      }
      MenuItemEditor.ReplaceItems(_menuitems, _paths);
    }

    public static NumericRangeValidater RecentFilesMaxValidater
    {
      get
      {
        return NumericRangeValidater.MinimumMaximum(1, 50);
      }
    }

    /// <summary>
    /// Matches with == rather than Equals; when nothing matches, only the last slot is cleared. For
    /// example, removing B from [A,B,C] gives [A,C,null].
    /// </summary>
    public void RemovePath(SyrofenDocumentSpecification document)
    {
      //Find the index of the path.  Default it to the last path which may be empty or overwritten.
      int _i = Documents.Length - 1;

      for (int i = 0; i < Documents.Length; i++)
      {
        if (Documents[i] == document)
        {
          _i = i;
          break;
        }
      }

      //Move all the paths up to make the last one empty
      for (int i = _i; i < Documents.Length - 1; i++)
      {
        Documents[i] = Documents[i + 1];
      }
      Documents[Documents.Length - 1] = null;
      AdjustMenuItems();
    }

    public void Save(string asDirectory, IStorageWriteContext acontext)
    {
      SaveSyrofenStorage(asDirectory, acontext);
    }

    public SyrofenDocumentSpecification[] Documents
    {
      get
      {
        return m_documents;
      }
    }

    public int NumberOfFiles
    {
      get
      {
        return m_documents.Length;
      }
      set
      {
        // A different size resizes the array, keeping the leading entries and dropping or
        // null-padding the tail; the menu is not rebuilt here.
        if (m_documents.Length != value)
          Array.Resize(ref m_documents, value);
      }
    }
    #endregion

    #region IStorageAtom
    public int Id
    {
      get { return 1; }
    }

    public bool LazyRead
    {
      get { return false; }
    }

    public string Name
    {
      get { return "RecentFilesListManager"; }
    }

    public int Version
    {
      get { return 1; }
    }
    #endregion

    #region Implementation
    private string CompactPath(string sourcePath)
    {
      return FileLibrary.CompactPath(sourcePath, m_maxLength, true);
    }

    //Accessor
    //
    private IMenuItemEditor MenuItemEditor
    {
      get { return m_imenuitemeditor; }
      set { m_imenuitemeditor = value; }
    }

    /// <summary>
    /// Maps from integers to string creating mnemonic strings
    /// </summary>
    /// <param name="ai">The integer to map</param>
    /// <remarks>
    /// Since 10 uses two digits it is not practically convertable with alt-key
    /// so the mnemonic string is just the number.
    /// </remarks>
    private string MnemonicStringFor(int ai)
    {
      // For example, 3 gives "&3", 10 gives "1&0" and 11 gives "11"; values below 1 also take the
      // first branch.
      if (ai <= 9)
        return "&" + Convert.ToString(ai, CultureInfo.InvariantCulture);
      if (ai == 10)
        return "1&0";
      return Convert.ToString(ai, CultureInfo.InvariantCulture);
    }

    // -----------------------------------------------------------------------------
    // -----------------------------------------------------------------------------
    private static RecentDocumentsListManagerSettingsFile NewSettingsFile(string asDirectory)
    {
      return new RecentDocumentsListManagerSettingsFile("RecentDocumentsListManager", SettingsPath(asDirectory));
    }

    private static RecentDocumentsListManager ReadFromXmlSerialization(string astringPath)
    {
      RecentDocumentsListManager _result = null;
      TextReader _reader = null;

      try
      {
        XmlSerializer _ser = new XmlSerializer(typeof(RecentDocumentsListManager));
        _reader = new StreamReader(astringPath);
        XmlReaderSettings _settings = new XmlReaderSettings();
        // DTDs are rejected and no resolver is set, so external resources are not fetched during
        // deserialization; any failure is traced and null is returned.
        _settings.DtdProcessing = DtdProcessing.Prohibit;
        _settings.XmlResolver = null;
        _result = (RecentDocumentsListManager)_ser.Deserialize(XmlReader.Create(_reader, _settings));
      }
      catch (Exception e)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(RecentDocumentsListManager), "ReadFrom", e, e.InnerException != null ? e.InnerException.Message : string.Empty);
      }
      finally
      {
        if (_reader != null)
          _reader.Close();
      }
      return _result;
    }

    private void SaveSyrofenStorage(string asDirectory, IStorageWriteContext acontext)
    {
      NewSettingsFile(asDirectory).Save(this, acontext);
    }

    private void SaveXmlSerialization(string asDirectory)
    {
      TextWriter _writer = null;
      try
      {
        XmlSerializer _ser = new XmlSerializer(GetType());
        // Overwrites any existing settings file; errors are traced, not thrown.
        _writer = new StreamWriter(SettingsPath(asDirectory));
        _ser.Serialize(_writer, this);
      }
      catch (Exception e)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Save", e, e.InnerException != null ? e.InnerException.Message : string.Empty);
      }
      finally
      {
        if (_writer != null)
          _writer.Close();
      }
    }

    private static string SettingsPath(string asDirectory)
    {
      return asDirectory != null
        ? Path.Combine(asDirectory, SETTINGS_FILE)
        : SETTINGS_FILE;
    }

    private static readonly string RECENT_FILE_ELEMENT_NAME = "RecentFile";
    private static readonly string RECENT_PROJECTWISE_FILE_ELEMENT_NAME = "RecentProjectWiseFile";

    private static readonly int m_maxLength = 40;

    #endregion
  }
}
