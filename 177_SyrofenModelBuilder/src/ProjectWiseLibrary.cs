#region Using

using System;
using System.IO;

using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder.Support;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Loads a ProjectWise file into a temporary and returns the file name. 
  /// </summary>
  public sealed partial class ProjectWiseLibrary
  {
    /// <summary>
    /// Converts the object[] to ArrayList.
    /// </summary>
    /// <param name="array">an array of object[]</param>
    /// <returns>an new ArrayList</returns>
    public static ArrayList ToArrayList(object[] array)
    {
      // Throws if the array is null; an empty array gives an empty list.
      var list = new ArrayList(array.Length);

      for (int i = 0; i < array.Length; ++i)
      {
        list.Add(array[i]);
      }

      return list;
    }

    /// <summary>
    /// Converts the ArrayList to a proper array type for persistence.
    /// </summary>
    /// <param name="allFiles">An ArrayList</param>
    /// <returns>A strongly typed array from the ArrayList</returns>
    public static Array ToArray(ArrayList allFiles)
    {
      // Throws if any element is not an IFileProxy, so callers must put only proxies in the list.
      return allFiles.ToArray(typeof(IFileProxy));
    }

    /// <summary>
    /// Initializes the SHAPEFILE or similar IWorkspace with file proxy.
    /// </summary>
    /// <param name="exdblink"></param>
    public static void InitializeExternalDataSourceWithLocalPath(IExternalDatabaseLink exdblink)
    {
      // The cast assumes the link holds an array of proxies; a single proxy or null would fail
      // here.
      IFileProxy[] proxies = (IFileProxy[])exdblink.FileProxyObject;

      if (proxies.Length != 0)
      {
        // All proxies are taken to share one folder, so only the first one's directory is used.
        exdblink.ExternalDataSource = Path.GetDirectoryName(proxies[0].LocalFileName);
      }
      else
      {
        exdblink.ExternalDataSource = "";
      }
    }

    /// <summary>
    /// Initializes the ARC named file datasource with the file proxy. 
    /// </summary>
    /// <param name="exdblink"></param>
    public static void InitializeArcGisDatasetWithLocalFileNames(IExternalDatabaseLink exdblink)
    {
      IFileProxy[] proxies = (IFileProxy[])exdblink.FileProxyObject;
      // Only file names are kept, so the directory must be carried separately in
      // ExternalDataSource.
      string[] filenames = new string[proxies.Length];

      for (int i = 0; i < proxies.Length; ++i)
      {
        filenames[i] = Path.GetFileName(proxies[i].LocalFileName);
      }

      // For example, proxies for C:\d\a.shp and C:\d\b.shp give "a.shp,b.shp".
      exdblink.ArcGisDatasetName = HmStringLibrary.ToDelimitedString(filenames, ',');
    }

    /// <summary>
    /// Initializes the local file proxy object.
    /// </summary>
    public static void InitializeLocalFileProxyObject(IExternalDatabaseLink exdblink, IFileBasedExternalDatabaseType exdbtype)
    {
      // Multi-file types are checked first because they need one proxy per listed file rather than
      // a single proxy for the data source.
      if (exdbtype is IMultiFileExternalDatabaseType)
      {
        InitializeLocalMultiFileProxyObject(exdblink);
        return;
      }

      InitializeLocalFileProxyObject(exdblink);
    }

    public static bool IsMultiFileProxyWritable(string tableName, IFileProxy[] fileProxies, IMultiFileExternalDatabaseType exdbtype)
    {
      for (int i = 0; i < fileProxies.Length; i++)
      {
        // Table names match ignoring case in the current culture; RemoveMultiFileTableLink
        // compares with case.
        string localTableName = exdbtype.GetTableNameFromFilename(fileProxies[i].LocalFileName);
        if (localTableName.Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
        {
          return fileProxies[i].IsWritable;
        }
      }
      
      // A table with no matching proxy counts as writable.
      return true;
    }

    public static void RemoveMultiFileTableLink(
      IExternalDatabaseLink exdblink, string tableLink, IMultiFileExternalDatabaseType exdbtype)
    {
      ArrayList trimmedFiles = new ArrayList();
      IFileProxy[] allFiles = (IFileProxy[])exdblink.FileProxyObject;
      for(int i=0; i<allFiles.Length; i++)
      {
        string localTableName = exdbtype.GetTableNameFromFilename(allFiles[i].LocalFileName);
        // This comparison is case-sensitive, unlike IsMultiFileProxyWritable, so a name differing
        // only in case is not removed.
        if (localTableName != tableLink)
        {
          trimmedFiles.Add(allFiles[i]);
        }
      }

      // The link is only rewritten when something was removed, leaving it untouched when no table
      // matched.
      if (trimmedFiles.Count < allFiles.Length)
      {
        exdblink.FileProxyObject = (IFileProxy[])(trimmedFiles.ToArray(typeof(IFileProxy)));
        // The dataset name list is rebuilt so it stays in step with the trimmed proxy array.
        InitializeArcGisDatasetWithLocalFileNames(exdblink);
      }
    }

    /// <summary>
    /// Ensures that all the files that are linked through the file proxies are up to date.  This includes the zip files as well as their extracted contents.
    /// </summary>
    /// <param name="exdblink">The link to test.</param>
    /// <returns>True if the file(s) are up to date or were updated, false otherwise.</returns>
    public static bool EnsureFileProxyIsUpToDate(IExternalDatabaseLink exdblink, bool silently)
    {
      // The proxy object may be an array, a single proxy, or neither; anything else skips the
      // checks and still succeeds.
      object fileProxyObject = exdblink.FileProxyObject;

      if (fileProxyObject is IFileProxy[])
      {
        IFileProxy[] fileProxies = (IFileProxy[])fileProxyObject;

        foreach (IFileProxy fileProxy in fileProxies)
        {
          // Stops at the first proxy that is out of date, leaving later proxies unchecked and the
          // data source not updated.
          if (false == EnsureIndividualFileProxyIsUpToDate(fileProxy, silently))
          {
            return false;
          }
        }
      }
      else if ((fileProxyObject is IFileProxy) && (false == EnsureIndividualFileProxyIsUpToDate((IFileProxy)fileProxyObject, silently)))
      {
        return false;
      }

      // Reached only when every proxy is up to date, so the data source is refreshed from current
      // local files.
      exdblink.UpdateExternalDataSourceFromFileProxyObject();
      return true;
    }

    /// <summary>
    /// Updates the file proxy with the given path. This assumes the ExternalDatabaseLink has 
    /// just been changed.
    /// </summary>
    /// <param name="extDBLink"></param>
    /// <param name="newSource"></param>
    public static void UpdateFileProxy(IExternalDatabaseLink extDBLink, string newSource)
    {
      // Any other proxy object, including null, leaves the link unchanged.
      if (extDBLink.FileProxyObject is IFileProxy[])
      {
        IFileProxy[] fileProxies = (IFileProxy[])extDBLink.FileProxyObject;

        foreach (IFileProxy fileProxy in fileProxies)
        {
          UpdateSingleFileProxy(fileProxy, newSource);
        }

        return;
      }

      if (extDBLink.FileProxyObject is IFileProxy)
      {
        IFileProxy fileProxy = (IFileProxy)extDBLink.FileProxyObject;
        UpdateSingleFileProxy(fileProxy, newSource);

        return;
      }          
    }

    /// <summary>
    /// Ensures that the files exists.  This function whether the files are managed by the file proxy as well, and checks their existance.
    /// </summary>
    /// <param name="extDBLink">The link to test.</param>
    /// <returns>True if the file(s) exist, false otherwise.</returns>
    public static bool ReferencedFilesExist(IExternalDatabaseLink extDBLink)
    {
      if (extDBLink.FileProxyObject is IFileProxy[])
      {
        IFileProxy[] fileProxies = (IFileProxy[])extDBLink.FileProxyObject;

        foreach (IFileProxy fileProxy in fileProxies)
        {
          if (!ProxyReferencedFileExists(fileProxy))
          {
            return false;
          }
        }
      }
      else if (extDBLink.FileProxyObject is IFileProxy)
      {
        IFileProxy fileProxy = (IFileProxy)extDBLink.FileProxyObject;
        if (!ProxyReferencedFileExists(fileProxy))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Ensures that the files exists.  This function whether the files are managed by the file proxy as well, and checks their existance.
    /// </summary>
    /// <param name="extDBLink">The link to test.</param>
    /// <param name="brokenFiles">The broken files found during the ensure operation.</param>
    /// <returns>True if the file(s) exist, false otherwise.</returns>
    public static bool ReferencedFilesExist(IExternalDatabaseLink extDBLink, out Array brokenFiles)
    {
      // brokenFiles stays null whenever the method returns true.
      brokenFiles = null;

      if (extDBLink.FileProxyObject is IFileProxy[])
      {
        // Unlike the overload without output, every proxy is checked so all broken files are
        // reported, not only the first.
        List<IFileProxy> lstBrokenFiles = new List<IFileProxy>(((IFileProxy[])extDBLink.FileProxyObject).Length);

        foreach (IFileProxy fileProxy in (IFileProxy[])extDBLink.FileProxyObject)
        {
          if (!ProxyReferencedFileExists(fileProxy))
          {
            lstBrokenFiles.Add(fileProxy);
          }
        }

        if (lstBrokenFiles.Count > 0)
        {
          brokenFiles = lstBrokenFiles.ToArray();
          return false;
        }
      }
      else if (extDBLink.FileProxyObject is IFileProxy)
      {
        IFileProxy fileProxy = (IFileProxy)extDBLink.FileProxyObject;
        if (!ProxyReferencedFileExists(fileProxy))
        {
          brokenFiles = new IFileProxy[] {fileProxy};
          return false;
        }
      }

      return true;
    }

    #region Private Members

    /// <summary>
    /// Initializes the file proxy object from several references arc file names.
    /// </summary>
    /// <summary>
    /// Points one proxy at the new source: the file itself, or, for a folder, the proxy's file in it.
    /// </summary>
    private static void UpdateSingleFileProxy(IFileProxy fileProxy, string newSource)
    {
      string newFile = Directory.Exists(newSource) ? Path.Combine(newSource, Path.GetFileName(fileProxy.LocalFileName)) : newSource;
      fileProxy.Deserialize(new LocalFileDocumentSpecification(newFile, true).Serialize());
    }

    private static void InitializeLocalMultiFileProxyObject(IExternalDatabaseLink exdblink)
    {
      string directory = exdblink.ExternalDataSource;
      string[] filenames = HmStringLibrary.FromDelimitedString(exdblink.ArcGisDatasetName, ',');
      IFileProxy[] proxies = new IFileProxy[filenames.Length];

      // Each listed name becomes a writable local proxy under the data source folder; an empty
      // name list gives an empty array.
      for(int i=0; i<filenames.Length; ++i)
      {
        proxies[i] = new LocalFileProxy(Path.Combine(directory, filenames[i]), true);
      }

      exdblink.FileProxyObject = proxies;
    }

    /// <summary>
    /// Initializes the file proxy object with a local file proxy for the external data source.
    /// </summary>
    private static void InitializeLocalFileProxyObject(IExternalDatabaseLink exdblink)
    {
      exdblink.FileProxyObject = new LocalFileProxy(exdblink.ExternalDataSource, true);
    }
   
    /// <summary>
    /// Ensures that a single zip file is up to date.  This includes the zip file as well as their extracted contents.
    /// </summary>
    /// <param name="fileProxy">The zip file proxy to check</param>
    /// <returns>True if the file is up to date or was updated, false otherwise.</returns>
    private static bool EnsureIndividualFileProxyIsUpToDate(IFileProxy fileProxy, bool silently)
    {
      // Save the settings
      bool showErrors = fileProxy.ShouldHandleAndShowErrors;

      // Change the settings
      fileProxy.ShouldHandleAndShowErrors = !silently;

      // Attempt to ensure it is up to date, if we get an exception, trace it out.
      // The only exception would be the file was not there in the first place, in which case
      // we do not want to throw an exception since that will cause a modal dialog to be shown
      // alerting the user to the problem.
      bool result = false;
      try
      {
        // An exception leaves result false, so a throwing proxy counts as out of date.
        result = fileProxy.EnsureFileIsUpToDate();
      }
      catch (Exception ex)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(ProjectWiseLibrary), "EnsureIndividualFileProxyIsUpToDate", ex);
      }

      // restore the settings
      fileProxy.ShouldHandleAndShowErrors = showErrors;

      return result;
    }

    /// <summary>
    /// Ensures that a single zip file exists.
    /// </summary>
    /// <param name="afileProxy">The zip file proxy to check</param>
    /// <returns>True if the file exists, false otherwise.</returns>
    private static bool ProxyReferencedFileExists(IFileProxy afileProxy)
    {
      // Local files are checked on disk directly; other proxies are checked by bringing them up to
      // date silently, which may fetch the file.
      if (afileProxy is LocalFileProxy)
      {
        return File.Exists(afileProxy.LocalFileName);
      }
      else
      {
        return EnsureIndividualFileProxyIsUpToDate(afileProxy, true);
      }
    }
    #endregion
  }
}
