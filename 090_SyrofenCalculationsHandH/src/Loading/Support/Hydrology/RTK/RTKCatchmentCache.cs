/*
 * Holds two in-memory lookups filled through the Add methods and read through the Get methods:
 * RealTimeKinematicData keyed by integer ID, and rainfall curves keyed by storm event Guid. Each
 * Add keeps the first entry for a key, and each Get returns null when the key is absent. The
 * domain data set and engine input passed in are kept in private properties.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.RTK;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading.Support.Hydrology.RTK
{
    /// <summary>
    /// Responsible for storing/retrieving RTK sets on the subbasins.
    /// </summary>
    public class RTKCatchmentCache
    {
        #region Constructors

        public RTKCatchmentCache(IDomainDataSet domainDataSet, INumericalEngineInput engineInput)
        {
            DomainDataSet = domainDataSet;
            EngineInput = engineInput;

            RTKSets = new Dictionary<int, RealTimeKinematicData>();
            RainfallCurves = new Dictionary<Guid, IRainfallCurve>();
        }

        #endregion

        #region Public Methods

        public void AddRTKSet(int rtkID, RealTimeKinematicData rtk)
        {
            // The first set stored for an ID stays. A later call with the same ID is ignored
            // silently rather than replacing it or throwing.
            if (!RTKSets.ContainsKey(rtkID))
            {
                RTKSets.Add(rtkID, rtk);
            }
        }

        public RealTimeKinematicData GetRTK(int rtkID)
        {
            RealTimeKinematicData rtk = null;
            // TryGetValue leaves rtk as null on a miss, so callers must check for null.
            RTKSets.TryGetValue(rtkID, out rtk);

            return rtk;
        }

        public void AddRainfallCurve(Guid stormEventGuid, IRainfallCurve rainfallCurve)
        {
            // The first-wins rule applies here too: a second curve for the same storm event Guid
            // is dropped.
            if (!RainfallCurves.ContainsKey(stormEventGuid))
            {
                RainfallCurves.Add(stormEventGuid, rainfallCurve);
            }
        }

        public IRainfallCurve GetRainfallCurve(Guid stormEventGuid)
        {
            IRainfallCurve rainfallCurve = null;
            // An unknown Guid yields null.
            RainfallCurves.TryGetValue(stormEventGuid, out rainfallCurve);

            return rainfallCurve;
        }

        #endregion

        #region Private Members

        // Common to entire model
        private IDomainDataSet DomainDataSet { get; set; }
        private INumericalEngineInput EngineInput { get; set; }

        private IDictionary<int, RealTimeKinematicData> RTKSets { get; set; }
        private IDictionary<Guid, IRainfallCurve> RainfallCurves { get; set; }

        #endregion

    }
}
