/*
 * Holds the inputs of one file conversion: source and target paths, options for handling result
 * files, a progress indicator and an owner window. The original and ultimate file names are set
 * once from the constructor's source and target. SourceFileName and TargetFileName can be
 * reassigned later, so the two pairs can differ during a conversion.
 */
using System.Windows.Forms;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public class FileConversionSettings
  {
    private bool copyResultFiles;
    private string originalFileName;
    /// <summary>
    /// Result files are processed unless a caller turns this off.
    /// </summary>
    private bool processResultFiles = true;
    private string sourceFileName;
    private string targetFileName;
    private string ultimateFileName;
    private IWin32Window ownerWindow;
    private IProgressIndicator progressIndicator;

    /// <summary>
    /// Leaves all four file names and the owner window null.
    /// </summary>
    public FileConversionSettings(IProgressIndicator progressIndicator)
      : this(null, null, progressIndicator, null)
    {}

    public FileConversionSettings(string sourceFileName, string targetFileName, IProgressIndicator progressIndicator, IWin32Window ownerWindow)
    {
      this.sourceFileName = originalFileName = sourceFileName;
      this.targetFileName = ultimateFileName = targetFileName;
      this.progressIndicator = progressIndicator;
      this.ownerWindow = ownerWindow;
    }

    public bool ProcessResultFiles
    {
      get
      {
        return processResultFiles;
      }
      set
      {
        processResultFiles = value;
      }
    }

    /// <summary>
    /// When true, result files are copied to their new names; when false they are moved, replacing
    /// any existing file.
    /// </summary>
    public bool CopyResultFiles
    {
      get
      {
        return copyResultFiles;
      }
      set
      {
        copyResultFiles = value;
      }
    }

    public IProgressIndicator ProgressIndicator
    {
      get
      {
        return progressIndicator;
      }
      set
      {
        progressIndicator = value;
      }
    }

    public IWin32Window OwnerWindow
    {
      get
      {
        return ownerWindow;
      }
    }

    public string OriginalFileName
    {
      get
      {
        return originalFileName;
      }
    }

    public string SourceFileName
    {
      get
      {
        return sourceFileName;
      }
      set
      {
        sourceFileName = value;
      }
    }

    public string TargetFileName
    {
      get
      {
        return targetFileName;
      }
      set
      {
        targetFileName = value;
      }
    }

    public string UltimateFileName
    {
      get
      {
        return ultimateFileName;
      }
    }
  }
}
