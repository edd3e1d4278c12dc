/*
 * Opens a results file for scenarios and hands out a per-scenario output reader chosen by the
 * calculation type stored in the file. The type is an Int32 read at byte offset 8 and cached per
 * scenario. If it equals the extended-period simulation type an EPS reader is created, otherwise a
 * plain gravity reader. Readers are cached until Close, which closes the wrapper's own stream and
 * every open cached reader and clears both caches.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    public class ZendadexOutputReaderWrapper : GravityOutputReaderWrapperBase
    {
        private string m_fileName = null;
        private FileStream m_fileStream = null;
        private BinaryReader m_binaryReader = null;
        /// <summary>
        /// Byte position of the calculation type, the same for every scenario.
        /// </summary>
        private const long CALCULATION_TYPE_OFFSET = 8L;

        private IHmIDToObjectDictionary m_ScenarioIDToOutputReader = new HmIDToObjectHashtable();
        /// <summary>
        /// Caches the calculation type per scenario; Close replaces it so the type is read again
        /// later.
        /// </summary>
        private Dictionary<int, int> m_ScenarioIDToCalculationType = new Dictionary<int, int>();

        #region constructors
        public ZendadexOutputReaderWrapper(int scenarioID, IDomainDataSet domainDataSet)
            : base(scenarioID, domainDataSet)
        {
        }
        #endregion

        #region Public Method
        public override void Open(string fileName)
        {
            // A second Open is ignored while the current scenario's reader reports open.
            if (!IsOpen())
            {
                m_fileName = fileName;
                // FileShare.Read lets other readers open the same file while this stream holds it.
                m_fileStream = new System.IO.FileStream(m_fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                m_binaryReader = new System.IO.BinaryReader(m_fileStream);

                // The stream is created first because GetCalculationType returns -1 without it.
                base.Open(fileName);
            }
        }
        public override bool IsOpen()
        {
            // Before the first Open the file name is null, so the reader lookup is skipped.
            return m_fileName != null && GetOutputReaderFor(ScenarioID).IsOpen();
        }
        public override void Close()
        {
            // Close this stream and binary reader.
            if (m_fileStream != null)
            {
                m_fileStream.Close();
                m_fileStream = null;
            }
            if (m_binaryReader != null)
            {
                m_binaryReader.Close();
                m_binaryReader = null;
            }

            //Close all opend outputReaders.
            if (m_ScenarioIDToOutputReader.Count > 0)
            {
                IHmIDToObjectDictionaryEnumerator enumerator = m_ScenarioIDToOutputReader.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    GravityOutputReaderBase reader = (GravityOutputReaderBase)enumerator.Value;
                    if (reader.IsOpen())
                    {
                        reader.Close();
                    }
                }
            }

            // Fresh maps drop the closed readers and cached types, so the next lookup builds new
            // ones.
            m_ScenarioIDToOutputReader = new HmIDToObjectHashtable();
            m_ScenarioIDToCalculationType = new Dictionary<int, int>();

            base.Close();
        }
        public override GravityOutputReaderBase GetOutputReaderFor(int scenarioID)
        {
            if (!m_ScenarioIDToOutputReader.Contains(scenarioID))
            {
                // A negative type means no stream is open.
                int type = GetCalculationType(scenarioID);
                if (type >= 0)
                {
                    if (type == (int)ZendadexCalculationOptions.CalculationType.ExtendedPeriodSimulation)
                    {
                        m_ScenarioIDToOutputReader[scenarioID] = new SewerGravityEPSOutputReader();
                    }
                    else
                    {
                        m_ScenarioIDToOutputReader[scenarioID] = new SewerGravityOutputReader();
                    }
                }
                else
                {
                    // This reader is not cached, so each call made without a stream gets a new
                    // instance.
                    return new SewerGravityOutputReader();
                }
            }
            return (GravityOutputReaderBase)m_ScenarioIDToOutputReader[scenarioID];
        }

        public int GetCalculationType(int scenarioId)
        {
            if (!m_ScenarioIDToCalculationType.ContainsKey(scenarioId))
            {
                if (m_fileStream != null)
                {
                    // Force skipping the memory cache.
                    m_fileStream.Seek(CALCULATION_TYPE_OFFSET, SeekOrigin.Begin);
                    m_binaryReader.BaseStream.Seek(CALCULATION_TYPE_OFFSET, SeekOrigin.Begin);

                    // The value read does not depend on scenarioId, only the cache key does, so
                    // every scenario of one file gets the same type.
                    int calculationType = m_binaryReader.ReadInt32();
                    m_ScenarioIDToCalculationType[scenarioId] = calculationType;
                }
                else
                {
                    return -1;
                }
            }
            return m_ScenarioIDToCalculationType[scenarioId];
        }

        #endregion
    }
}
