using System;
using System.Collections.Generic;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HandH.Support
{
    /// <summary>
    /// Specialized license manager for the engine. 
    /// </summary>
    public class StormSewerLicenseManager : IStormSewerLicenseManager
    {
        #region Constructors

        /// <summary>
        /// Maps each feature to the cookie from its start call, or to 0 when it was only marked.
        /// </summary>
        public StormSewerLicenseManager(License license)
        {
            FeatureTracker = new Dictionary<Guid, int>();
            License = license;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called as early as possible after a feature is first usefully invoked
        /// </summary>
        /// <param name="featureId">The feature of interest</param>
        public void StartFeatureTracking(Guid featureId)
        {
            if (TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            if (null == License)
            {
                return;
            }

            // Call License.StartFeatureTracking
            int cookie;
            // The license call is made on every invocation, but only the first cookie per feature
            // is stored. Later cookies are not kept, so they are never passed to
            // StopFeatureTracking.
            License.StartFeatureTracking(featureId, out cookie);

            // Store token in map.
            if (!FeatureTracker.ContainsKey(featureId))
            {
                FeatureTracker.Add(featureId, cookie);
            }
        }

        /// <summary>
        /// Can be used when a feature does not have a distinct start/stop phase.  
        /// Marks the feature if it is not tracked yet.
        /// </summary>
        /// <param name="featureId">The feature of interest</param>
        public void FeatureTrackingMark(Guid featureId)
        {
            if (TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            if (null == License)
            {
                return;
            }

            // A feature already in the map, whether started or marked, is not marked again.
            if (!FeatureTracker.ContainsKey(featureId))
            {
                License.FeatureTrackingMark(featureId);

                // Store the 0 token in our map.
                FeatureTracker.Add(featureId, 0);
            }
        }

        /// <summary>
        /// Called as soon as the engine is no longer using the feature.
        /// </summary>
        /// <param name="featureId">The feature of interest</param>
        public void StopFeatureTracking(Guid featureId)
        {
            // Get token using feature Id
            int cookie;
            // Only tracked features are stopped. A marked feature sends cookie 0 to the license.
            // Unknown ids are ignored.
            if (FeatureTracker.TryGetValue(featureId, out cookie))
            {
                // Call License.StopFeatureTracking
                License.StopFeatureTracking(cookie);

                // Remove entry from tracking map.
                FeatureTracker.Remove(featureId);
            }
        }

        #endregion

        #region Private Properties
        private License License { get; set; }
        private IDictionary<Guid, int> FeatureTracker { get; set; }
        #endregion

    }
}
