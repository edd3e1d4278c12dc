/*
 * Saves and loads the tap elevations of one scenario in a binary file, holding them in a
 * TapElementManager between Open and Close. Open and Close both derive the path through
 * GetFilePath, which also overwrites CurrentFileName as a side effect. Close writes the file when
 * any taps exist and deletes it when none do; Deactivate deletes it whenever it is present. The
 * layout is a magic number, a version and a count, then count pairs of an Int32 ID and a Double
 * elevation, then the magic number again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.GravityDerived.Support.TerrainModel;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support.TapNodes
{
    public class TapElevationScenarioFile
    {
        Int32 _ScenarioID;

        public TapElementManager TapElementManager
        {
            get { return _TapElementManger; }
        }

        public ConduitCoverDataManager ConduitCoverDataManager
        {
            get { return _ConduitCoverDataManager; }
        }

        public String CurrentFileName
        {
            get { return _CurrentFileName; }        
        }

        /// <summary>
        /// Replaced by a new instance on every read, so a reference taken from TapElementManager
        /// before Open no longer sees the loaded taps.
        /// </summary>
        private TapElementManager _TapElementManger;
        private ConduitCoverDataManager _ConduitCoverDataManager;

        private String _CurrentFileName;

        const Int32 INT_BYTE_SIZE = sizeof(Int32);
        /// <summary>
        /// Written on save; the reader skips over it and does not compare it.
        /// </summary>
        const Int32 EXPECTED_VERSION = 100;
        const Int32 MAGIC_NUMBER = 516114522;

        /// <summary>
        /// Used when no data set is given. The scenario ID fills {0}, and the resulting relative
        /// name resolves against the process's current directory.
        /// </summary>
        public static String DEFAULT_FILE_FORMAT = "tempTapFile_{0}.tap";

        public const string FILE_EXTENSION = "tap";

        public TapElevationScenarioFile(Int32 scenarioID)
        {
            _TapElementManger = new TapElementManager();

            _ConduitCoverDataManager = new ConduitCoverDataManager();
            _ScenarioID = scenarioID;
            _CurrentFileName = string.Empty;

        }

        /// <summary>
        /// Sets CurrentFileName to the computed path, then clears it only if no file exists there.
        /// An invalid file still leaves the name set and the tap map empty.
        /// </summary>
        public void Open(IDomainDataSet dataSet)
        {
            String fileName = GetFilePath(dataSet);
            bool isValid = true;

            if (File.Exists(fileName))
            {
                ReadTapData(fileName, out isValid);
            }
            else
                    _CurrentFileName = string.Empty;
        }

        public String GetFileNameIfExists(String filePath, Int32 dataSetID)
        {
            String fileString = BuildFileString(filePath, dataSetID);

            if(File.Exists(fileString))
            {
                return fileString;
            }
            else
                return String.Empty;
        }

        private String BuildFileString(String filePath, Int32 dataSetID)
        {

            return OutputFileLibrary.GetFileName(filePath, dataSetID, _ScenarioID, FILE_EXTENSION);
        }

        /// <summary>
        /// With an empty map the file is removed, so a stale set of taps cannot be loaded by a
        /// later Open.
        /// </summary>
        public void Close(IDomainDataSet dataSet)
        {
            String filePath = GetFilePath(dataSet);

            if (TapElementManager.Count > 0)
            {
                _CurrentFileName = filePath;
                Write(filePath);
            }
            else
            {
                DeleteFile(filePath);
                _CurrentFileName = string.Empty;
            }
        }

        /// <summary>
        /// Deletes the scenario's file, but GetFilePath still leaves CurrentFileName pointing at
        /// that path.
        /// </summary>
        public void Deactivate(IDomainDataSet dataSet)
        {
            String filePath = GetFilePath(dataSet);
            DeleteFile(filePath);
        }

        private void OpenFileFromPath(String filePath, Int32 dataSetID)
        {
            Boolean isValid = false;
            String fileString = BuildFileString(filePath, dataSetID);
            if (File.Exists(fileString))
            {
                _CurrentFileName = fileString;
                ReadTapData(fileString, out isValid);
            }
            else
                _CurrentFileName = string.Empty;        
        }

        private void DeleteFile(String filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        private void Write(String filePath)
        {
            // FileMode.Create truncates an existing file, so every save rewrites the whole layout.
            // Example: two taps give 12 header bytes, 2 × (4 + 8) tap bytes and 4 trailing bytes,
            // 40 bytes in all.
            using(BinaryWriter writer = new BinaryWriter(File.Open(filePath, FileMode.Create)))
            {
                WriteMagicNumber(writer);
                WriteVersion(writer);
                WriteCount(writer);
                WriteTapData(writer);
                WriteMagicNumber(writer);
            }
        }

        private String GetFilePath(IDomainDataSet datSet)
        {
            if (datSet != null)
                _CurrentFileName = OutputFileLibrary.TapResultsFileName(datSet, _ScenarioID);
            else
                _CurrentFileName = (String.Format(DEFAULT_FILE_FORMAT, _ScenarioID));

            return _CurrentFileName;
        }

        private void WriteMagicNumber(BinaryWriter writer)
        {
            writer.Write(MAGIC_NUMBER);
        }

        private void WriteCount(BinaryWriter writer)
        {
            writer.Write(_TapElementManger.Count);
        }

        private void WriteVersion(BinaryWriter writer)
        {
            writer.Write(EXPECTED_VERSION);
        }

        private void WriteTapData(BinaryWriter writer)
        {
            foreach(KeyValuePair<Int32, Double> value in _TapElementManger)
            {
                writer.Write(value.Key);
                writer.Write(value.Value);
            }
        }

        private void ReadTapData(String filePath, out Boolean isValid)
        {
            _TapElementManger = new TapElementManager();
            using (BinaryReader reader = new BinaryReader(File.Open(filePath, FileMode.Open)))
            {
                // Validation reads the leading Int32 and then seeks to the last four bytes, so the
                // position must be reset to offset 8, past the magic number and version, before
                // reading the count.
                isValid = ValidateFile(reader);
                MoveToCount(reader);
                Int32 count = ReadCount(reader);
                // The count is read either way, but taps load only when both magic numbers match;
                // a mismatch leaves the new map empty.
                if(isValid)
                    ReadTaps(reader, count);

            }
        }

        private void MoveToCount(BinaryReader reader)
        {
            reader.BaseStream.Seek(INT_BYTE_SIZE * 2, SeekOrigin.Begin);
        }
        private Int32 ReadCount(BinaryReader reader)
        {
            return reader.ReadInt32();
        }

        private Boolean ValidateFile(BinaryReader reader)
        {
            Int32 magicNumberStart = reader.ReadInt32();

            if (magicNumberStart == MAGIC_NUMBER)
            {
                reader.BaseStream.Seek(-INT_BYTE_SIZE, SeekOrigin.End);

                Int32 magicNumberEnd = reader.ReadInt32();

                return magicNumberEnd == MAGIC_NUMBER;
            }

            return false;
        }

        private void ReadTaps(BinaryReader reader, Int32 count)
        {
            // Each record is 12 bytes, an Int32 ID followed by a Double elevation, read in the
            // order WriteTapData wrote them.
            for (int i = 0; i < count; i++)
            {
                Int32 tapID = reader.ReadInt32();
                Double tapElevation = reader.ReadDouble();
                _TapElementManger.UpdateElevation(tapID, tapElevation);
            }

        }
    }
}
