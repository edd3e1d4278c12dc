using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
    /// <summary>
    /// Represents a binary file, or handle, of results created by HH Engine.
    /// </summary>
    /// <remarks>
    /// See <see cref="OutputSectionType"/> for the supported sections for this class.
    /// </remarks>
    public class HHResultsFile : IHHResultsFile
    {
        /// <summary>
        /// The file opens and every section is read here, so a constructed instance is either fully
        /// initialized or has thrown.
        /// </summary>
        public HHResultsFile(string filename, IDomainDataSet domainDataSet)
        {
            FileSections = new Dictionary<OutputSectionType, IFileSectionReader>();
            Filename = filename;
            DomainDataSet = domainDataSet;

            InitializeSections();
        }

        #region IHHResultsFile Members

        /// <summary>
        /// Flushes buffers and releases the underlying file.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Gets the file section for the specified section type
        /// </summary>
        /// <param name="sectionType">the section type</param>
        /// <returns>the file section</returns>
        public IFileSectionReader GetSectionOfType(OutputSectionType sectionType)
        {
            return FileSections[sectionType];
        }
        #endregion
        #region IDisposable

        /// <summary>
        /// Flushes buffers and releases the underlying file.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public bool IsOpen                      {get {return m_reader != null && m_stream != null;}}
        public IHeaderFileSectionReader HeaderSection {get {return FileSections[OutputSectionType.Header] as IHeaderFileSectionReader;}}
        public IFooterFileSectionReader FooterSection {get {return FileSections[OutputSectionType.Footer] as IFooterFileSectionReader;}}
        
        #region Private
        
        private bool disposedValue;
        private FileStream m_stream;
        private BinaryReader m_reader;
        private string Filename { get; set; }
        private IDictionary<OutputSectionType, IFileSectionReader> FileSections { get; set; }
        private IDomainDataSet DomainDataSet { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            // Disposal runs once, and after it IsOpen reports false.
            if (disposedValue == false && disposing == true)
            {
                if (m_reader != null)
                    m_reader.Close();
                m_reader = null;
                if (m_stream != null)
                    m_stream.Dispose();
                m_stream = null;
            }
            disposedValue = true;
        }

        protected virtual void InitializeSections()
        {
            try
            {
                // Sections are laid out back to back in this fixed order. Each one starts where
                // the previous one ended, so this order must match the file.
                long sectionOffset = 0;
                sectionOffset += CreateAndInitializeSection(OutputSectionType.Header, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.CalculationMessagesSection, sectionOffset);
                //Do not swap TimeVariant and ElementSummaryOutput create as the ElementSummaryOutput file section reader requires the TimeVariant header be created first.
                sectionOffset += CreateAndInitializeSection(OutputSectionType.TimeVariantHeaderSection, sectionOffset);
                // This reader is built from the TimeVariant section's header and not from the
                // domain data set.
                sectionOffset += CreateAndInitializeTimeVariantSection(OutputSectionType.ElementSummaryOutput, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.Volume, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRFF, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRQP, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRVS, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRVR, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRVRApplied, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.ErrorLog, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.WarningLog, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.VolumeResults, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.PipeVolumeResults, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.RRComputationTables, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.ConduitComputationResults, sectionOffset);
                sectionOffset += CreateAndInitializeSection(OutputSectionType.Footer, sectionOffset);
            }
            catch
            {
                // Any failure releases the file handle before the exception goes up to the caller.
                Close();
                throw;
            }
        }

        protected long CreateAndInitializeSection(OutputSectionType outputSectionType, long sectionOffset)
        {
            Reader.BaseStream.Seek(sectionOffset, SeekOrigin.Begin);
            // Adding the same section type twice throws, because the dictionary rejects duplicate
            // keys.
            FileSections.Add(outputSectionType, Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.SectionReaderFactory.NewFileSection(outputSectionType, sectionOffset, Reader, new object[] { DomainDataSet }));
            FileSections[outputSectionType].InitializeSection();
            // The stream is moved to the section end so the next reader starts in the right place,
            // whatever position InitializeSection left behind.
            Reader.BaseStream.Seek(sectionOffset + FileSections[outputSectionType].SectionSize, SeekOrigin.Begin);
            return FileSections[outputSectionType].SectionSize;
        }

        protected long CreateAndInitializeTimeVariantSection(OutputSectionType outputSectionType, long sectionOffset)
        {
            Reader.BaseStream.Seek(sectionOffset, SeekOrigin.Begin);
            FileSections.Add(outputSectionType, Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.SectionReaderFactory.NewFileSection(outputSectionType, sectionOffset, Reader, new object[] { ((ITimeVariantHeaderFileSectionReader)FileSections[OutputSectionType.TimeVariantHeaderSection]).Header } ));
            FileSections[outputSectionType].InitializeSection();
            Reader.BaseStream.Seek(sectionOffset + FileSections[outputSectionType].SectionSize, SeekOrigin.Begin);
            return FileSections[outputSectionType].SectionSize;
        }

        protected BinaryReader Reader
        {
            get
            {
                if( m_reader == null )
                {
                    m_reader = new BinaryReader( Stream );
                }
                return m_reader;
            }
        }

        private FileStream Stream
        {
            get
            {
                if (m_stream == null)
                {
                    // FileShare.Read lets other readers open the file while it is held here.
                    m_stream = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                return m_stream;
            }
        }
 
        #endregion
    }
}
