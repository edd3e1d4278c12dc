using Syrofen.Support.Storage;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Manager
  {
  public class ExternalToolsManagerSettingsFile : SimpleSettingsFile
    {
    #region Construction/Destruction

    public ExternalToolsManagerSettingsFile(string astringLabel, string astringFullPath ) :
      base(astringLabel, astringFullPath)
      {
      m_stringPath = astringFullPath;
      }

    #endregion

    /// <summary>
    /// Override to instantiate the object the settings file is read into. The manager is
    /// editable only if the settings file can be written.
    /// </summary>
    /// <param name="aarrayArg">Not used.</param>
    /// <returns>An instance of ExternalToolElementManager.</returns>
    protected override IStorageElement NewStorageElement(object[] aarrayArg)
      {
      // The manager is editable only if the file can be written and is not read-only.
      return new ExternalToolElementManager(FileLibrary.IsAuthorizedForWrite(m_stringPath) && !FileLibrary.IsReadOnlySafely(m_stringPath));
      }

    #region Fields
    private string m_stringPath;
    #endregion
    }
  }
