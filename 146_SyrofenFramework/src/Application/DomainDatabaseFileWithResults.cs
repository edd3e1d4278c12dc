/*
 * Keeps the result files of a project's numerical engines in step with its database file as the
 * database is opened, saved, saved under a new name and closed. Each engine type of the domain
 * data set has a result data connection that maps a database path to the paths of its result
 * files. MoveCalculationFiles first closes every open result connection through CloseResultsFiles,
 * then moves or copies each existing source file to the matching name for the destination
 * database. ResultsNominalPath holds the custom results folder: Open, Save and SaveAs set it, and
 * Close, SaveAs and the read-only check read it.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Framework.Application
{
  /// <summary>
  /// Adds result-file handling around the base open, save, save-as and close steps; subclasses
  /// still supply the database-specific parts.
  /// </summary>
  public abstract class DomainDatabaseFileWithResults : DomainDatabaseFile
  {
    #region Fields
    /// <summary>
    /// Set when closing the result connections throws. From then on CloseResultsFiles returns false
    /// at once, so every later MoveCalculationFiles does nothing for the life of this object.
    /// </summary>
    private bool m_boolIgnoreResultFiles = false;
    #endregion

    #region Constructors

    public DomainDatabaseFileWithResults(
      ProjectFileProperties apfp, String astringDirectoryAppFiles) :
      base(apfp, astringDirectoryAppFiles)
    {
    }
    #endregion
 
    #region Write Methods
    /// <summary>
    /// Returns true as soon as any result file path of any engine is read-only, and false when none
    /// is or no engine has a result connection.
    /// </summary>
    public bool HasReadOnlyCalculationFile()
    {
      // The base path is ResultsNominalPath joined with the file name of TransactionPath; see
      // IterateCalculationFiles.
      return IterateCalculationFiles(
        IsReadOnly, TransactionPath, null);
    }

    /// <summary>
    /// Converts a database to be compatible with the current application.
    /// </summary>
    /// <param name="app">Passes back a ProjectProperties object that 
    /// contains properties specific to a database project.</param>
    public override void Open(ProjectProperties app)
    {
      base.Open(app);
    }

    /// <summary>
    /// Brings the calculation files to the transaction path, either from the
    /// custom results location or from the nominal path.
    /// </summary>
    /// <param name="app">Passes back a ProjectProperties object that 
    /// contains properties specific to a database project.</param>
    public virtual void OpenCalculationFiles(ProjectProperties app)
    {
      // With a custom location, the results are looked for under the custom folder with the
      // database's file name, e.g. folder "R" and nominal "P/a.db" give "R/a.db". The engines map
      // that base path to their result file names. The files are moved, not copied, so they leave
      // the custom folder while the project is open.
      if (app.IsCustomResultFileLocation)
      {
        ResultsNominalPath = app.CustomResultFileLocation;
        string resultsNominalPath = Path.Combine(
          ResultsNominalPath, Path.GetFileName(NominalPath));
        
        
        // A bad custom path is only traced and opening goes on without results; a missing folder
        // is skipped silently.
        try
        {
          if (Directory.Exists(ResultsNominalPath))
          {
            MoveCalculationFiles(
              resultsNominalPath, TransactionPath, true);
          }
        }
        catch (Exception exception)
        {
          TraceLibrary.WriteLine(
            TraceLibrary.CurrentTraceLevel, 
            "OPEN: Results Storage path is invalid. " + exception.Message);
        }
      }
      else
      {
        // The files are copied here, so the originals stay beside the nominal database.
        MoveCalculationFiles(NominalPath, TransactionPath, false);
      }
    }

    /// <summary>
    /// Saves a database to ProjectFileProperties.NominalPath.  If the underlying
    /// database is already located here, it does nothing.  If the underlying 
    /// database is located elsewhere, it copies the tempfile to the designated
    /// directory.
    /// </summary>
    public override void Save(ProjectProperties app)
    {
      // The database itself is saved first.
      base.Save(app);
      // The RunDSS app does not support Load Case Manager Add in, thus sometimes the OutputFileLocation and
      // the project location are set to the same path in the current code implementation.
      if (app.IsCustomResultFileLocation)
      {
        // In the custom case, Save only makes sure the folder exists. The result files stay at the
        // transaction path until Close moves them into that folder.
        ResultsNominalPath = app.CustomResultFileLocation;
        try
        {
          if (!Directory.Exists(ResultsNominalPath))
          {
            Directory.CreateDirectory(ResultsNominalPath);
          }
        }
        catch (Exception exception)
        {
          TraceLibrary.WriteLine(
            TraceLibrary.CurrentTraceLevel, 
            "SAVE: Results Storage path is invalid. " + exception.Message);
          // The caller gets a ProjectException with a localized message; the underlying exception
          // appears only in the trace.
          throw new ProjectException(
            TextManager.Current["InvalidCustomResultsPath"]);
        }
      }
      else
      {
        MoveCalculationFiles(TransactionPath, NominalPath, false);
      }
    }

    /// <summary>
    /// Saves a database to asPath.  
    /// If a tempfile exists, it is copied to asPath. 
    /// The nominal path is then changed.
    /// The database still needs to be saved to asPath.
    /// </summary>
    public override void SaveAs(ProjectProperties app)
    {
      // The current results are copied into the custom folder under the current database name
      // before the base SaveAs changes the nominal path.
      if (ResultsNominalPath != null && 
        Directory.Exists(ResultsNominalPath))
      {
        // move the results to the database folder in order to have a sucessful
        // SaveAs call, then move them again to the 'CustomResultsLocation'

        string resultsDatabasePath = Path.Combine(
          ResultsNominalPath, Path.GetFileName(NominalPath));
        MoveCalculationFiles(TransactionPath,resultsDatabasePath,false);
      }

      base.SaveAs(app);
      // newPath is the destination database file, the new project path plus the extension. It is
      // only used as the copy target when no custom location is set.
      string newPath = app.NominalProjectPath+Extension;
      if( app.IsCustomResultFileLocation)
      {
        ResultsNominalPath = app.CustomResultFileLocation;
        try
        {
          if (!Directory.Exists(ResultsNominalPath))
          {
            Directory.CreateDirectory(ResultsNominalPath);
          }
        }
        catch (Exception exception)
        {
          TraceLibrary.WriteLine(
            TraceLibrary.CurrentTraceLevel,
            "SAVE AS: Results Storage path is invalid. " + exception.Message);
          throw new ProjectException(
            TextManager.Current["InvalidCustomResultsPath"]);
        }
      }
      else
      {
        MoveCalculationFiles(TransactionPath, newPath, false);
      }
    }

    /// <summary>
    /// Closes the database.
    /// </summary>
    public override void Close()
    {
      try
      {
        // The finally block means base.Close runs even when moving the result files throws.
        if (IsOpen)
        {
          // If the results folder exists, the files are moved into it under the nominal database
          // name. Otherwise the null destination makes MoveCalculationFiles hand each existing
          // transaction result file to FileMover.Abandon.
          if (ResultsNominalPath != null && 
            Directory.Exists(ResultsNominalPath))
          {
            string path = Path.Combine(
              ResultsNominalPath, Path.GetFileName(NominalPath));
            MoveCalculationFiles(TransactionPath, path, true);
          }
          else
          {
            MoveCalculationFiles(TransactionPath, null, false);
          }
        }
      }
      finally
      {
        base.Close();
      }
    }

    /// <summary>
    /// When closed, this does nothing and does not report that it did nothing; the files are
    /// copied, not moved.
    /// </summary>
    public void CopyCalculationFilesToNominalPath()
    {
      if (IsOpen)
      {
        MoveCalculationFiles(TransactionPath, NominalPath, false);
      }
    }

    public void CopyCalculationFilesToTransactionPath()
    {
      if (IsOpen)
      {
        MoveCalculationFiles(NominalPath, TransactionPath, false);
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Returns null when closed; otherwise it returns the log path derived from TransactionPath.
    /// </summary>
    public string GetLogNominalPath()
    {
      if (!IsOpen)
      {
        return null;
      }
      else
      {
        return DatabaseToLogPathAndFileName(TransactionPath);
      }
    }

    public string GetLogTransactionPath()
    {
      if (!IsOpen)
      {
        return null;
      }
      else
      {
        return DatabaseToLogPathAndFileName(TransactionPath);
      }
    }
    #endregion

    #region Private Types
    /// <summary>
    /// Receives one result file path and the caller's data; returning true stops the iteration with
    /// a true result.
    /// </summary>
    private delegate bool CalculationFileIterationDelegate(
      String astringPath, Object aoData);
    #endregion

    #region Protected Methods
    /// <summary>
    /// Labels are localized only after the base has created and opened the data source, so
    /// DomainDataSet is in place.
    /// </summary>
    protected override void CreateAndOpenDataSource(
      string astringPathNominal,
      string astringPathTransaction,
      IMessageQuestionHandler aimsgHandler,
      IProgressIndicator aiprogressIndicator)
    {
      base.CreateAndOpenDataSource(
        astringPathNominal,
        astringPathTransaction,
        aimsgHandler,
        aiprogressIndicator);
      LocalizeExistingLabels();
    }

    /// <summary>
    /// Only data sets that implement IDomainDataSetUpdatable are localized; others are left as they
    /// are.
    /// </summary>
    private void LocalizeExistingLabels()
    {
      if (DomainDataSet is IDomainDataSetUpdatable)
      {
        ((IDomainDataSetUpdatable)DomainDataSet).LocalizeExistingLabels();
      }
    }

    private bool IsReadOnly(String asPath, Object aoData)
    {
      return FileLibrary.IsReadOnlySafely(asPath);
    }

    /// <summary>
    /// Walks the engine types by name and skips engines whose result connection is null. Each path
    /// the connection returns is passed to the delegate in order.
    /// </summary>
    private bool IterateCalculationFiles(
      CalculationFileIterationDelegate adelegate, 
      String asPathBaseFile, 
      Object aoData)
    {
      for (int i=0;
        i<DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count;
        i++)
      {
        String calcType = 
          DomainDataSet.DomainDataSetType().NumericalEngineTypes()[i].Name;
        IResultDataConnection ridc = 
          DomainDataSet.NumericalEngine(
          calcType).ResultDataConnection;

        if (ridc != null)
        {
          string path = Path.Combine(
            ResultsNominalPath, Path.GetFileName(asPathBaseFile));
          String[] sarrayPath = ridc.ResultPathAndFileNamesFor(
            path);
          for (int j=0;
            j<=sarrayPath.GetUpperBound(0);
            j++)
          {
            if (adelegate(
              sarrayPath[j], 
              aoData))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// A null destination abandons the source files instead of placing them. Missing source files
    /// are skipped.
    /// </summary>
    private void MoveCalculationFiles(
      String oldDatabasePathAndFileName, 
      String newDatabasePathAndFileName,
      bool doMoveInsteadOfCopy)
    {
      TraceLibrary.WriteLine(
        HmTraceLevel.Debug2, this, "MoveCalculationFiles");
      // Nothing moves unless every result connection was closed first; this also returns false
      // once the ignore flag is set.
      if (CloseResultsFiles())
      {
        for (int i=0; 
          i<DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count; 
          i++)
        {
          String calcType = 
            DomainDataSet.DomainDataSetType().NumericalEngineTypes()[i].Name;
          INumericalEngine ne = null;
          IResultDataConnection ridc = null;

          try
          {
            // An engine lookup that throws is traced and that engine is skipped; the other engines
            // are still processed.
            ne = DomainDataSet.NumericalEngine(calcType);
          }
          catch (Exception e)
          {
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, 
              "CloseResultsFiles", e);
          }
          if (ne != null)
          {
            ridc = ne.ResultDataConnection;
          }
          if (ridc != null)
          {
            String[] sarrayTemp =
              ridc.ResultPathAndFileNamesFor(
              oldDatabasePathAndFileName);
            for (int j=0; j<=sarrayTemp.GetUpperBound(0); j++)
            {
              String src = 
                sarrayTemp[j];
              if (File.Exists(src))
              {
                if (newDatabasePathAndFileName != null)
                {
                  // The destination name comes from the connection, built from the source file and
                  // the new database path.
                  String dst = 
                    ridc.NewResultPathAndFileNameFor(
                    src, 
                    newDatabasePathAndFileName);

                  if (File.Exists(dst))
                  {
                    // An existing destination with the same last write time is treated as current
                    // and left untouched; only differing times cause a replace.
                    if (File.GetLastWriteTime(dst) != 
                      File.GetLastWriteTime(src))
                    {
                      if (doMoveInsteadOfCopy)
                      {
                        // The destination is deleted first because File.Move throws when the
                        // target already exists.
                        File.Delete(dst);
                        File.Move(src, dst);      
                      }
                      else
                      {
                        FileMover.SaveAs(
                          src, 
                          dst, 
                          src, 
                          false);
                      }
                    }
                  }
                  else
                  {
                    if (doMoveInsteadOfCopy)
                    {
                      File.Move(src, dst);      
                    }
                    else
                    {
                      FileMover.SaveAs(
                        src, dst, src, false);
                    }
                  }
                }
                else
                {
                  FileMover.Abandon(null, src);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Examples: "p.sqlite" gives "p.log.sqlite", "p.db" gives "p.db.log.sqlite", and null or empty
    /// gives null. The ".sqlite" check is case-sensitive, so "p.SQLITE" gets the suffix appended.
    /// </summary>
    private string DatabaseToLogPathAndFileName(string databasePathAndFileName)
    {
      string logExtension = ".log.sqlite";

      if (String.IsNullOrEmpty(databasePathAndFileName))
      {
        return null;
      }
      else if (Path.GetExtension(databasePathAndFileName).Equals(".sqlite"))
      {
        return Path.ChangeExtension(databasePathAndFileName, logExtension);
      }
      else
      {
        return String.Format("{0}{1}", 
          databasePathAndFileName, logExtension);
      }
    }

    /// <summary>
    /// Closes every connection ID on each engine's result connection. The work is done inside a
    /// lock on that connection, so other code locking the same object waits.
    /// </summary>
    private bool CloseResultsFiles()
    {
      if (m_boolIgnoreResultFiles)
      {
        return false;
      }

      bool ret = true;

      try
      {
        for (int i=0; 
          i<DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count; 
          i++)
        {
          String calcType = 
            DomainDataSet.DomainDataSetType().NumericalEngineTypes()[i].Name;
          INumericalEngine ne = null;

          try
          {
            ne = DomainDataSet.NumericalEngine(calcType);
          }
          catch (Exception e)
          {
            TraceLibrary.WriteLine(
              HmTraceLevel.Release, this, "CloseResultsFiles", e);
          }
          if (ne != null)
          {
            IResultDataConnection ridc = ne.ResultDataConnection;
            if (ridc != null)
            {
              lock (ridc)
              {
                HmIDCollection idcoll = ridc.ResultConnectionIDs();
                for (int j = 0; j < idcoll.Count; j++)
                {
                  ridc.Close(idcoll[j]);
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        // Any failure sets the ignore flag and rethrows. The current move is abandoned, and later
        // moves are skipped.
        TraceLibrary.WriteLine(HmTraceLevel.Release, this, 
          "CloseResultsFiles", e);
        ret = false;
        m_boolIgnoreResultFiles = true;
        throw e;
      }
      return ret;
    }
  }
  #endregion
}
