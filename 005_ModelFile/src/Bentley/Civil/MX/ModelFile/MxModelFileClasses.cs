using System;
using System.Runtime.InteropServices;
using Bentley.Civil.MX.StyleSetReader;
using Bentley.Civil.BCSystem;
using Bentley.Geometry;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;
using Bentley.Civil.DTM;
using Bentley.Civil.DTM.ImportExport;

namespace Bentley.Civil.MX.ModelFile
{
  #region ModelStringData
  /// <summary>
  /// This class is the controler of importing MX string to DTM model string,
  /// including source model name,source model string name, target model name and
  /// import option
  /// </summary>
  public class ModelStringData
  {
    /// <summary>
    /// Holds the source model and string names and options for moving string data into a terrain
    /// model.
    /// </summary>
    private string m_ModelName;
    private string m_StringName;
    private bool m_AddToCurrentModelFile;
    private bool m_MetricProjectSettings;
    private IECInstance m_exportControler;

    /// <summary>
    /// Gets or sets model name.
    /// </summary>
    public string ModelName
    {
      get { return m_ModelName; }
      set { m_ModelName = value; }
    }
    /// <summary>
    /// Gets or sets string name inside model.
    /// </summary>
    public string StringName
    {
      get { return m_StringName; }
      set { m_StringName = value; }
    }
    /// <summary>
    /// Gets or sets a value indicating whether save string into
    /// current model file or bc model file.
    /// </summary>
    public bool AddToCurrentModelFile
    {
      get { return m_AddToCurrentModelFile; }
      set { m_AddToCurrentModelFile = value; }
    }
    /// <summary>
    /// Gets or sets a value indicating whether metric project setting
    /// or English project setting.
    /// </summary>
    public bool MetricProjectSettings
    {
      get { return m_MetricProjectSettings; }
      set { m_MetricProjectSettings = value; }
    }
    /// <summary>
    /// Gets or sets ec classtype controler.
    /// </summary>
    public IECInstance exportControler
    {
      get { return m_exportControler; }
      set { m_exportControler = value; }
    }

  }
  #endregion

  #region strings
  /// <summary>
  /// Loads localized text from the "LocalizableStrings" resources in this assembly.
  /// </summary>
  public class StringLocalizer : BCSystem.ResourceManager.StringLocalizerBase
  {
    #region singleton
    static StringLocalizer m_stringLocalizer;
    /// <summary>
    /// Gets a singleton, an instance of this entire class.
    /// </summary>
    public static StringLocalizer Instance
    {
      get
      {
        // Lazy creation is not locked, so two threads arriving at once can each build an instance.
        if (null == m_stringLocalizer)
          m_stringLocalizer = new StringLocalizer ();

        return m_stringLocalizer;

      }
    }
    #endregion singleton
    /// <summary>
    /// private constructor for a singleton pattern.
    /// </summary>
    private StringLocalizer ()
      : base ("LocalizableStrings", System.Reflection.Assembly.GetExecutingAssembly ())
    {
    }


  }
  #endregion

  /// <summary>
  /// Class representing a MX MaskTable.
  /// </summary>
  public partial class MXMaskFile : IDisposable
  {
    unsafe MXMaskTable* m_maskTable;

    /// <summary>
    /// Constructor for a MX MaskFile.
    /// </summary>
    public unsafe MXMaskFile ()
    {
      // The size is given as a literal sum, not sizeof, so it must match the native mask table
      // layout.
      MXMaskTable * pMxMask = (MXMaskTable *)NativeMethods.Malloc (12 + 4 + 4);
      try
      {
        // When allocation fails, control falls through and the table is left null.
        if (null != pMxMask)
        {
          m_maskTable = NativeMethods.MXMaskTable_construct_C_MXMaskTable (pMxMask);
          return;
        }
      }
      catch
      {
        // If construction throws, the block is freed before the exception continues.
        NativeMethods.Free (pMxMask);
        throw;
      }
      m_maskTable = null;

    }

    /// <summary>
    /// True runs managed cleanup through DisposeInternal; false runs finalizer-path cleanup through
    /// DestructorInternal.
    /// </summary>
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)]bool disposing)
    {
      if (disposing)
      {
        DisposeInternal ();
      }
      else
      {
        DestructorInternal ();
      }
    }

    /// <summary>
    /// Implements <see cref="IDisposable.Dispose"/> interface.
    /// Cleans the class resourses that are owned by the managed/unmanaged code.
    /// </summary>
    /// <remarks>
    /// Disposing process occurs in two stages (managed and unmanaged) and is initiated by managed objects only. 
    /// This implies that unmanaged inner class is not suppose to be disposed directly by the end user unless
    /// garbage collector issues finalization call.
    /// </remarks>
    public void Dispose ()
    {
      Dispose (true);
      // Finalization is suppressed after explicit disposal so native cleanup does not run twice.
      GC.SuppressFinalize (this);
    }
  }
}
