/*
 * Declares the contracts through which the pressure calculation works with its numerical engine
 * and its stored results; none of these types has behaviour of its own. The engine surface is
 * split into separate interfaces for water-quality options, reporting, reservoir head patterns and
 * simulation times. IPressureResultDataConnection joins the base result connection with dynamic
 * time steps and user notifications, so one object serves readers, time-step arrays and ID maps
 * per scenario. The SCADA reader and writer each bracket their work between Open and Close. A
 * second namespace holds the criticality enums and an adapter interface for iterated criticality
 * runs, with some members taking raw pointers and one-byte bools for interop.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{

using System;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using System.Collections.Generic;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.NumericalEngine.Criticality;


    public interface IPressureEngineQualityOptions
    {
        /// <summary>
        /// Takes the analysis type, chemical name, units and trace node label together.
        /// WaterQualityAnalysisType and TraceNodeIndex have only getters, so in this interface this
        /// call is the only member that accepts those values.
        /// </summary>
        void SetWaterQualityOptions (PressureEngineQualityAnalysisType Type, string ChemicalName, string ChemicalUnits, string TraceNodeLabel);
        PressureEngineQualityAnalysisType WaterQualityAnalysisType
        {
            get;
        }
        int TraceNodeIndex
        {
            get;
        }
        double GlobalBulkOrder
        {
            get;
            set;
        }
        double GlobalWallOrder
        {
            get;
            set;
        }
        double GlobalBulkRate
        {
            get;
            set;
        }
        double GlobalWallRate
        {
            get;
            set;
        }
        double ConcentrationLimit
        {
            get;
            set;
        }

    }



    public interface IPressureEngineReport
    {
        void StatusReport (PressureEngineReportFlag newVal);
        void Report ();
        void SetReport (string command);
        void WriteReportLine (string Line);
        /// <summary>
        /// Each bool is marshaled as one byte (UnmanagedType.U1) rather than the default four-byte
        /// Win32 BOOL, so the native side must read exactly one byte per flag.
        /// </summary>
        void SetBinaryOutputReportingOptions ([MarshalAs(UnmanagedType.U1)]bool calculationFlags, [MarshalAs(UnmanagedType.U1)]bool statusMessages, [MarshalAs(UnmanagedType.U1)]bool additionalTimeStepInformation);
    }



    public interface IPressureEngineReservoirs
    {
        void ResetHeadPattern (int Index);
        void RestoreHeadPattern (int Index);
    }

    public interface IPressureEngineTimes
    {
        int SimulationDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the other times in this interface, the start time has only a getter.
        /// </summary>
        int SimulationStartTime
        {
            get;
        }
        int HydraulicTimeStep
        {
            get;
            set;
        }
        int WaterQualityTimeStep
        {
            get;
            set;
        }
        int PatternStartTime
        {
            get;
            set;
        }
        int PatternTimeStep
        {
            get;
            set;
        }
        int ReportStartTime
        {
            get;
            set;
        }
        int ReportTimeStep
        {
            get;
            set;
        }
        int Periods
        {
            get;
            set;
        }
        PressureEngineTimeStatisticsFlag StatisticsFlag
        {
            get;
            set;
        }
        bool IsReportTimeStep
        {
            // The return value is marshaled as one byte, matching the other U1 bools in this file.
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

    }



    /// <summary>
    /// Implementers must also satisfy IUserNotificationsResultDataConnection, which itself extends
    /// IResultDataConnection. C# merges that repeated base into a single set of members.
    /// </summary>
    public interface IPressureResultDataConnection : Syrofen.Domain.IResultDataConnection, IDynamicTimeStepsResultDataConnection, IUserNotificationsResultDataConnection 
    {
     
        PressureResultsReader OutputReader (int scenarioID, int elementID);
        double[] TimeStepsInSeconds(int scenarioID, int elementID);
        /// <summary>
        /// Both ID maps are keyed by scenario alone, whereas OutputReader and TimeStepsInSeconds
        /// also take an element ID.
        /// </summary>
        IHmIDToObjectDictionary CachedNodeIDMap (int scenarioID);
        IHmIDToObjectDictionary CachedLinkIDMap (int scenarioID);
        int GetRealElementIDForFakeIDUniversal(int potentiallyFakeID);
        double ZeroFlowTolerance { get; }

    }



    public interface ISCADAResultsReader
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool Open ();
        Syrofen.Calculations.Pressure.CalculationType GetCalculationType ();
        SCADASimulationMode GetSimulationMode ();
        DateTime GetSCADAStartDateTime ();
        IDictionary<int, Pair> GetSCADAInitialSettings ();
        List<PipeBreakInput> GetPipeBreaks ();
        List<FireFlowInput> GetFireFlows ();
        List<PipeShutdownInput> GetPipeShutdowns ();
        List<PowerOutageInput> GetPowerOutages ();
        List<ControlOverrideInput> GetControlOverrides ();
        List<DemandAdjustment> GetDemandAdjustments ();
        /// <summary>
        /// This method returns the same type as GetDemandAdjustments, so the two kinds of
        /// adjustment are told apart only by which method returns them.
        /// </summary>
        List<DemandAdjustment> GetUnitDemandAdjustments ();
        void Close ();
    }

    public interface ISCADAResultsWriter
    {
        /// <summary>
        /// The calculation type and simulation mode arrive here as plain ints, although the reader
        /// returns them as typed values.
        /// </summary>
        void Open (int scadaCalculationType, int simulationMode);
        void WriteStartDateTime (DateTime startDateTime);
        void WriteElementCount (int count);
        /// <summary>
        /// Writes one adjustment per call, unlike the list-taking writers that follow.
        /// </summary>
        void WriteDemandAdjustment (int scopeID, int demandID, int operatorValue, double adjustmentValue);
        void WritePipeBreaks (List<PipeBreakInput> pipeBreaks);
        void WritePipeShutdowns (List<PipeShutdownInput> pipeShutdowns);
        void WritePowerOutages (List<PowerOutageInput> powerOutages);
        void WriteFireFlows (List<FireFlowInput> fireFlowAdds);
        void WriteControlOverrides (List<ControlOverrideInput> overrides);
        /// <summary>
        /// The dictionary is non-generic, so its keys and values carry no compile-time type.
        /// </summary>
        void WriteImportedSCADAValues (System.Collections.IDictionary modifiedElements);
        void Close ();
    }


    public interface IUserNotificationsResultDataConnection : IResultDataConnection
    {
        IUserNotification[] GetStatusUserNotifications (int scenarioID, int elementID, int timeStepIndex);
        IUserNotification[] GetRunUserNotificationsSummary(int scenarioID);
        IUserNotification[] GetIntraStatusUserNotifications(int scenarioID, int elementID, int timeStepIndex);
    }

}


namespace Syrofen.Calculations.Pressure.NumericalEngine.Criticality
{

using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;


    /// <summary>
    /// The values are explicit, so reordering the members does not change the integers the enum
    /// stands for.
    /// </summary>
    public enum CriticalityPipeStatus
    {
        Criticality_Open = 3,
        Criticality_Close = 2,
    }

    /// <summary>
    /// AllPipes is 0, which makes it the value of default(CriticalityScope) and of any unassigned
    /// field of this type.
    /// </summary>
    public enum CriticalityScope
    {
        Criticality_Segments = 2,
        Criticality_SubsetOfPipes = 1,
        Criticality_AllPipes = 0,
    }

    public interface IWaterCriticalityEngineAdapter
    {
        
        void Open (IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, [MarshalAs(UnmanagedType.U1)] bool validating);
        void OpenCriticalityEngine();
        void CloseCriticalityEngine ();
        int GetNextIteration ();
        /// <summary>
        /// isSegmentBalanced is a pointer to caller-owned storage. Calling this member requires an
        /// unsafe context, and the pointer must stay valid for the duration of the call.
        /// </summary>
        unsafe int RunSingleIteration([MarshalAs(UnmanagedType.U1)] bool runningAgainAfterUnbalancedResult, int runningAgainCount, bool * isSegmentBalanced);
        void SolveCriticalityEngine ();
        void Close ();
        void SetSimulationDuration (int duration);
        void SaveCurrentHydraulicConditions ();
        void RestoreOldHydraulicConditions ();   
        int GetCurrentHydraulicTime ();
        void SetCurrentHydraulicTime (int newVal);
        void CalculateAccumulateVolume(int code, int timestep);
        void initializeAccumulateVolumeArray(int code);
        /// <summary>
        /// Scalar results pass through caller-supplied pointers. The two HmIDCollection arguments
        /// are passed as objects rather than pointers.
        /// </summary>
        unsafe void getCriticalityResults(int * nodeID_LargestPercentShortfall, double * PercentShortfallAtWorstNode, int * nodeID_LargestShortfall, double * LargestShortfallAtWorstNode, double * DemandedAtWorstNode, double * SuppliedAtWorstNode, int * nodeID_LargestPressureShortfall, double * PressureShortfallAtWorstNode, HmIDCollection UnstatisfiedPressureNumberNodes, double * TotalFlowofUnstatisfiedPressure, HmIDCollection OutageNodeIds, int * actualIter);
        unsafe void getSystemVolume(int code, double * systemVolume);
        void SetDisconnectedNodesDemandAs0 ([MarshalAs(UnmanagedType.U1)] bool IsCheck);
        void UpdateDemands();
        int GetPddNodescount();
        void SetPddNodescount(int Nodecount);
        CriticalityResults ReadCriticalityData(string outputFileName);

        
	/// <summary>
	/// The scope and flags of a criticality run, as properties.
	/// </summary>
	CriticalityScope criticalityScope { get; set; }
	 
	 
	/// <summary>
	/// Together with the members below, this is a read-write setting, unlike the failure timing,
	/// which has setters only.
	/// </summary>
	bool isCloseAllPipes { get; set; }
	 
	
	bool isRunHydraulicEngine { get; set; }
	 
	
	bool isBasedOnValving { get; set; }
	 

	 
	
	double satisfiedDemandPercent { get; set; }
	 
	
	double minRequiredPressure { get; set; }
	 
	
	int selectionSetID { get; set; }
	 
	
	/// <summary>
	/// Failure timing is set through methods with no matching getter, so it cannot be read back
	/// through this interface.
	/// </summary>
	void SetFailureStartTime(int failureStartTime);
	 
	
	void SetFailureDuration(int failureDuration);
			 
	
	IDomainDataSet domainDataSet { get; set; }
	
	 
	/// <summary>
	/// Receives a domain data set directly, even though a domainDataSet property is also declared.
	/// </summary>
	void CriticalitySetup(IDomainDataSet DomainDataSet,int StudyID);
	 
	
	/// <summary>
	/// The segment number has only a getter, so callers cannot set it through this interface.
	/// </summary>
	int CriticalitySegmentNumber { get; }
	 
	
	int ActiveScenarioID { get; set; }
    }
}
