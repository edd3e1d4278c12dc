/*
 * Reads an InRoads intensity-duration-frequency text file into an InRoadsIDF table and copies that
 * table into the domain data set's IDF library. ImportFile runs ReadFile and then the virtual
 * WriteToLibrary under the name "InRoads", so a read must fill m_IDFTable before any write. The
 * file holds a count line, a line of frequencies and then rows of a duration in hours followed by
 * one precipitation value per frequency. Lines starting with ";" can switch the metric flag. The
 * protected helpers store values in editable fields, optionally setting a unit index first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENDATIA_IDF = Syrofen.Calculations.GravityDerived.GravitySewerDeskItems.IntensityDurationFrequency;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.InRoads.Data;
using HSupport = Syrofen.Support.Support;
using System.IO;
using System.Windows;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsIDFImporter
    {
        private IDomainDataSet m_pDomainDataSet = null;
        private InRoadsIDF m_IDFTable = null;
        /// <summary>
        /// Starts as imperial; the isMetric overload of ReadFile and any line CheckUnits sees
        /// mentioning metric or imperial change it.
        /// </summary>
        private bool m_isMetric = false;

        public InRoadsIDFImporter( IDomainDataSet pDomainDataSet )
        {
            m_pDomainDataSet = pDomainDataSet;
            m_isMetric = false;
        }

        public int ImportFile( string fileName)
        {
            // Returns -1 when reading fails or when the library write fails.
            if (ReadFile(fileName) == 0)
            {
                // WriteToLibrary is virtual, so a subclass override runs here.
                if (WriteToLibrary("InRoads") == false) { return -1; }
            }
            else { return -1; }

            return 0;
        }

        // Reads file into internal data structures.
        public int ReadFile(string fileName)
        {
            // The table is created only once, so reading a second file with the same importer
            // appends to the earlier lists.
            if (m_IDFTable == null)
                m_IDFTable = new InRoadsIDF();

            try
            {
                bool nftFound = false;
                bool firstChk = false;
                StreamReader reader = new StreamReader(fileName);
                string line;

                line = reader.ReadLine();
                // The first line is unit-checked before the loop; on an empty file ReadLine gives
                // null, CheckUnits throws, and the catch returns -1.
                CheckUnits(line);
                // The order of non-comment, non-blank lines decides what they mean: nftFound and
                // firstChk each flip once, so every line after the frequency line is read as a
                // duration row.
                while (line != null)
                {

                    //Check the units in between text
                    if( line.StartsWith(";"))
                    {
                        CheckUnits(line);
                    }
                    else if (LineIsBlank(line) == true)
                    {
                        //Do Nothing if Blank line
                    }
                    else if (nftFound == false)
                    {
                        //first line represents number of frequencies
                        m_IDFTable.NumberOfFrequencies = Convert.ToInt32(line);
                        nftFound = true;
                    }
                    else
                    {
                        
                        if (firstChk == false)
                        {
                            //first line after nft represents Frequency number
                            string[] items = TokenizeLine(line);

                            foreach (string item in items)
                            {
                                // The frequency list is built from these tokens, not from the
                                // count line, and WriteToLibrary uses its length; a non-integer
                                // token throws and fails the whole read.
                                m_IDFTable.Frequencies.Add(Convert.ToInt32(item));
                            }
                            firstChk = true;
                        }
                        else
                        {
                            //Reading nx.x lines for precipitation
                            //a new line where each represents the precipitation for a storm duration
                            bool CheckDuration = true;
                            InRoadsIDFReturnPeriod period = new InRoadsIDFReturnPeriod();

                            string[] items = TokenizeLine(line);
                            foreach (string item in items)
                            {
                                double value;

                                // The first token is the duration in hours, e.g. "0.5 1.2 1.8"
                                // gives Period 0.5 and Values 1.2, 1.8; later tokens that don't
                                // parse are dropped, which moves the following values one column
                                // left.
                                if (CheckDuration == true)
                                {
                                    period.Period = Convert.ToDouble(item); //duration in hours
                                    CheckDuration = false;
                                }
                                else if (double.TryParse(item, out value) == true)
                                {
                                    period.Values.Add(value); //precipitation
                                }

                            }

                            // Blank lines were filtered earlier, so every row here has a first
                            // token and is added.
                            if (CheckDuration == false && period != null)
                                m_IDFTable.ReturnPeriods.Add(period);
                                
                        }
                    }
                    line = reader.ReadLine();
                }

                reader.Close();
            }
            catch (Exception)
            {

                // Any parse or I/O error ends the read; rows and frequencies added before the
                // error stay in the table.
                return -1;
            }

            return 0;
        }

        // Reads file into internal data structures using the unit type provided
        public int ReadFile(string fileName, bool isMetric)
        {
            // A comment line in the file mentioning metric or imperial still overrides this.
            m_isMetric = isMetric;
            return ReadFile(fileName);
        }

        public InRoadsIDF Data
        {
            get { return m_IDFTable; }
        }

        protected IDomainDataSet DomainDataSet { get { return m_pDomainDataSet; } }

        // Save data to library
        public virtual bool WriteToLibrary(string name)
        {
            // Only a table that was never read gives false; a null result from AddIDF still
            // returns true.
            if (m_IDFTable == null) return false;

            RENDATIA_IDF idf = DomainDataSet.IdfMgr().AddIDF(name);

            if (idf != null)
            {
                List<int> durations = new List<int>();

                foreach (InRoadsIDFReturnPeriod d in m_IDFTable.ReturnPeriods)
                {
                    // Hours become whole minutes, rounded half up by adding 0.5 and truncating:
                    // 0.095 h is 5.7, plus 0.5 is 6.2, stored as 6. The list keeps ReturnPeriods
                    // order, so index j matches row j.
                    var val = (int) (d.Period * 60.0 + 0.5);
                    idf.AddDuration(val);
                    durations.Add(val);
                }

                for (int i = 0; i < m_IDFTable.Frequencies.Count; i++)
                {
                    var freq = idf.AddFrequency(m_IDFTable.Frequencies[i].ToString());
                    for (int j = 0; j < durations.Count; j++)
                    {
                        // Values[i] of duration row j is the depth for frequency i, so each row
                        // needs at least as many values as there are frequencies; a shorter row
                        // throws here, outside any catch.
                        idf.Depth(durations[j], freq.DatabaseKey, Convert.ToDouble(((InRoadsIDFReturnPeriod)m_IDFTable.ReturnPeriods[j]).Values[i]), IDF_SynchState.Original);
                    }
                }
            }

            return true;
        }

        // Helper methods to make life easier when setting cell values in DataProvider classes
        protected void UpdateSupportElementField(ISupportElementManager pMgr, int id, string fieldName, Object value,
                                                 UnitConversionManager.UnitIndex uIndex)
        {
            IEditField pField = pMgr.SupportElementField(fieldName) as IEditField;
            (pField as IUnitizedField).WorkingUnitIndex = uIndex;
            pField.SetValue(id, value);
        }
        protected void UpdateSupportElementField(ISupportElementManager pMgr, int id, string fieldName, Object value)
        {
            (pMgr.SupportElementField(fieldName) as IEditField).SetValue(id, value);
        }
        protected void UpdateField(IField pField, int id, Object value, UnitConversionManager.UnitIndex uIndex)
        {
            IEditField pEditField = pField as IEditField;
            (pEditField as IUnitizedField).WorkingUnitIndex = uIndex;
            pEditField.SetValue(id, value);
        }
        protected void UpdateField(IField pField, int id, Object value)
        {
            (pField as IEditField).SetValue(id, value);
        }

        //This function gets called to check whether the idf table is metric or imperial
        protected void CheckUnits(string line)
        {
            // Case-insensitive substring test; metric is checked first, so a line naming both sets
            // metric, and a line naming neither keeps the current setting.
            if( line.ToLower().Contains("metric") == true )
            {
                m_isMetric = true;
            }
            else if (line.ToLower().Contains("imperial") == true)
            {
                m_isMetric = false;
            }
        }

        //helper functions
        private bool LineIsBlank(string line)
        {
            // Whitespace-only lines count as blank.
            if (string.IsNullOrEmpty(line.Trim()) == true) { return true; }

            return false;
        }

        private string[] TokenizeLine(string line)
        {
            // Runs of spaces and tabs collapse, so "2\t 10  25" yields three tokens.
            return line.Split(new String[] { " ", "\t" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
