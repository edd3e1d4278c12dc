/*
 * Writes every conduit's cover results into one binary file per scenario and data set, in the
 * layout ConduitCoverResultFileReader expects. The layout is a magic number, a version and a
 * count, then all conduit IDs, then three doubles per conduit, then the magic number again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.GravityDerived.Support.TerrainModel
{
    public class ConduitCoverResultFileWriter
    {
        private String m_fileName;
        private Int32 m_scenarioId;
        private IDomainDataSet m_dataSet;

        public ConduitCoverResultFileWriter(Int32 scenarioID, IDomainDataSet dataSet)
        {
            m_scenarioId = scenarioID;
            m_dataSet = dataSet;
        }

        public ConduitCoverResultFileWriter(String fileName)
        {
            m_fileName = fileName;
        }

        public void Write(IList<IConduitCoverData> coverDatas)
        {
            // FileMode.Create replaces any earlier file. Example: three conduits give 12 header
            // bytes, 12 ID bytes, 72 data bytes and 4 trailing bytes, 100 bytes in all.
            using (FileStream fs = File.Open(FilePath, FileMode.Create))
            {
                BinaryWriter writer = new BinaryWriter(fs);
                WriteMagicNumber(writer);
                WriteVersion(writer);
                WriteConduitCoverCount(writer, coverDatas);
                // IDs and data are both written in list order, so the i-th ID and the i-th data
                // record belong to the same conduit; the reader depends on this to compute
                // offsets.
                WriteConduitIds(writer, coverDatas);
                WriteConduitCoverData(writer, coverDatas);
                WriteMagicNumber(writer);
                writer.Close();
                fs.Close();
            }
        }

        private void WriteConduitIds(BinaryWriter writer, IList<IConduitCoverData> coverDatas)
        {
            IEnumerator<IConduitCoverData> enumer = coverDatas.GetEnumerator();
            while (enumer.MoveNext())
                writer.Write(enumer.Current.ID);
        }

        private void WriteConduitCoverData(BinaryWriter writer, IList<IConduitCoverData> coverDatas)
        {
            IEnumerator<IConduitCoverData> enumer = coverDatas.GetEnumerator();
            while (enumer.MoveNext())
            {
                // This order fixes each value's slot within the 24-byte record that the reader
                // indexes by result type.
                writer.Write(enumer.Current.MinimumCover);
                writer.Write(enumer.Current.MinimumCoverDistanceFromStart);
                writer.Write(enumer.Current.AverageCover);
            }
        }

        private void WriteMagicNumber(BinaryWriter writer)
        {
            writer.Write(Magic_Number);
        }

        private void WriteVersion(BinaryWriter writer)
        {
            writer.Write(Version_Number);
        }

        private void WriteConduitCoverCount(BinaryWriter writer, IList<IConduitCoverData> coverDatas)
        {
            writer.Write(coverDatas.Count);
        }

        private String FilePath
        {
            get { return OutputFileLibrary.ConduitCoverFileName(m_dataSet, m_scenarioId); }
        }

        /// <summary>
        /// Must equal the reader's MagicNumber; changing one without the other makes every file
        /// fail validation.
        /// </summary>
        public const Int32 Magic_Number = 225515;
        public const Int32 Version_Number = 100;

    }
}
