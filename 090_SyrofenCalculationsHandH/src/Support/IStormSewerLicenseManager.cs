/*
 * Declares start, mark and stop tracking calls, each keyed by a feature Guid.
 */
using System;
namespace Syrofen.Calculations.HandH.Support
{
	public interface IStormSewerLicenseManager
	{
		void StartFeatureTracking(Guid featureId);

		void FeatureTrackingMark(Guid featureId);

		void StopFeatureTracking(Guid featureId);
	}
}
