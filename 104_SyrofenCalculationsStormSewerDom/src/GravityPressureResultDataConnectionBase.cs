/*
 * Provides the results connection for storm-sewer runs that have both gravity and pressure parts,
 * adding pressure-side lookups to the inherited gravity connection. Subclasses supply the abstract
 * members: time steps, node and link ID maps, per-element readers and user notifications. The
 * class keeps two lazily created Hashtables keyed by scenario ID: one holds arrays of pressure
 * result readers indexed by result file index, and the other holds one calculation-options output
 * reader per scenario. Three flags choose which time-step set applies, and
 * PrepareResultDataConnectionForTimeStepsRequest sets two of them from a factor code.
 * CalculationOptionsId finds a scenario's options ID, falling back to parent scenarios when the
 * scenario's own ID is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.CivilStorm.Calculations;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public abstract class GravityPressureResultDataConnectionBase
        : GravityResultDataConnectionBase, IPressureResultDataConnection
    {
        bool m_boolUseHydrologicTimeSteps = false;
        bool m_UseHydrographTimeSteps = false;
        bool m_boolUseReportingHydraulicTimeSteps = false;
        /// <summary>
        /// Holds one GVFPressureCalculationOptionsOutputReader per scenario ID, filled on demand by
        /// GVFPressureCalculationOptionsOutputReader(scenarioID).
        /// </summary>
        IDictionary m_CalcOptionsOutputReaders;
        /// <summary>
        /// Each value is cast to PressureResultsReader[] and indexed by pressure result file index
        /// in GetPressureResultReaderGivenIndex, so entries stored here must be arrays of that
        /// type.
        /// </summary>
        IDictionary m_PressureOutputReaders;

        /// <summary>
        /// Exposed to callers through ZeroFlowTolerance.
        /// </summary>
        public const double ZERO_PRESSURE_FLOW_TOLERANCE = 0.025;
        /// <summary>
        /// Passed to CSDResultDataConnectionBase.GetFileName to name the calculation-options output
        /// file for a scenario.
        /// </summary>
        public const string GVF_ENGINE_CALCOPTIONS_FILE_EXTENSION = "cop";
        public abstract double[] UberTimeStepsInSeconds(int scenarioID);
        public abstract IHmIDToObjectDictionary CachedNodeIDMap(int scenarioID);
        public abstract IHmIDToObjectDictionary CachedLinkIDMap(int scenarioID);
        public abstract int GetPressureResultFileIndexGivenElementID(int scenarioID, int elementID);
        public abstract PressureResultsReader OutputReader(int scenarioID, int elementID);
        public abstract double[] TimeStepsInSeconds(int scenarioID, int elementID);
        public abstract int GetReverseTranslatedTimeStepIndex(int scenarioID, int elementID, int localTimeStepIndex);
        public abstract IUserNotification[] GetStatusUserNotifications(int scenarioID, int pressureSubnetworkIndex, int timeStepIndex);
        public abstract double[] GetTimeStepsForSubnetworkID(int scenarioID, int subnetworkIndex);
        public abstract IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int localTimeStepIndex, int pressureSubnetworkID);
        public abstract int GetTranslatedPressureTimeStepIndex(int scenarioID, int pressureSubnetworkIndex, int uberTimeStepIndex);
        public abstract int GetTranslatedPressureTimeStepInSeconds(int scenarioID, int pressureSubnetworkIndex, int uberTimeStepIndex);
        public abstract void GetRunManholeOverflowUserNotificationSummary(int scenarioID, IList userNotificationList);
        public abstract void GetRunConduitControlSubmergedUserNotificationSummary(int scenarioID, IList userNotificationList);


        public IUserNotification[] GetIntraStatusUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            // Returns an empty array rather than null, so callers can loop over the result without
            // a null check.
            return new IUserNotification[0];
        }

        #region NOT print out properties.
        public int GetRealElementIDForFakeIDUniversal(int potentiallyFakeID)
        {
            return Syrofen.Calculations.Pressure.Domain.ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(potentiallyFakeID);
        }

        /// <summary>
        /// A factor of -2 selects hydrologic time steps and -3 selects reporting hydraulic time
        /// steps. Any other value clears both flags, so the two are never left true together.
        /// UseHydrographTimeSteps is not changed here.
        /// </summary>
        public void PrepareResultDataConnectionForTimeStepsRequest(int factor)
        {
            if (factor == -2)
            {
                this.UseHydrologicTimeSteps = true;
                this.UseReportingHydraulicTimeSteps = false;
            }
            else if (factor == -3)
            {
                this.UseHydrologicTimeSteps = false;
                this.UseReportingHydraulicTimeSteps = true;
            }
            else
            {
                this.UseHydrologicTimeSteps = false;
                this.UseReportingHydraulicTimeSteps = false;
            }
        }

        /// <summary>
        /// Starts at -1 and changes only through the setter.
        /// </summary>
        int m_activeSubnetworkID = -1;
        public int ActiveSubnetworkID
        {
            get{return this.m_activeSubnetworkID;}
            set{this.m_activeSubnetworkID = value;}
        }
        
        #endregion

        #region Constructors.

        public GravityPressureResultDataConnectionBase(IDomainDataSet domainDataSet, Syrofen.Domain.INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        {
        }

        #endregion


        #region Properties.

        public IDictionary CalcOptionsOutputReaders
        {
            get
            {
                // Created on first access, so this property never returns null.
                if (m_CalcOptionsOutputReaders == null)
                {
                    m_CalcOptionsOutputReaders = new Hashtable();
                }
                return m_CalcOptionsOutputReaders;
            }
        }
        public IDictionary PressureOutputReaders
        {
            get
            {
                if (m_PressureOutputReaders == null)
                {
                    // Same lazy creation as CalcOptionsOutputReaders.
                    m_PressureOutputReaders = new Hashtable();
                }
                return m_PressureOutputReaders;
            }
        }
        
        public double ZeroFlowTolerance
        {
            get
            {
                return ZERO_PRESSURE_FLOW_TOLERANCE;
            }
        }

        /// <summary>
        /// Returns null for a negative index, for a scenario with no entry or a null entry, or for
        /// an index past the end of the array. For example, with three readers stored, index 2
        /// returns the last one and index 3 returns null.
        /// </summary>
        public PressureResultsReader GetPressureResultReaderGivenIndex(int scenarioID, int pressureResultFileIndex)
        {
            if (pressureResultFileIndex < 0) return null;
            if (PressureOutputReaders != null)
            {
                if (PressureOutputReaders.Contains(scenarioID))
                {
                    if (PressureOutputReaders[scenarioID] != null)
                    {
                        if (((PressureResultsReader[])PressureOutputReaders[scenarioID]).Length > pressureResultFileIndex)
                        {
                            if (((PressureResultsReader[])PressureOutputReaders[scenarioID]).Length > pressureResultFileIndex)
                            {
                                return ((PressureResultsReader[])PressureOutputReaders[scenarioID])[pressureResultFileIndex];
                            }
                        }
                    }
                }
                
            }
            return null;
        }

        public bool UseHydrologicTimeSteps
        {
            get { return m_boolUseHydrologicTimeSteps; }
            set
            {
                m_boolUseHydrologicTimeSteps = value;
            }
        }
        public bool UseHydrographTimeSteps
        {
            get { return m_UseHydrographTimeSteps; }
            set
            {
                m_UseHydrographTimeSteps = value;
            }
        }

        public bool UseReportingHydraulicTimeSteps
        {
            get { return m_boolUseReportingHydraulicTimeSteps; }
            set
            {
                m_boolUseReportingHydraulicTimeSteps = value;
            }
        }

        #region Calculation Options Read Only Properties
        protected ICalculationOptionsManager CalculationOptionsManager
        {
            get
            {
                // Looked up again on every access; the manager is not cached.
                return DomainDataSet.ScenarioManager.CalculationOptionsManager("GVFPressureEngine");
            }
        }

        public GVFPressureCalculationOptionsOutputReader GVFPressureCalculationOptionsOutputReader(int scenarioID)
        {
            // A Hashtable indexer returns null for a missing key, so the first call for a scenario
            // builds the reader. Later calls for that scenario reuse it.
            if (CalcOptionsOutputReaders[scenarioID] == null)
            {
                CalcOptionsOutputReaders[scenarioID] = new GVFPressureCalculationOptionsOutputReader(
                    CSDResultDataConnectionBase.GetFileName(this.DomainDataSet, scenarioID, GVF_ENGINE_CALCOPTIONS_FILE_EXTENSION),
                    scenarioID, this.CalculationOptionsManager,
                    this.CalculationOptionsId(scenarioID));
            }
            return (GVFPressureCalculationOptionsOutputReader)CalcOptionsOutputReaders[scenarioID];
        }

        /// <summary>
        /// Reads the scenario's own options ID. When it is zero and the options are not local, the
        /// method follows ParentID until a scenario with a non-zero ID is found. For example,
        /// scenario 5 with ID 0 and a parent with ID 12 gives 12. When the options are local, the
        /// zero is returned unchanged.
        /// </summary>
        protected int CalculationOptionsId(int scenarioId)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            int calculationOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");

            if (calculationOptionsId == 0)
            {
                if (!scenario.IsCalculationOptionsLocal("GVFPressureEngine"))
                {
                    while (calculationOptionsId == 0)
                    {
                        int parentFolderId = scenario.ParentID;
                        scenario = (IScenario)DomainDataSet.ScenarioManager.Element(parentFolderId);
                        calculationOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
                    }
                    return calculationOptionsId;
                }
                else
                {
                    return calculationOptionsId;
                }
            }
            return calculationOptionsId;
        }
        #endregion

        #endregion
    }
}
