/*
 * Reads conduit cover results back from the binary file that ConduitCoverResultFileWriter
 * produces, locating one double by offset instead of loading the whole file. Open validates both
 * magic numbers and builds a map from each conduit ID to its position in the file. GetResult then
 * seeks straight to the wanted value while the reader stays open. Close or Dispose releases the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support.TerrainModel
{

    public class ConduitCoverResultFileReader: IDisposable
    {
        private BinaryReader m_reader = null;
        private Int32 m_conduitCoverCount;

        /// <summary>
        /// Maps each conduit ID to its zero-based record index, in the order the IDs appear in the
        /// file.
        /// </summary>
        private IDictionary<Int32, Int32> m_conduitIndexMap;

        private Int32 m_scenarioId;
        private IDomainDataSet m_dataSet;
        
        private const Int32 Double_BYTE_SIZE = sizeof(Double);
        private const Int32 INT_BYTE_SIZE = sizeof(Int32);

        const String FILE_EXTENSION = "cov";

        public ConduitCoverResultFileReader(String fileName)
        {
        }

        public ConduitCoverResultFileReader(IDomainDataSet dataSet, Int32 scenarioID)
        {
            m_scenarioId = scenarioID;
            m_dataSet = dataSet;
        }

        /// <summary>
        /// Returns false if the file is missing, too short to read or either magic number fails,
        /// leaving the reader closed.
        /// </summary>
        public Boolean Open()
        {
            if (IsOpen())
                return true;
            
            if (File.Exists(FilePath))
            {
                m_reader = new BinaryReader(File.Open(FilePath, FileMode.Open));
                Boolean isValid;
                // A short file makes ReadInt32 throw EndOfStreamException, which is an
                // IOException, so it is caught here and reported as invalid.
                try
                {
                    isValid = ValidateFile();
                    if (isValid)
                        InitializeDataMap();
                }
                catch (IOException)
                {
                    isValid = false;
                }

                if (isValid)
                {
                    return true;
                }
                else
                {
                    Close();
                    m_reader = null;
                    return false;
                }
            }
            return false;
        }

        public Double GetResult(Int32 conduitId, CoverResultTypeEnum resultType)
        {
            if (m_reader == null)
                return Double.NaN;

            // The ID must be in the file; the dictionary indexer throws KeyNotFoundException
            // otherwise.
            Int32 conduitIndex = m_conduitIndexMap[conduitId];

            // Each record is three doubles, 24 bytes, and resultType values 0, 1 and 2 pick
            // minimum cover, its distance from the start and average cover, in the writer's order.
            // Example: with 10 conduits the data starts at 12 + 40 = 52, so index 2 with
            // resultType value 1 reads at 52 + 48 + 8 = 108.
            Int64 location = StartOfCoverData() + (conduitIndex * (3 * Double_BYTE_SIZE)) + ((Int32)resultType * Double_BYTE_SIZE);

            m_reader.BaseStream.Seek(location, SeekOrigin.Begin);

            return m_reader.ReadDouble();
        }

        private void InitializeDataMap()
        {
            // Offset 8 skips the magic number and version; the version is not compared.
            m_reader.BaseStream.Seek(INT_BYTE_SIZE * 2, SeekOrigin.Begin);
            m_conduitCoverCount = m_reader.ReadInt32();
            m_conduitIndexMap = new Dictionary<Int32, Int32>(m_conduitCoverCount);
            for (int i = 0; i < m_conduitCoverCount; ++i)
            {
                Int32 conduitId = m_reader.ReadInt32();
                // A repeated conduit ID makes Add throw ArgumentException, which Open does not
                // catch.
                m_conduitIndexMap.Add(conduitId, i);
            }
        }

        public Boolean IsOpen()
        {
            return m_reader != null;
        }

        private Int32 StartOfCoverData()
        {
            // Three header Int32s plus one Int32 ID per conduit.
            return (INT_BYTE_SIZE * 3) + (m_conduitCoverCount * INT_BYTE_SIZE);
        }

        private Boolean ValidateFile()
        {
            Int32 magicNumberStart = m_reader.ReadInt32();

            if (magicNumberStart == MagicNumber)
            {
                m_reader.BaseStream.Seek(-INT_BYTE_SIZE, SeekOrigin.End);

                Int32 magicNumberEnd = m_reader.ReadInt32();

                return magicNumberEnd == MagicNumber;
            }

            return false;
        }

        public Int32 ScenarioID
        {
            get { return m_scenarioId; }
        }

        public void Close()
        {
            if (m_reader != null)
            {
                m_reader.Close();
                m_reader = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (m_reader != null)
                m_reader.Close();
        }

        #endregion

        /// <summary>
        /// Must match ConduitCoverResultFileWriter.Magic_Number for files to validate.
        /// </summary>
        private Int32 MagicNumber
        {
            get
            {
                return 225515;
            }
        }

        private String FilePath
        {
            get { return OutputFileLibrary.ConduitCoverFileName(m_dataSet, m_scenarioId); }
        }

    }
}
