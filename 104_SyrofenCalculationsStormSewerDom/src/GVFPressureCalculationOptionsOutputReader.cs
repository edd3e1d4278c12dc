/*
 * Lazily opens a binary storage file and reads one results element, tied to a scenario and a set
 * of calculation options, exposing it as IGravityPressureEngineResults. The first Open builds the
 * storage file and a storage manager, checks that the file holds the element, registers it and
 * reads it. Later Open calls only reopen a closed file for reading and read the element again.
 * Reading IsValid calls Open when no storage file object exists yet, and Close goes through
 * IsValid, so either one can open the file as a side effect.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System.IO;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Domain
{
   public class GVFPressureCalculationOptionsOutputReader : IOutputReader
   {
      #region Private Members
      private IStorageManager m_storageManager;
      private IStorageFile m_file;
      private GvfPressureCalculationOptionsResultsStorageElement m_results;
      private string m_stringFilename;
      private ICalculationOptionsManager m_calculationOptionsManager;
      private int m_intCalculationOptionsId;
      #endregion Private Members

      #region Constructors


      public GVFPressureCalculationOptionsOutputReader(string fileName, int scenarioId, ICalculationOptionsManager calculationOptionsManager, int calculationOptionsId)
      {
         m_stringFilename = fileName;
         m_calculationOptionsManager = calculationOptionsManager;
         m_intCalculationOptionsId = calculationOptionsId;
         // The results element is built here, so Results is non-null from construction on, but it
         // holds data only after Open has read it.
         m_results = new GvfPressureCalculationOptionsResultsStorageElement(scenarioId, CalculationOptionsManager, CalculationOptionsId);
      }
      #endregion Constructors

      #region IOutputReader Members

      public void Open()
      {
         // This is the first-time path: the file exists on disk and no storage file object has
         // been created yet.
         if (File.Exists(Filename) && StorageFile == null)
         {
            if (StorageFile != null)
               StorageFile.Close();

            m_file = new BinaryStorageFileBase("GVFPressureCalculationOptionsOutputReader", Filename);
            m_storageManager = new StorageManagerBase(StorageFile, 1);

            // An open file that lacks the results element raises IndexOutOfRangeException, so a
            // file with a different layout is rejected before anything is read.
            if ((StorageFile.IsOpen) && !(StorageFile.Contains(Results)))
               throw new IndexOutOfRangeException();

            // The element is registered with the new manager before the read; the reopen branch
            // below skips registration because it reuses this manager.
            StorageManager.Register(Results);
            StorageManager.Read(Results);
         }
         else if (File.Exists(Filename) && !StorageFile.IsOpen)
         {
            StorageFile.OpenRead();

            if (!StorageFile.Contains(Results))
               throw new IndexOutOfRangeException();

            StorageManager.Read(Results);
         }
      }
      public void Close()
      {
         // Checking IsValid first means Close on a reader that was never opened will try to open
         // it before closing.
         if (IsValid)
            StorageManager.Close();
      }
      public bool IsValid
      {
         get
         {
            // The result reflects only whether the file exists on disk, not whether opening it
            // succeeded.
            if (StorageFile == null)
               Open();

            return File.Exists(Filename);
         }
      }
      #endregion

      #region Public Methods

      #region Public Properties
      public IGravityPressureEngineResults Results
      {
         get { return m_results; }
      }
      #endregion Public Properties

      #endregion Public Methods

      #region Private Properties

      private IStorageManager StorageManager
      {
         get { return m_storageManager; }
      }
      private IStorageFile StorageFile
      {
         get { return m_file; }
      }
      private string Filename
      {
         get { return m_stringFilename; }
      }

      private ICalculationOptionsManager CalculationOptionsManager
      {
         get
         {
            return m_calculationOptionsManager;
         }
      }

      private int CalculationOptionsId
      {
         get
         {
            return m_intCalculationOptionsId;
         }
      }
      #endregion Private Properties


   }
}
