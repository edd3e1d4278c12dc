/*
 * Loads a terrain surface from a LandXML file. Load imports all surfaces through the LandXml
 * importer, keeps only the first as DTMInput and builds the DTM from it. BrowseForFile only lets
 * the user pick a file, which Load reads later. Dispose resets the model.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Bentley.Civil.LandXml;
using Bentley.Civil.DTM;
using Bentley.Geometry;

namespace Syrofen.TerrainExtractor.Data.Store
{
  class DemLandXML : DemDTM, IDemLoadable, IDemData, IDemFileBrowse, IDisposable
  {
    public DemLandXML()
    {
    }

    #region IDemLoadable Members

    public bool Load(object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd)
    {
      string filepath = System.IO.Path.Combine(path, demName);

      base.m_xyUnit = xyUnit;
      base.m_zUnit = zUnit;
      base.m_hwnd = hWnd;
      // Cleared first so that a failed import leaves the source marked as not loaded.
      m_loaded = false;
      ResetDTM();

      DTM[] dtm;
      try
      {
        // Any exception from the import is replaced by one localized ApplicationException, which
        // drops the original message.
        dtm = LandXml.GetInstance().ImportSurfaces(filepath);
      }
      catch 
      {
        throw new System.ApplicationException(TextManager.Current["ht.UnableToLoadLandXmlFile"]);
      }

      // With several surfaces only dtm[0] is used; for example, a file with three surfaces loads
      // the first and ignores the other two.
      if (dtm.Length != 0)
      {
        base.DTMInput = dtm[0];
        m_loaded = true;
      }
      
      // Finding no surface throws rather than returning false; this method never returns false.
      if (dtm.Length == 0)
      {
        throw new System.ApplicationException(TextManager.Current["NoSurfaceInTerrainModel"]);
      }

      if (m_loaded)
      {
        BuildDTM(progress);
      }

      return (true);
    }

    public override bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project, Syrofen.Support.User.IProgressIndicator progress,
      Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd, string demModelStr)
    {
      return Load(dataset, path, demName, project, progress, xyUnit, zUnit, hWnd);
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      ResetDTM();
    }

    #endregion

    #region IDemFileBrowse

    public IFileProxy BrowseForFile()
    {
      string fileFilter = TextManager.Current["DataSourceFileNameLandXML"] +
                          Syrofen.TerrainExtractor.Support.SupportLibrary.FileDialogFilterExtensionString("*.xml");

      return (BrowseForFile(fileFilter));
    }

    #endregion

    #region IDemLoadable Members

    /// <summary>
    /// Reports unbounded animation, as this load sets no step count on the progress indicator.
    /// </summary>
    public ProgressTypeDuringLoad ProgressType
    {
      get { return ProgressTypeDuringLoad.UnboundedAnimation; }
    }

    #endregion

    public override DemTypes Type
    {
      get
      {
        return DemTypes.LandXml;
      }
    }

    /// <summary>
    /// Unlike the CAD and shapefile sources, this does not open or check the file.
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
          return fileDialog.FileProxy;
        }
      }
      return null;
    }
  }

}
