/*
 * Serializes criticality analysis results to and from a binary storage stream and exposes them by
 * case. Read fills the shared CriticalityResults object from the stream in a fixed order: three
 * system values, two flags from version 2 on, then a counted list of per-case records, each
 * holding counted ID lists. While reading, it also derives the maximum and average system
 * shortfall. Write emits the same sequence from that object, so the two methods must change
 * together. Open and Close manage the storage file and manager, and the getter methods look up
 * cases by a 1-based id and scale fractional values to percentages.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    /// <summary>
    /// Summary for CriticalityReaderWriter
    /// </summary>
    public partial class CriticalityReaderWriter : IStorageElement
    {
        /// <summary>
        /// Keeps the given results object by reference, so Read fills and Write serializes the
        /// caller's instance.
        /// </summary>
        public CriticalityReaderWriter(CriticalityResults criticalityResults) {m_CResults = criticalityResults;}
        /// <summary>
        /// Starts with an empty results object whose case list exists but holds nothing.
        /// </summary>
        public CriticalityReaderWriter() {m_CResults = new CriticalityResults();}
        /// <summary>
        /// The same name is passed to BinaryStorageFileBase in Open.
        /// </summary>
        public virtual string get_Name() { return "Criticality"; }
        /// <summary>
        /// Reads one record in exactly the order Write emits it; reading a field out of order would
        /// misalign every later value. The version decides whether the two segment-basis flags are
        /// present.
        /// </summary>
        public virtual void Read(IStorageReadStream stream, int version)
        {
            // If the stream is not a BinaryStorageReadStream, fs is null and the first ReadDouble
            // throws NullReferenceException.
            BinaryStorageReadStream fs = stream as BinaryStorageReadStream;

            // Holds each case's system shortfall so it can feed both the running sum and the
            // maximum before being stored on the case.
            double temp2;

            // Both flags stay false for version 1 data, which has no bytes for them.
            bool areSegmentsBasedOnValving = false;
            bool areSegmentsBasedOnHydraulics = false;

            // Running sum of the shortfall of balanced cases only, used for the average after the
            // loop.
            double sumPercenetShortfallPercent=0;
            // Starts at zero, so the maximum is never below zero: if every case reads a negative
            // shortfall, the stored maximum is 0.
            double maxSystemShortfallPercent=0;

            m_CResults.set_MaxRequiredShortfallPercent(fs.ReadDouble());
            m_CResults.set_MinRequiredPressure(fs.ReadDouble());
            m_CResults.set_SystemDemanded(fs.ReadDouble());

            // Version 2 streams, which get_Version reports and Write produces, carry the two flags
            // right after the three system values.
            if(version > 1)
            {
                areSegmentsBasedOnValving = fs.ReadBoolean();
                areSegmentsBasedOnHydraulics = fs.ReadBoolean();
            }

            // Each case record is: segment id, counted element ids, satisfied and balanced flags,
            // supplied flow, shortfall, three worst-node groups, unsatisfied-pressure flow total,
            // iteration count, counted node ids, outage id and counted outage element ids.
            int number_of_critical_segments = fs.ReadInt();
            for(int CriticalityNumber = 0; CriticalityNumber < number_of_critical_segments; CriticalityNumber++)
            {
                CriticalityStatisticsResult criticalityStatisticsResult = new CriticalityStatisticsResult();

                criticalityStatisticsResult.set_SegmentID(fs.ReadInt());

                // Each ID list is stored as a count followed by that many ints; a count of zero
                // yields an empty collection.
                int segments = fs.ReadInt();
                HmIDCollection m_SegmentElemList = new HmIDCollection();

                for(int s = 0; s < segments; s++)
                {
                    m_SegmentElemList.Add(fs.ReadInt());
                }
                criticalityStatisticsResult.set_SegmentElemList(m_SegmentElemList);

                criticalityStatisticsResult.set_IsSatisfied(fs.ReadBoolean());
                criticalityStatisticsResult.set_IsBalanced(fs.ReadBoolean());
                criticalityStatisticsResult.set_SystemSupplied(fs.ReadDouble());

                temp2 = fs.ReadDouble();
                // Example: cases with shortfall 0.2 (balanced), 0.4 (not balanced) and 0.1
                // (balanced) give a sum of 0.3 and a maximum of 0.4.
                if(criticalityStatisticsResult.get_IsBalanced())
                    sumPercenetShortfallPercent = temp2 + sumPercenetShortfallPercent;
                if(temp2 > maxSystemShortfallPercent)
                    maxSystemShortfallPercent = temp2;
                criticalityStatisticsResult.set_SystemShortfallPercent(temp2);

                criticalityStatisticsResult.set_nodeID_LargestShortfall(fs.ReadInt());
                criticalityStatisticsResult.set_LargestShortfallAtWorstNode(fs.ReadDouble());
                criticalityStatisticsResult.set_DemandedAtWorstNode(fs.ReadDouble());
                criticalityStatisticsResult.set_SuppliedAtWorstNode(fs.ReadDouble());

                criticalityStatisticsResult.set_nodeID_LargestPercentShortfall(fs.ReadInt());
                criticalityStatisticsResult.set_PercentShortfallAtWorstNode(fs.ReadDouble());

                criticalityStatisticsResult.set_nodeID_LargestPressureShortfall(fs.ReadInt());
                criticalityStatisticsResult.set_PressureShortfallAtWorstNode(fs.ReadDouble());
                criticalityStatisticsResult.set_TotalFlowofUnstatisfiedPressure(fs.ReadDouble());

                criticalityStatisticsResult.set_CalculationIterations(fs.ReadInt());


                int unstatisfiedPressures = fs.ReadInt();
                HmIDCollection unstatisfiedPressureNodeIds = new HmIDCollection();

                for(int s = 0; s < unstatisfiedPressures; s++)
                {
                    unstatisfiedPressureNodeIds.Add(fs.ReadInt());
                }

                criticalityStatisticsResult.set_UnstatisfiedPressureNodeIds(unstatisfiedPressureNodeIds);

                criticalityStatisticsResult.set_OutageID(fs.ReadInt());

                int outages = fs.ReadInt();
                HmIDCollection m_OutageElemList = new HmIDCollection();

                for(int o = 0; o < outages ; o++)
                {
                    m_OutageElemList.Add(fs.ReadInt());
                }
                criticalityStatisticsResult.set_OutageElemList(m_OutageElemList);

                // Cases are appended in stream order, which fixes the 1-based ids used by the
                // getters.
                m_CResults.Add_StatisticsResult(criticalityStatisticsResult);
            }

            // The divisor counts all cases, balanced or not, so the example above gives 0.3 / 3 =
            // 0.1. With zero cases the division is 0.0 / 0 and yields NaN.
            m_CResults.set_AvgSystemShortfallPercent(sumPercenetShortfallPercent / number_of_critical_segments);
            m_CResults.set_MaxSystemShortfallPercent(maxSystemShortfallPercent);
            m_CResults.set_AreSegmentsBasedOnValving(areSegmentsBasedOnValving);
            m_CResults.set_AreSegmentsBasedOnHydraulics(areSegmentsBasedOnHydraulics);
        }

        /// <summary>
        /// Emits the version 2 layout, always including both flags, in the order Read consumes it;
        /// a field added here must be read at the matching point in Read. The derived maximum and
        /// average are not written, because Read recomputes them.
        /// </summary>
        public virtual void Write(IStorageWriteStream stream)
        {
            // A stream of another type leaves fileStream null, and the first Write throws
            // NullReferenceException.
            BinaryStorageWriteStream fileStream = stream as BinaryStorageWriteStream;
            fileStream.Write(m_CResults.get_MaxRequiredShortfallPercent());
            fileStream.Write(m_CResults.get_MinRequiredPressure());
            fileStream.Write(m_CResults.get_SystemDemanded());
            fileStream.Write(m_CResults.get_AreSegmentsBasedOnValving());
            fileStream.Write(m_CResults.get_AreSegmentsBasedOnHydraulics());

            ArrayList statisticsResults = m_CResults.get_StatisticsResults();
            //Write CriticalityResults
            fileStream.Write(statisticsResults.Count);

            for(int CriticalityNumber =0; CriticalityNumber < statisticsResults.Count; CriticalityNumber++)
            {
                // An entry that is not a CriticalityStatisticsResult becomes null here, and the
                // next call on it throws.
                CriticalityStatisticsResult criticalityStatisticsResult = statisticsResults[CriticalityNumber] as CriticalityStatisticsResult;
                fileStream.Write(criticalityStatisticsResult.get_SegmentID());

                HmIDCollection segmentElementList = criticalityStatisticsResult.get_SegmentElemList();
                fileStream.Write(segmentElementList.Count);

                for(int s = 0; s < segmentElementList.Count; s++)
                {
                    fileStream.Write(segmentElementList[s]);
                }

                fileStream.Write(criticalityStatisticsResult.get_IsSatisfied());
                fileStream.Write(criticalityStatisticsResult.get_IsBalanced());
                fileStream.Write(criticalityStatisticsResult.get_SystemSupplied());
                fileStream.Write(criticalityStatisticsResult.get_SystemShortfallPercent());
                fileStream.Write(criticalityStatisticsResult.get_nodeID_LargestShortfall());
                fileStream.Write(criticalityStatisticsResult.get_LargestShortfallAtWorstNode());
                fileStream.Write(criticalityStatisticsResult.get_DemandedAtWorstNode());
                fileStream.Write(criticalityStatisticsResult.get_SuppliedAtWorstNode());
                fileStream.Write(criticalityStatisticsResult.get_nodeID_LargestPercentShortfall());
                fileStream.Write(criticalityStatisticsResult.get_PercentShortfallAtWorstNode());
                fileStream.Write(criticalityStatisticsResult.get_nodeID_LargestPressureShortfall());
                fileStream.Write(criticalityStatisticsResult.get_PressureShortfallAtWorstNode());
                fileStream.Write(criticalityStatisticsResult.get_TotalFlowofUnstatisfiedPressure());
                fileStream.Write(criticalityStatisticsResult.get_CalculationIterations());

                // Unlike the segment and outage lists, this collection is not created by the
                // CriticalityStatisticsResult constructor, so it must have been set before Write
                // reads its Count.
                HmIDCollection unstatisfiedPressureNodeIds = criticalityStatisticsResult.get_UnstatisfiedPressureNodeIds();
                fileStream.Write(unstatisfiedPressureNodeIds.Count);

                for(int s = 0; s < unstatisfiedPressureNodeIds.Count; s++)
                {
                    fileStream.Write(unstatisfiedPressureNodeIds[s]);
                }


                fileStream.Write(criticalityStatisticsResult.get_OutageID());

                HmIDCollection outageElementList = criticalityStatisticsResult.get_OutageElemList();
                fileStream.Write(outageElementList.Count);

                for(int s = 0; s < outageElementList.Count; s++)
                {
                    fileStream.Write(outageElementList[s]);
                }
            }
        }

        public virtual int get_Id() { return 1; }
        public virtual bool get_LazyRead() { return true; }
        /// <summary>
        /// Version 2 is what makes Read expect the two segment-basis flags.
        /// </summary>
        public virtual int get_Version() { return 2; }

        public virtual void PostRead() { }

        /// <summary>
        /// Closes any open file and manager first, so calling Open twice replaces the previous
        /// storage instead of leaving it open.
        /// </summary>
        public unsafe void Open(string fileName)
        {
            if(m_storageFile != null)
            {
                m_storageFile.Close();
                m_storageFile = null;
            }
            if(m_storageManager != null)
            {
                m_storageManager.Close();
                m_storageManager = null;
            }

            // The name is converted to an ANSI buffer and back into a string, so what reaches
            // BinaryStorageFileBase is the ANSI form of fileName.
            IntPtr cstrptr = Marshal.StringToHGlobalAnsi(fileName);
            sbyte* csp = (sbyte*)cstrptr.ToPointer();

            // new string(sbyte*) copies the characters, so the buffer can be freed once the
            // storage objects exist.
            BinaryStorageFileBase fileBase = new BinaryStorageFileBase("Criticality", new string(csp));
            m_storageFile = fileBase;
            this.m_storageManager = new StorageManagerBase(fileBase);

            Marshal.FreeHGlobal(new IntPtr(csp));
        }

        /// <summary>
        /// Closes the file before the manager, the same order Open uses, and nulls both so that a
        /// second Close does nothing.
        /// </summary>
        public void Close()
        {
            if(m_storageFile != null)
            {
                m_storageFile.Close();
                m_storageFile = null;
            }
            if(m_storageManager != null)
            {
                m_storageManager.Close();
                m_storageManager = null;
            }
        }

        /// <summary>
        /// Returns the live results object, not a copy.
        /// </summary>
        public CriticalityResults get_Result() {return m_CResults;}
        /// <summary>
        /// Returns null before Open and after Close.
        /// </summary>
        public IStorageManager get_StorageManater() {return m_storageManager;}

        //Calls from Storage Summary************************************************
        /// <summary>
        /// GetSystemDemanded
        ///
        /// </summary>
        public double GetSystemDemanded()
        {
            return m_CResults.get_SystemDemanded();
        }

        /// <summary>
        /// GetMaxRequiredShortfallPercent
        ///
        /// </summary>
        public double GetMaxRequiredShortfallPercent()
        {
            // Scales the stored value by 100, so a stored 0.25 is reported as 25.
            return m_CResults.get_MaxRequiredShortfallPercent()*100;
        }

        /// <summary>
        /// GetNumberOfCriticalitySegments
        ///
        /// </summary>
        public int GetNumberOfCriticalitySegments()
        {
            return GetCriticalitySegments().Count;
        }

        /// <summary>
        /// Builds the ids 1..Count from list positions, not from the SegmentID stored in each case;
        /// three cases give {1, 2, 3}.
        /// </summary>
        public HmIDCollection GetCriticalitySegments()
        {
            ArrayList segmentResults = m_CResults.get_StatisticsResults();
            HmIDCollection SegmentElemList = new HmIDCollection(segmentResults.Count);

            for(int segmentId = 0; segmentId < segmentResults.Count; segmentId++)
            {
                //Note 1) the idex starts from 0; 2) the segmentId starts from 1
                int segId = segmentId+1;
                SegmentElemList.Add(segId);
            }
            return SegmentElemList;
        }

        /// <summary>
        /// In the per-case getters, segmentId is the 1-based id from GetCriticalitySegments (the
        /// case's position plus one).
        /// </summary>
        public bool GetIsSatisfied(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_IsSatisfied();
        }

        public double GetSystemSupplied(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_SystemSupplied();
        }

        public double GetSystemShortfallPercent(int segmentId)
        {
            // Scaled by 100 like the other percentage getters, so a stored 0.2 returns 20.
            return GetResultsForSegment( segmentId ).get_SystemShortfallPercent()*100.0;
        }

        public int GetnodeID_LargestPercentShortfall(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_nodeID_LargestPercentShortfall();
        }

        public double GetPercentShortfallAtWorstNode(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_PercentShortfallAtWorstNode()*100.0;
        }

        public int GetnodeID_LargestShortfall(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_nodeID_LargestShortfall();
        }

        public double GetLargestShortfallAtWorstNode(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_LargestShortfallAtWorstNode();
        }

        public double GetDemandedAtWorstNode(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_DemandedAtWorstNode();
        }

        public double GetSuppliedAtWorstNode(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_SuppliedAtWorstNode();
        }

        public int GetnodeID_LargestPressureShortfall(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_nodeID_LargestPressureShortfall();
        }

        public double GetPressureShortfallAtWorstNode(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_PressureShortfallAtWorstNode();
        }

        public double GetTotalFlowofUnstatisfiedPressure(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_TotalFlowofUnstatisfiedPressure();
        }

        public HmIDCollection GetUnstatisfiedPressureNodeIds(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_UnstatisfiedPressureNodeIds();
        }

        /// <summary>
        /// Ignores segmentId and returns the system-wide minimum required pressure for every case.
        /// </summary>
        public double GetDemandedPressureAtWorstNode(int segmentId)
        {

            return m_CResults.get_MinRequiredPressure();
        }

        /// <summary>
        /// Derived as the minimum required pressure minus the case's pressure shortfall: with 40
        /// required and a shortfall of 12, it returns 28.
        /// </summary>
        public double GetSuppliedPressureAtWorstNode(int segmentId)
        {
            CriticalityStatisticsResult temp = GetResultsForSegment( segmentId );
            return (m_CResults.get_MinRequiredPressure() - temp.get_PressureShortfallAtWorstNode());
        }

        public bool GetIsBalanced(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_IsBalanced();

        }

        public int GetCalculationIterations(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_CalculationIterations();

        }

        /// <summary>
        /// Returns the stored collection itself, so changes to it alter the results.
        /// </summary>
        public HmIDCollection GetCriticalityEngineSegmentElemList(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_SegmentElemList();

        }

        public HmIDCollection GetCriticalityEngineOutageElemList(int segmentId)
        {
            return GetResultsForSegment( segmentId ).get_OutageElemList();
        }

        /// <summary>
        /// The maximum and average are computed during Read; before any Read they hold whatever the
        /// results object holds, which is 0 for a new one.
        /// </summary>
        public double GetMaxSystemShortfallPercent()
        {
            return m_CResults.get_MaxSystemShortfallPercent()*100.0;
        }

        public double GetAvgSystemShortfallPercent()
        {
            return m_CResults.get_AvgSystemShortfallPercent()*100.0;
        }

        public bool GetAreSegmentsBasedOnValving()
        {
            return m_CResults.get_AreSegmentsBasedOnValving();
        }

        public bool GetAreSegmentsBasedOnHydraulics()
        {
            return m_CResults.get_AreSegmentsBasedOnHydraulics();
        }

        //Private Functions
        private CriticalityStatisticsResult GetResultsForSegment(int segmentId)
        {
            // Looks up by list position, so id 1 is the first case read, whatever its stored
            // SegmentID.
            ArrayList segmentResults = m_CResults.get_StatisticsResults();

            // The ids run 1..Count (GetCriticalitySegments); an id outside them throws ArgumentOutOfRangeException.
            return segmentResults[segmentId - 1] as CriticalityStatisticsResult;
        }
        /// <summary>
        /// Shared by Read, Write and every getter. Read appends to it without clearing, so reading
        /// twice into the same object accumulates cases.
        /// </summary>
        private CriticalityResults m_CResults;
        /// <summary>
        /// Both fields are set by Open and cleared by Close.
        /// </summary>
        private IStorageFile m_storageFile;
        private IStorageManager m_storageManager;

        private IStorageWriteContext m_WriteContext;
        private CriticalityReaderWriter m_storageElement;
    }
}
