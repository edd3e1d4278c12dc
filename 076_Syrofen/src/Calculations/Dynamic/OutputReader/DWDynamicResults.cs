/*
 * Exposes the time-step results of a dynamic output file through a time step broker chosen by file
 * version. The broker is picked from the header version on first use and then cached. Every getter
 * forwards a time index, an item index and a field enum cast to int. The OverTime methods build an
 * array for one item across all time steps reported by the footer. The single-value getters read
 * one item at one time step, and the plural Results getters return one field for all items at one
 * time step.
 */
using System;

using System.IO;

using Syrofen.Support.Library;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWDynamicResults : DWOutputReaderItemBase
    {
        /// <summary>
        /// Created lazily by TimeStepBroker and stays null until first access.
        /// </summary>
        DWTimeStepBroker timeStepBroker;
        internal DWDynamicResults(FileStream fileStream, DWOutputReader outputReader) : base(fileStream, outputReader)
        {
        }

        #region Methods

        /// <summary>
        /// get the time step broker for the file version
        /// </summary>
        public DWTimeStepBroker TimeStepBroker
        {
            get
            {
                // The header version picks the broker class. 101 gets the base DWTimeStepBroker,
                // 105 reuses the V104 broker and 107 reuses the V106 broker. For a version not
                // listed, the field stays null, so the property returns null and runs the switch
                // again on the next access.
                if (null == timeStepBroker)
                {
                    switch (OutputReader.Header.Version)
                    {
                        case 101: // Version 0.101
                            timeStepBroker = new DWTimeStepBroker(FileStream, OutputReader);
                            break;
                        case 102: // Version 0.102
                            timeStepBroker = new DWTimeStepBrokerV102(FileStream, OutputReader);
                            break;
                        case 104: // Version 0.104
                            timeStepBroker = new DWTimeStepBrokerV104(FileStream, OutputReader);
                            break;
                        case 105: // Version 0.105
                            timeStepBroker = new DWTimeStepBrokerV104(FileStream, OutputReader);
                            break;
                        case 106: // Version 0.106

                            timeStepBroker = new DWTimeStepBrokerV106(FileStream, OutputReader);
                            break;
                        case 107: // Version 0.107
                            timeStepBroker = new DWTimeStepBrokerV106(FileStream, OutputReader);
                            break;
                        case 108: // Version 0.108
                            timeStepBroker = new DWTimeStepBrokerV108(FileStream, OutputReader);
                            break;
                        case 109:
                            timeStepBroker = new DWTimeStepBrokerV109(FileStream, OutputReader);
                            break;
                    }
                }
                return timeStepBroker;
            }
        }

        /// <summary>
        /// The array length comes from Footer.NumberOfTimeSteps, so the footer must be readable.
        /// Entry i is the calculation time of time step i; for example, 3 time steps give a
        /// 3-element array indexed 0 to 2.
        /// </summary>
        public int[] CalculationTimesInSeconds()
        {
            int[] results = new int[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < results.Length; i++)
            {
                results[i] = TimeStepBroker.CalculationTimeInSeconds(i);
            }

            return results;
        }

        /// <summary>
        /// Builds the history of one section field by querying the broker once per time step, so
        /// the cost grows with the number of time steps. The enum is passed as its integer value,
        /// which serves as the broker's field index.
        /// </summary>
        public double[] GetDoubleSectionResultOverTime(int sectionIndex, SectionResultFields field)
        {
            double[] sectionDoubleResults = new double[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < sectionDoubleResults.Length; i++)
            {
                sectionDoubleResults[i] = TimeStepBroker.SectionDoubleResultAt(i, sectionIndex, (int)field);
            }
            return sectionDoubleResults;
        }

        /// <summary>
        /// Uses the same per-time-step loop as the section version, but with a node index and
        /// NodeResultFields.
        /// </summary>
        public double[] GetDoubleNodeResultOverTime(int nodeIndex, NodeResultFields field)
        {
            double[] nodeDoubleResults = new double[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < nodeDoubleResults.Length; i++)
            {
                nodeDoubleResults[i] = TimeStepBroker.NodeDoubleResultAt(i, nodeIndex, (int)field);
            }
            return nodeDoubleResults;
        }

        /// <summary>
        /// Uses the same loop for a gutter. The Int32 variants below follow the same pattern
        /// through the broker's integer accessors.
        /// </summary>
        public double[] GetDoubleGutterResultOverTime(int gutterIndex, GutterResultFields field)
        {
            double[] gutterDoubleResults = new double[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < gutterDoubleResults.Length; i++)
            {
                gutterDoubleResults[i] = TimeStepBroker.GutterDoubleResultAt(i, gutterIndex, (int)field);
            }
            return gutterDoubleResults;
        }

        public int[] GetInt32SectionResultOverTime(int sectionIndex, SectionResultFields field)
        {
            int[] sectionInt32Results = new int[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < sectionInt32Results.Length; i++)
            {
                sectionInt32Results[i] = TimeStepBroker.SectionInt32ResultAt(i, sectionIndex, (int)field);
            }
            return sectionInt32Results;
        }

        public int[] GetInt32GutterResultOverTime(int gutterIndex, GutterResultFields field)
        {
            int[] gutterInt32 = new int[OutputReader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < gutterInt32.Length; i++)
            {
                gutterInt32[i] = TimeStepBroker.GutterInt32ResultAt(i, gutterIndex, (int)field);
            }
            return gutterInt32;
        }

        /// <summary>
        /// Pump histories use the same loop with PumpResultFields.
        /// </summary>
        public double[] GetDoublePumpResultOverTime(int pumpIndex, PumpResultFields field)
        {

            double[] pumpResults = new double[OutputReader.Footer.NumberOfTimeSteps];
            for (int i = 0; i < pumpResults.Length; i++)
                pumpResults[i] = TimeStepBroker.PumpDoubleResultAt(i, pumpIndex, (int)field);

            return pumpResults;
        }

        /// <summary>
        /// get base double result
        /// </summary>
        public double GetDoubleSectionResult(int timeIndex, int sectionIndex, SectionResultFields field)
        {
            // Reads a single value without building an array. timeIndex uses the same 0-based
            // numbering as the loops above.
            return TimeStepBroker.SectionDoubleResultAt(timeIndex, sectionIndex, (int)field);
        }

        /// <summary>
        /// double 
        /// </summary>
        public double GetDoubleGutterResult(int timeIndex, int gutterIndex, GutterResultFields field)
        {
            return TimeStepBroker.GutterDoubleResultAt(timeIndex, gutterIndex, (int)field);
        }

        /// <summary>
        /// double result
        /// </summary>
        public double GetDoubleNodeResult(int timeIndex, int nodeIndex, NodeResultFields field)
        {
            return TimeStepBroker.NodeDoubleResultAt(timeIndex, nodeIndex, (int)field);
        }

        public int GetInt32SectionResult(int timeIndex, int sectionIndex, SectionResultFields field)
        {
            return TimeStepBroker.SectionInt32ResultAt(timeIndex, sectionIndex, (int)field);
        }

        public int GetInt32GutterResult(int timeIndex, int gutterIndex, GutterResultFields field)
        {
            return TimeStepBroker.GutterInt32ResultAt(timeIndex, gutterIndex, (int)field);
        }

        public double GetDoublePumpResult(int timeIndex, int pumpIndex, PumpResultFields field)
        {
            return TimeStepBroker.PumpDoubleResultAt(timeIndex, pumpIndex, (int)field);
        }

        /// <summary>
        /// get symmary result
        /// </summary>
        public double[] GetDoubleSectionResults(int timeIndex, SectionResultFields field){
            // Returns one field for every section at a single time step, rather than one section
            // across time.
            return  TimeStepBroker.SectionDoubleResultsAt(timeIndex, (int) field);
        }
        /// <summary>
        /// get symamry int32 results
        /// </summary>
        public int[] GetInt32SectionResults(int timeIndex, SectionResultFields field){
            return  TimeStepBroker.SectionInt32ResultsAt(timeIndex, (int) field);
        }
 
        /// <summary>
        /// Returns one node field for all nodes at a single time step.
        /// </summary>
        public double[] GetDoubleNodeResults(int timeIndex, NodeResultFields field)
        {
            return TimeStepBroker.NodeDoubleResultsAt(timeIndex, (int)field);
        }

        public int[] GetInt32NodeResults(int timeIndex, NodeResultFields field)
        {
            return TimeStepBroker.NodeInt32ResultsAt(timeIndex, (int)field);
        }

        /// <summary>
        /// Gutter and pump counterparts of the all-items-at-one-time-step getters.
        /// </summary>
        public double[] GetDoubleGutterResults(int timeIndex, GutterResultFields field)
        {
            return TimeStepBroker.GutterDoubleResultsAt(timeIndex, (int)field);
        }
        public int[] GetInt32GutterResults(int timeIndex, GutterResultFields field)
        {
            return TimeStepBroker.GutterInt32ResultsAt(timeIndex, (int)field);
        }

        public double[] GetDoublePumpResults(int timeIndex, PumpResultFields field)
        {
            return TimeStepBroker.PumpDoubleResultsAt(timeIndex, (int)field);
        }
    #endregion
}
}
