/*
 * Writes imported values into calibrator attribute data for one calibration project snapshot. The
 * snapshot ID and element ID come from a CalibratorTargetElementInfo. Units are never overridden.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorImportTarget : ISCADAImportTarget
	{
		public CalibratorImportTarget()
		{
		}

		public void SetTargetValue( TargetElementInfo targetElementInfo, double value )
		{
			// Any other TargetElementInfo type throws, because the snapshot ID and the calibrator
			// field data exist only on that subclass.
			var calibratorTargetElementInfo = targetElementInfo as CalibratorTargetElementInfo;
			if (calibratorTargetElementInfo == null)
				throw new Exception( "Expect targetElementInfo to be of type CalibratorTargetElementInfo in CalibratorImportTarget::SetTargetValue" );

			calibratorTargetElementInfo.CalibratorAttributeFieldData.SetValue( calibratorTargetElementInfo.TargetCalibrationProjectSnapshotID, value, calibratorTargetElementInfo.TargetElementID );
		}

		public bool OverridesUnit { get { return false; } }

		public UnitConversionManager.UnitIndex GetTargetUnit( string targetFieldName )
		{
			// This method can be called when override unit is false and should not do anything (not throw an exception)
			return UnitConversionManager.UnitIndex.None;
		}
	}
}
