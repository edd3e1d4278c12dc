/*
 * Checks that a file looks like a results file before loading it, then gives access to the loaded
 * file's sections. Open reads the first two Int32s through a short-lived reader and requires the
 * first to equal the identifying number. Only for version 1 does it build an HHResultsFile, which
 * parses every section. Failures in these steps make Open return false rather than throw, and
 * Close drops the loaded file so that IsValid turns false.
 */
using System;
using Syrofen.Domain;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
    /// <summary>
    /// Reads <seealso cref="IHHResultsFile">binary file</seealso>, and verifies that it is well formed.
    /// </summary>
    public class HHResultsFileReader : IHHResultsFileReader 
    {
         
        private const int MAGIC_NUMBER = 12282012;
       
        public HHResultsFileReader(string filename, IDomainDataSet domainDataSet)
        {
            Filename = filename;
            DomainDataSet = domainDataSet;
        }

        #region IHHResultsFileReader Members

        public bool Open ()
        {
            
            BinaryReader br = null;
            int version = 0;
            try
            {
                if (!File.Exists(Filename))
                    return false;

                FileStream stream = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                br = new BinaryReader(stream);
                
                // Check the Magic Number
                int magicNumber = br.ReadInt32();
                if (magicNumber != MAGIC_NUMBER)
                    return false;

                // Check the File Version
                version = br.ReadInt32();
            }
            catch
            {
                return false;
            }
            finally
            {
                // Closing the BinaryReader also closes its FileStream, so the probe has released
                // the file before HHResultsFile opens it again.
                if (br != null)
                    br.Close();
            }

            // Any other version still returns true without building a results file, so callers
            // must check IsValid.
            try
            {
                // For now, we only support version 1 of the HH Results File
                if (version == 1)
                    HHResultsFile = NewHHResultsFile(Filename);
            }
            catch (Exception)
            {
                // Construction failures, including an invalid header, clear the file and report
                // false.
                HHResultsFile = null;
                return false;
            }
            
            return true;
        }

        public IFileSectionReader GetSectionOfType (OutputSectionType sectionType)
        {
            if (HHResultsFile == null)
                return null;

            return HHResultsFile.GetSectionOfType(sectionType);
        }
        
        public void Close ()
        {
            if (HHResultsFile != null)
                HHResultsFile.Close();
            HHResultsFile = null;
        }

        public bool IsOpen 
        {
            get 
            {
                // Short-circuits on IsValid, so it returns false rather than throwing when nothing
                // is loaded.
                return IsValid && HHResultsFile.IsOpen;
            }
        }

        public bool IsValid {get {return HHResultsFile != null;}}

        /// <summary>
        /// This and FooterSection both require IsValid; with no loaded file they throw
        /// NullReferenceException.
        /// </summary>
        public IHeaderFileSectionReader HeaderSection 
        {
            get {return HHResultsFile.HeaderSection;}
        }

        public IFooterFileSectionReader FooterSection 
        {
            get {return HHResultsFile.FooterSection;}
        }
        #endregion

        #region Protected
        /// <summary>
        /// Overridable so a subclass can supply another IHHResultsFile; any exception it throws
        /// makes Open return false.
        /// </summary>
        protected virtual IHHResultsFile NewHHResultsFile(string filename)
        {
            return new HHResultsFile(filename, this.DomainDataSet);
        }
        #endregion

        #region Private
        private IHHResultsFile HHResultsFile { get; set; }
        protected string Filename { get; private set; }
        protected IDomainDataSet DomainDataSet { get; private set; }
        #endregion
    }
}
