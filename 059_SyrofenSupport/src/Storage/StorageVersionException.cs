/*
 * Reports an element whose stored version the reader cannot handle, with a flag telling the XML
 * reader whether to skip that element or abort.
 */
using System.Globalization;

using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Thrown when version problems are found in the data.
  /// </summary>
  public class StorageVersionException : StorageException
  {
    /// <summary>
    /// Set once at construction. XmlStorageFileBase reads it to decide between skipping and
    /// rethrowing.
    /// </summary>
    private bool m_boolRecoverable;

    public StorageVersionException
      (IStorageElement aelement, int aiVersion)
      : this (aelement, aiVersion, false)
    {
      return;
    }

    /// <summary>
    /// The message is built from the element's Name and the offending version, formatted with the
    /// invariant culture.
    /// </summary>
    public StorageVersionException
      (IStorageElement aelement, int aiVersion, bool aboolRecoverable)
      : base(TextManager.Current["hssUnexpectedElementVersion", aelement.Name, aiVersion.ToString(CultureInfo.InvariantCulture)])
    {
      m_boolRecoverable = aboolRecoverable;
    }

    #region Properties

    public bool IsRecoverable
    {
      get
      {
        return m_boolRecoverable;
      }
    }

    #endregion // Properties
  }
}
