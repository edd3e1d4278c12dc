/*
 * Runs the GVF hydraulics engine on single culvert conduits and turns its rating-curve output into
 * an elevation for a given flow; it also validates every active culvert in the model. Each public
 * method builds its own GVFHydraulicsRunner. Each also sets the static flags on
 * ConduitCulvertTailwaterDataLoader before the engine runs and clears them in a finally block, so
 * the loader sees a GVF culvert run only while one is in progress. The two-argument overload
 * caches one curve per culvert ID for the life of this instance and interpolates later flows on
 * it. The overload taking a tailwater reruns the engine on every call and caches nothing. Curves
 * are read in feet and cubic feet per second.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.LicensingFacade;
using System.Collections;
using Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Output.Hydraulics.OutletStructures;

namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures
{
    /// <summary>
    /// Holds the domain data set and license passed to every GVFHydraulicsRunner it creates, plus
    /// the per-culvert rating-curve cache. The cache is only ever added to, so curves computed
    /// earlier stay in use for the life of the instance.
    /// </summary>
    public class GVFCulvertCalculator : IGVFCulvertCalculator
    {
        #region Constructors ------------------------------------------------------

        public GVFCulvertCalculator(IDomainDataSet domainDataSet, License license)
        {
            m_domainDataSet = domainDataSet;
            m_license = license;
        }

        #endregion

        #region IGVFCulvertCalculator implementation ------------------------------

        public IList<IUserNotification> ValidateCulverts()
        {
            // The runner is created with a null second argument and disposed in the finally block,
            // whether validation finishes or throws.
            GVFHydraulicsRunner culvertEngine = new GVFHydraulicsRunner(DomainDataSet, null, License);
            IDomainElementManager culvertManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Only conduits that are active in the current topology and also flagged as culverts
            // pass the filter; both conditions must hold.
            IField isActiveCulvert = culvertManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField isCulvert = culvertManager.DomainElementField("isCulvert", "Physical");

            FilterContextCollection culvertFilter = new FilterContextCollection
            {
                { isActiveCulvert, ComparisonOperator.EqualTo, true },
                { isCulvert, ComparisonOperator.EqualTo, true }
            };

            HmIDCollection culvertIDs = null;
            try
            {
                culvertIDs = (HmIDCollection)culvertManager.SelectElementIDs(new SortContextCollection(), culvertFilter);

                // Set before any element is validated and reset in the finally block, so the
                // tailwater loader treats the whole validation loop as one GVF culvert run.
                ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = true;
                List<IUserNotification> userNotifications = new List<IUserNotification>();

                ModelingElementCollection engineWarnings = new ModelingElementCollection();

                for (int iCulvert = 0; iCulvert < culvertIDs.Count; iCulvert++)
                {
                    // The element's start and stop node IDs are passed along with it so the
                    // culvert calculator receives both ends of the conduit.
                    ConduitElement elem = culvertManager.Element(culvertIDs[iCulvert]) as ConduitElement;
                    int startNodeID = elem.HMITopologyStartNodeID;
                    int stopNodeID = elem.HMITopologyStopNodeID;

                    culvertEngine.CulvertCalculator.Validate(engineWarnings, null, new object[] { elem, startNodeID, stopNodeID });

                    // Notifications are read from the calculator after each element and appended
                    // to the returned list; an empty list means none were raised.
                    if (culvertEngine.CulvertCalculator.UserNotifications.Count > 0)
                    {
                        userNotifications.AddRange(culvertEngine.CulvertCalculator.UserNotifications);
                    }
                }

                return userNotifications;
            }
            finally
            {
                culvertEngine.Dispose();
                DisposeLibrary.SafeDispose(ref culvertIDs);

                ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = false;
            }
        }

        /// <summary>
        /// Returns, in feet, the elevation the cached rating curve gives at the given flow in cubic
        /// feet per second. The curve is computed on the first call for a culvert and reused
        /// afterwards. The result is NaN when the ID is not a conduit, and 0.0 when no usable curve
        /// exists.
        /// </summary>
        public double ComputeCulvert(int culvertID, double flow)
        {
            GVFHydraulicsRunner culvertEngine = new GVFHydraulicsRunner(DomainDataSet, null, License);
            try
            {
                //add results to the dictionary if it has not been already calculated
                IDomainElementManager culvertManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                ConduitElement elem = culvertManager.Element(culvertID) as ConduitElement;
                
                if (elem != null)
                {
                    try
                    {
                        // Only the first call for a culvert ID runs the engine; later calls with
                        // any flow interpolate on the stored curve, so the curve reflects the
                        // model as it was on that first call.
                        if (!CulvertResults.ContainsKey(culvertID))
                        {
                            ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = true;
                            // NaN here, where the other overload hands the loader the caller's
                            // tailwater instead.
                            ConduitCulvertTailwaterDataLoader.GVFCulvertTailwater = Double.NaN;

                            bool calculationDone = false;
                            // The GVF Culvert Calculator needs to skip warnings.
                            try
                            {
                                // A false return reaches the notification branch below and
                                // caches no curve.
                                calculationDone = culvertEngine.CulvertCalculator.Calculate(null, null, new object[] { elem, elem.HMITopologyStartNodeID, elem.HMITopologyStopNodeID });
                            }
                            catch (EngineWarningsException)
                            {
                                // A warnings exception still counts as a finished run, so the
                                // curve is read and cached even when the engine reported warnings.
                                calculationDone = true;
                            }

                            if (calculationDone)
                            {
                                //set up the initial rating curve
                                ICollectionFieldListManager ratingData = culvertEngine.CulvertCalculator.EQTOutputReader.GetRatingCurve(culvertID, 0);

                                // The curve is read for this culvert ID at index 0; its pond water
                                // surface elevation and flow columns become the two arrays of the
                                // stored curve.
                                IField surfaceElevationField = ratingData.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
                                IField flowField = ratingData.Field("OutletStructureRatingCurve_Q");

                                ((IUnitizedField)surfaceElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                                // The working units are set just above, so these values are in
                                // feet and cubic feet per second, and callers must pass flow in
                                // cubic feet per second to match.
                                IDictionary elevationItems = surfaceElevationField.GetValues();
                                IDictionary flowItems = flowField.GetValues();

                                double[] elevation = new double[ratingData.Count];
                                double[] flow1 = new double[ratingData.Count];

                                for (int dataIndex = 0; dataIndex < ratingData.Count; dataIndex++)
                                {
                                    // The value dictionaries are indexed by row position 0 to
                                    // Count - 1, and each entry is unboxed as a double.
                                    elevation[dataIndex] = (double)elevationItems[dataIndex];
                                    flow1[dataIndex] = (double)flowItems[dataIndex];
                                }

                                Syrofen.Calculations.HandH.Output.Hydraulics.OutletStructures.OutletRatingCurve curve = new OutletRatingCurve();
                                curve.Elevation = elevation;
                                curve.Flow = flow1;

                                // Add cannot meet a duplicate key here because this branch runs
                                // only when the key was absent.
                                CulvertResults.Add(culvertID, curve);
                            }
                            else if (culvertEngine.CulvertCalculator.UserNotifications.Count > 0)
                            {
                                // A failed run with notifications becomes a fatal error carrying
                                // them; a failed run without any falls through and the method
                                // returns 0.0 below.
                                throw new EngineFatalErrorException(((List<IUserNotification>)culvertEngine.CulvertCalculator.UserNotifications).ToArray());
                            }
                        }

                        // Stays 0.0 when there is no cached curve or the curve has fewer than two
                        // points.
                        double tailwaterElevation = 0.0;
                        if (CulvertResults.ContainsKey(culvertID))
                        {
                            double[] elevation = CulvertResults[culvertID].Elevation;
                            double[] flow1 = CulvertResults[culvertID].Flow;
                            double dydx = 0.0;

                            // Some sanity checks
                            if (flow1.Length > 1 && elevation.Length > 1)
                            {
                                // Flow is the lookup axis and elevation the result: with linear
                                // interpolation on flows {0, 10, 20} and elevations {100, 101,
                                // 103}, a flow of 15 gives 102. The slope written to dydx is
                                // discarded.
                                Interpolator.Linear(flow1, elevation, flow, ref tailwaterElevation, ref dydx);
                            }
                        }

                        return tailwaterElevation;
                    }
                    finally
                    {
                        // Cleared even when the engine throws, so later loads do not see the GVF
                        // flags left set.
                        ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = false;
                        ConduitCulvertTailwaterDataLoader.GVFCulvertTailwater = Double.NaN;
                    }
                }
            }
            finally
            {
                // Close runs even when the ID is not a conduit, after the inner finally has
                // already reset the loader flags.
                culvertEngine.Close(culvertID);
            }

            // Reached only when the element is not a ConduitElement; every other path returns or
            // throws inside the inner try.
            return Double.NaN;
        }



        /// <summary>
        /// Runs the engine with the given tailwater and interpolates the resulting curve at the
        /// given flow, without reading or writing the cache. Returns NaN when the ID is not a
        /// conduit or the run fails without notifications.
        /// </summary>
        public double ComputeCulvert(int culvertID, double flow, double tailwater)
        {
            GVFHydraulicsRunner culvertEngine = new GVFHydraulicsRunner(DomainDataSet, null, License);
            try
            {
                IDomainElementManager culvertManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                ConduitElement elem = culvertManager.Element(culvertID) as ConduitElement;

                if (elem != null)
                {
                    try
                    {
                        ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = true;
                        // The caller's tailwater reaches the loader through this static field, and
                        // only for the duration of this run.
                        ConduitCulvertTailwaterDataLoader.GVFCulvertTailwater = tailwater;

                        if (culvertEngine.CulvertCalculator.Calculate(null, null, new object[] { elem, elem.HMITopologyStartNodeID, elem.HMITopologyStopNodeID }))
                        {
                            //set up the initial rating curve
                            ICollectionFieldListManager ratingData = culvertEngine.CulvertCalculator.EQTOutputReader.GetRatingCurve(culvertID, 0);

                            IField surfaceElevationField = ratingData.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
                            IField flowField = ratingData.Field("OutletStructureRatingCurve_Q");

                            ((IUnitizedField)surfaceElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                            ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                            IDictionary elevationItems = surfaceElevationField.GetValues();
                            IDictionary flowItems = flowField.GetValues();

                            double[] elevation = new double[ratingData.Count];
                            double[] flow1 = new double[ratingData.Count];

                            for (int dataIndex = 0; dataIndex < ratingData.Count; dataIndex++)
                            {
                                elevation[dataIndex] = (double)elevationItems[dataIndex];
                                flow1[dataIndex] = (double)flowItems[dataIndex];
                            }

                            double tailwaterElevation = 0.0;
                            double dydx = 0.0;

                            // Some sanity checks
                            if (flow1.Length > 1 && elevation.Length > 1)
                            {
                                Interpolator.Linear(flow1, elevation, flow, ref tailwaterElevation, ref dydx);
                            }
                            else { tailwaterElevation = 0.0;}
                            // 0.0 when the curve has fewer than two points.
                            return tailwaterElevation;
                        }
                    }
                    finally
                    {
                        ConduitCulvertTailwaterDataLoader.IsGVFCulvertCalculation = false;
                        ConduitCulvertTailwaterDataLoader.GVFCulvertTailwater = Double.NaN;
                    }
                }
            }
            finally
            {
                culvertEngine.Close(culvertID);
                // Checked after every run, including successful ones: any notification from the
                // calculator throws from this finally block and replaces the value the method was
                // about to return.
                if (culvertEngine.CulvertCalculator.UserNotifications.Count > 0)
                {
                    throw new EngineFatalErrorException(((List<IUserNotification>)culvertEngine.CulvertCalculator.UserNotifications).ToArray());
                }
            }

            return Double.NaN;
        }

        #endregion

        #region Properties --------------------------------------------------------

        private IDomainDataSet DomainDataSet
        {
            get
            { return m_domainDataSet; }
        }

        /// <summary>
        /// Created on first access; entries are added only by the two-argument ComputeCulvert and
        /// live as long as this instance.
        /// </summary>
        private IDictionary<int, IOutletRatingCurve> CulvertResults
        {
            get
            {
                if (m_results == null)
                {
                    m_results = new Dictionary<int, IOutletRatingCurve>();
                }

                return m_results;
            }
        }

        private License License
        {
            get
            {
                return m_license;
            }
        }

        #endregion

        #region Fields ------------------------------------------------------------

        private IDomainDataSet m_domainDataSet;
        private IDictionary<int, IOutletRatingCurve> m_results;
        private License m_license;

        #endregion
    }
}
