using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
   /// <summary>
   /// Reads the tabular hydrograph worksheet, giving one flow series per inflow hydrograph index.
   /// </summary>
   public class TR55TabularHydrographFileSectionReader : FileSectionReaderBase, IWorksheetTr55TabularHydrographReader
   {
      #region Private Members

      private long m_size;
      private const Int32 VERSION_OFFSET = 0;
      private const Int32 ELEMENTID_OFFSET = 4;
      #endregion

      #region Constructors & Initializer

      public TR55TabularHydrographFileSectionReader(long sectionOffset, BinaryReader reader)
                            :
                            base(OutputSectionType.Worksheets, sectionOffset, reader)
      {
      }

      public override void InitializeSection()
      {
         int sectionVersion = ReadInt32();
         int storedResults = ReadInt32();
         m_size = ReadInt64();
         // Offsets is only built when storedResults is 1; otherwise it stays unset and GetFlowsFor
         // cannot count it.
         if (storedResults == 1)
         {
            int count = ReadInt32();
            Offsets = new List<KeyValuePair<Int32, long>>(count);
            for (int i = 0; i < count; ++i)
            {
               // The key is just the position, so Offsets[index] and a lookup by key return the
               // same entry.
               Offsets.Add(new KeyValuePair<Int32, long>(i, ReadInt64()));
            }
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Gets the flows for a given index
      /// </summary>
      /// <param name="index">Index in the element collection of the inflow hydrographs</param>
      /// <returns>An array of flows or an empty array when there aren't enough results</returns>
      public Double[] GetFlowsFor(int index)
      {
         // Only indexes past the end are caught here; a negative index is not checked.
         if (index >= Offsets.Count) //there are too many inflow hydrographs for the results that were written
            return new double[0];

         Seek(SectionOffset + Offsets[index].Value);
         Int32 count = ReadInt32();
         //ignore these values
         double tc = ReadDouble();
         // tc, dt and t0 must still be read to move past them to the flows.
         double dt = ReadDouble();
         double t0 = ReadDouble();
         double[] flows = new double[count];
         for (int i = 0; i < count; ++i)
         {
            flows[i] = ReadDouble();
         }

         return flows;
      }

      #endregion

      #region Public Properties

      public override long SectionSize
      {
         get { return m_size; }
      }

      #endregion
   }
}
