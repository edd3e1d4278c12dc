/*
 * Adds a set of synthetic storm events to a storm collection and fills each event's IDF curve from
 * WallingfordMethodRainfallCalculator. PopulateCollection stores R and _m560 in fields and adds
 * one event per fixed return period. For each event it adds one intensity row per fixed duration,
 * using the IDF collection that LoadReturnPeriod sets before LoadDuration reads it. It returns a
 * map from whole-year return period to the generated event identifier.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.StormSewer.Support.StormEvents
{
	public class UKStandardStormInitializer
	{
		#region Public Interface
		public Dictionary<int, string> PopulateCollection(ICollectionFieldListManager stormCollection, double r, double m560, int locationID)
		{
			_R = r;
			_m560 = m560;	

			// When r or m560 is not positive, nothing is added and an empty map is returned.
			if (!IsStandardUKEquationValid())
			{
				return new Dictionary<int, string>(0);
			}

			_BaseCollection = stormCollection;
			// Location 0 sets the England and Wales flag for the calculator, and any other ID
			// clears it.
			_IsEnglandWales = (locationID == 0);
			_rpToGuidMap = new Dictionary<int, string>(_ReturnPeriods.Length);
			foreach (double d in _ReturnPeriods)
			{
				LoadReturnPeriod(d);
			}
			return _rpToGuidMap;
		}
		#endregion

		#region Private Methods
		private void LoadReturnPeriod(double rp)
		{
			int rpId = _BaseCollection.Add();
			// The kind, identifier and label are plain (not unitized) fields, which SetValueAt writes
			// without a working unit.
			StormSewerHelperLibrary.SetValueAt(_BaseCollection, "StormEventType", rpId, StormEventTypes.Synthetic, UnitIndex.None);
			// A new GUID per event links the returned map entry to the stored identifier; a 5-year
			// event, for example, is keyed 5.
			string guid = Guid.NewGuid().ToString();
			string label =  "MDX-Imported-Rain - " + Convert.ToInt32(rp) + " Year";
			_rpToGuidMap.Add(Convert.ToInt32(rp), guid);
			StormSewerHelperLibrary.SetValueAt(_BaseCollection, "StormEventsCollection_StormIdentifier", rpId, guid, UnitIndex.None);
			StormSewerHelperLibrary.SetValueAt(_BaseCollection, "StormEventsCollection_Label", rpId, label, UnitIndex.None);
			// The return period is in years, the unit the storm event field stores.
			StormSewerHelperLibrary.SetValueAt(_BaseCollection, "StormEventsCollection_ReturnEvent", rpId, rp, UnitIndex.Years);
			// LoadDuration writes into this nested collection, so it must be fetched before the
			// duration loop.
			_IDFCollection = StormSewerHelperLibrary.GetValueAt<ICollectionFieldListManager>(_BaseCollection, "IDFCurve", rpId);
			foreach (double duration in _DurationsInMinutes) 
			{
				LoadDuration(duration, rp);
			}
		}

		/// <summary>
		/// Database units:
		/// Duration = Minutes
		/// Intensity = Millimeters per Hour
		/// </summary>
		private void LoadDuration(double dInMin, double rp)
		{
			int rfdId = _IDFCollection.Add();
			StormSewerHelperLibrary.SetValueAt(_IDFCollection, "IDFCurve_IDFTime", rfdId, dInMin, UnitIndex.Minutes);
			StormSewerHelperLibrary.SetValueAt(_IDFCollection, "IDFCurve_IDFIntensity", rfdId, ComputeIntensityInMMPerHour(dInMin, rp), UnitIndex.MilliMetersPerHour);
		}

		private double ComputeIntensityInMMPerHour(double dInMinutes, double rp)
		{
			// Duration is converted to hours for the calculator, so 120 minutes becomes 2.0, and
			// the result is stored as mm/h.
			return WallingfordMethodRainfallCalculator.ComputeIntensity(Unit.Hours.ConvertFrom(dInMinutes, Unit.Minutes), rp, _m560, _R, _IsEnglandWales);
		}

		private bool IsStandardUKEquationValid()
		{
			return (_R > 0.0) && (_m560 > 0.0);
		}
		#endregion

		#region Member Variables
		double _R;
		double _m560;
		bool _IsEnglandWales;
		Dictionary<int,string> _rpToGuidMap;
		ICollectionFieldListManager _BaseCollection;
		ICollectionFieldListManager _IDFCollection;

		/// <summary>
		/// Twelve return periods and twenty-two durations give twelve events with twenty-two IDF
		/// rows each.
		/// </summary>
		readonly double[] _ReturnPeriods = { 
			1.0d, 
			2.0d, 
			3.0d, 
			4.0d, 
			5.0d, 
			10.0d, 
			20.0d, 
			25.0d, 
			30.0d, 
			50.0d, 
			75.0d, 
			100.0d };
		readonly double[] _DurationsInMinutes = { 
			2.0d, 
			5.0d, 
			10.0d, 
			15.0d, 
			30.0d, 
			60.0d, 
			120.0d, 
			180.0d, 
			240.0d, 
			360.0d, 
			480.0d, 
			600.0d, 
			720.0d, 
			960.0d, 
			1440.0d, 
			2160.0d, 
			2880.0d, 
			4320.0d,
			5760.0d, 
			7200.0d, 
			8640.0d, 
			10080.0d};
		#endregion
	}
}
