/*
 * Reads the worksheet area of the output file, which holds eight worksheet sections laid out back
 * to back. InitializeSection walks them in a fixed order. For each type it asks
 * WorksheetSectionReaderFactory for a reader at the current position, initializes it and adds its
 * SectionSize to a running total, which both places the next section and becomes this section's
 * size. Callers then fetch a sub-reader by type, and SCS CN lookups are forwarded to the
 * SCSCNVolume reader.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
   public class WorksheetFileSectionReader
      : FileSectionReaderBase, IWorksheetFileSection, IScsCnCollectionFileSectionReader
   {
      #region Private Members

      private long m_sectionSize;

      #endregion

      #region Constructors & Initializer -------------------------------------

      /// <summary>
      /// Creates a new WorksheetFileSectionReader
      /// </summary>
      /// <param name="sectionOffset">Offset of this section from beginning of the file</param>
      /// <param name="reader">Reader used to parse the section data</param>
      public WorksheetFileSectionReader(long sectionOffset, BinaryReader reader)
         : base(OutputSectionType.Worksheets, sectionOffset, reader)
      {
         WorksheetSections = new Dictionary<WorksheetType, IFileSectionReader>();
      }
      
      public override void InitializeSection()
      {
         // The running size starts past the leading 4-byte count field. Example: with
         // SectionOffset 5000 and a 120-byte first-flush section, the minimum-drain-time reader
         // starts at 5000 + 4 + 120 = 5124. These calls must follow the order the sections are
         // written in, since reordering shifts every later offset.
         m_sectionSize = 4; //worksheet section has a long specifying the number of worksheets
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.FirstFlush, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.MinimumDrainTime, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.OverlayHydrographs, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.PondEstimatedStorage, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.RationalMethodQPeak, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.SCSCNVolume, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.TR55GraphicalPeakAndStorage, SectionOffset + m_sectionSize);
         m_sectionSize += CreateAndInitializeWorksheetSection(WorksheetType.TR55TabularHydrograph, SectionOffset + m_sectionSize);
      }

      #endregion ------------------------------------------

      #region Abstract Methods Implementation

      public IFileSectionReader GetWorksheetFileSection(WorksheetType worksheetType)
      {
         // Throws KeyNotFoundException if the type has not been added yet, for example before
         // InitializeSection has run.
         return WorksheetSections[worksheetType];
      }

      #endregion

      #region Public Methods

      public IScsCnCollection GetScsCnDataCollection(int elementID)
      {
         // Relies on the reader the factory builds for SCSCNVolume implementing
         // IScsCnCollectionFileSectionReader; if it does not, the cast throws
         // InvalidCastException.
         return ((IScsCnCollectionFileSectionReader)GetWorksheetFileSection(WorksheetType.SCSCNVolume)).GetScsCnDataCollection(elementID);
      }

      #endregion  
      #region Public Properties ----------------------------------------------
      public override long SectionSize
      {
         get
         {
            return m_sectionSize;
         }
      }

      #endregion -------------------------------------------------


      #region Private Methods ------------------------------------------------
      private long CreateAndInitializeWorksheetSection(WorksheetType worksheetType, long sectionOffset)
      {
         // Dictionary.Add throws on a duplicate key, so InitializeSection can run only once per
         // instance. Each reader is initialized before its SectionSize is read, because readers
         // such as TR55GraphicalPeakAndStorageFileSectionReader read their size from the header
         // during initialization.
         WorksheetSections.Add(worksheetType, WorksheetSectionReaderFactory.NewWorksheetFileSection(worksheetType, sectionOffset, Reader));
         WorksheetSections[worksheetType].InitializeSection();
         return WorksheetSections[worksheetType].SectionSize;
      }
      #endregion -------------------------------------------------

      #region Private Properties

      private IDictionary<WorksheetType, IFileSectionReader> WorksheetSections
      {
         get;
         set;
      }

      #endregion
   }
}
