/*
 * Base class for terrain sources read from DWG or DXF drawings through an AutoCADFile. LoadFile
 * disposes any open drawing, creates a new AutoCADFile and opens the file; when an application
 * description was given, it passes the RealDWG environment check to the constructor. BrowseForFile
 * opens the file as soon as the user picks it. Load stores the units and window handle, resets the
 * model, reopens path plus demName, runs the subclass's LoadElevationDTM and, unless the user
 * aborted, builds the DTM. GetFieldList and ElevationFieldName let the caller choose which
 * attribute supplies elevation.
 */
using System;
using System.Collections.Generic;
using Syrofen.RealDWG;
using Syrofen.ProjectWiseFacade;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Bentley.Geometry;
using System.Collections;

namespace Syrofen.TerrainExtractor.Data.Store
{
  abstract class DemDXFFile : DemDTM, IDemDataSupportsFields, IDemFileBrowse, IDemElevationFieldName, IDemLoadable, IDemData, IDemLoadFile, IDisposable
  {
    /// <summary>
    /// Null until LoadFile runs and again after Dispose; subclasses reach it through ACADFile.
    /// </summary>
    private AutoCADFile m_ACADFile;
    private string m_ElevationFieldname = null;
    /// <summary>
    /// Null when the parameterless constructor was used, which makes LoadFile call the plain
    /// AutoCADFile constructor.
    /// </summary>
    private Syrofen.Framework.Application.IApplicationDescription m_ApplicationDescription;

    public DemDXFFile(Syrofen.Framework.Application.IApplicationDescription appDescription)
    {
      m_ApplicationDescription = appDescription;
    }

    public DemDXFFile() { }

    #region IDemFileBrowse

    public IFileProxy BrowseForFile()
    {
      string fileFilter = TextManager.Current["DataSourceFileNameCAD"] +
                          Syrofen.TerrainExtractor.Support.SupportLibrary.FileDialogFilterExtensionString("*.dwg;*.dxf");

      return BrowseForFile(fileFilter);
    }

    #endregion

    #region IDemDataSupportsFields

    /// <summary>
    /// Lists the Z label first, then the drawing's field names; with no open drawing the list is
    /// empty.
    /// </summary>
    public IList GetFieldList()
    {
      if (this.ACADFile != null && this.ACADFile.IsOpen())
      {
        ArrayList list = new ArrayList();
        list.Add(TextManager.Current["ht.ShapefileZField"]);
        list.AddRange(ACADFile.GetFieldNames());
        return list;
      }
      return (new ArrayList());
    }

    #endregion

    #region IDemData

    /// <summary>
    /// demModelStr is not used; this forwards to the eight-argument Load.
    /// </summary>
    public override bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project,
      Syrofen.Support.User.IProgressIndicator progress,
      Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd, string demModelStr)
    {
      return Load(dataset, path, demName, project, progress, xyUnit, zUnit, hWnd);
    }

    #endregion
    #region IDemLoadable Members

    public bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project, Syrofen.Support.User.IProgressIndicator progress, 
      Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd)
    {
      base.m_xyUnit = xyUnit;
      base.m_zUnit = zUnit;
      base.m_hwnd = hWnd;

      ResetDTM();

      // A file that won't open returns false without touching the progress indicator and without
      // throwing.
      if (LoadFile(System.IO.Path.Combine(path, demName)))
      {
        bool success = false;
        string failureString = null;

        try
        {
          LoadElevationDTM(progress);
          success = true;
        }
        catch (System.ApplicationException e)
        {
          // Only ApplicationException is caught, and it is rethrown with its message alone; other
          // exception types pass through unchanged.
          failureString = e.Message;
        }
        
        if (!success)
        {
          throw new System.ApplicationException(failureString);
        }
        else
        {
          // An aborted load still returns true, but Loaded stays false and no DTM is built.
          m_loaded = (!progress.IsAborted);
          if (m_loaded)
          {
            base.BuildDTM(progress);
          }
        }
        return (true);
      }

      return (false);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Does nothing when no drawing is held, which lets LoadFile call it first to release a
    /// previous drawing.
    /// </summary>
    public void Dispose()
    {
      if (this.ACADFile != null)
      {
        this.ACADFile.CloseFile();
        this.ACADFile.Dispose();
        m_ACADFile = null;
      }
    }

    #endregion

    #region IDemElevationFieldName

    public string ElevationFieldName
    {
      get { return (m_ElevationFieldname); }
      // The field list's first entry (the geometry Z, see GetFieldList) is kept as no field: the
      // point and contour loaders read the drawing's Z for a null field name.
      set { m_ElevationFieldname = value == TextManager.Current["ht.ShapefileZField"] ? null : value; }
    }

    #endregion

    #region IDemLoadable Members

    public ProgressTypeDuringLoad ProgressType
    {
      get { return ProgressTypeDuringLoad.ProgressStep; }
    }

    #endregion

    protected abstract void LoadElevationDTM(IProgressIndicator progress);

    /// <summary>
    /// The chosen file is opened right away, so its field list is available before Load. A file
    /// that won't open throws, and a cancelled dialog returns null.
    /// </summary>
    protected IFileProxy BrowseForFile(string fileFilter)
    {
      using (OpenFileWrapper fileDialog = new OpenFileWrapper())
      {
        fileDialog.AddExtension = true;
        fileDialog.CheckFileExists = true;
        fileDialog.CheckPathExists = true;
        fileDialog.DereferenceLinks = true;
        fileDialog.Filter = fileFilter;
        fileDialog.Multiselect = false;
        fileDialog.RestoreDirectory = true;

        if (fileDialog.ShowPrompt(null, false) == DialogResult.OK)
        {
          if (LoadFile(fileDialog.FileProxy.LocalFileName))
          {
            return fileDialog.FileProxy;
          }
          else
          {
            throw new System.ApplicationException(TextManager.Current["ht.InvalidFileChosen"]);
          }
        }
      }
      return null;
    }

    #region IDemLoadFile

    /// <summary>
    /// Each call replaces m_ACADFile. On an open failure the new, unopened object stays in place,
    /// and GetFieldList checks ACADFile.IsOpen() before using it.
    /// </summary>
    public bool LoadFile(string filename)
    {
      Dispose();

      if (m_ApplicationDescription != null)
      {
        m_ACADFile = new AutoCADFile(Syrofen.Framework.Library.FrameworkHelperLibrary.IsMatchingRealDWGEnvironment(m_ApplicationDescription.LicensePlatformType));
      }
      else
      {
        m_ACADFile = new AutoCADFile();
      }
      if (ACADFile.OpenFile(filename))
      {
        return (true);
      }
      else
      {
        return (false);
      }
    }

    #endregion

    protected AutoCADFile ACADFile
    {
      get { return (m_ACADFile); }
    }

  }

}
