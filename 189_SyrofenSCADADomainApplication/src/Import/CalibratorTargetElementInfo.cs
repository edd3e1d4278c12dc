/*
 * Specialises TargetElementInfo for calibrator imports. The target is a calibration project
 * snapshot rather than an initial-condition field, so TargetField is null, and validity and units
 * come from the calibrator attribute field data instead.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorTargetElementInfo : TargetElementInfo
	{
		private ICalibratorAttributeFieldData m_calibratorAttributeFieldData;

		public CalibratorTargetElementInfo( IDomainDataSet domainDataSet, IScenario scenario, IAlternative scadaAlternative, int scadaElementID, Int32 targetCalibrationProjectSnapshotID )
			: base( domainDataSet, scenario, scadaAlternative, scadaElementID ) 
		{
			TargetCalibrationProjectSnapshotID = targetCalibrationProjectSnapshotID;
		}

		override public string TargetElementLabel
		{
			// Shows the snapshot's label, not the element's label.
			get { return DomainDataSet.SupportElementManager( "CalibrationProjectSnapshot" ).Element( TargetCalibrationProjectSnapshotID ).Label; }
		}

		override public bool TargetIsValid
		{
			get
			{
				// The checks run in this order because TargetElementTypeID and the attribute
				// lookup both need a valid element and a non-null attribute first.
				if (!TargetElementIsValid)
					return false;

				if (TargetAttribute == TargetAttribute.NullAttribute)
					return false;

				if (CalibratorAttributeFieldData == null)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Always null, which is why TargetIsValid is overridden here; the base check on
		/// TargetField would mark every calibrator target invalid.
		/// </summary>
		override public IEditField TargetField
		{
			get { return null; }
		}

		override public UnitConversionManager.UnitIndex TargetFieldUnitIndex
		{
			get
			{
				if (!TargetElementIsValid)
					return UnitConversionManager.UnitIndex.None;
				
				if (TargetAttribute == TargetAttribute.NullAttribute)
					return UnitConversionManager.UnitIndex.None;

				if (CalibratorAttributeFieldData == null)
					return UnitConversionManager.UnitIndex.None;

				return CalibratorAttributeFieldData.GetCalibratorTargetFieldUnitIndex( TargetCalibrationProjectSnapshotID );
			}
		}

		public Int32 TargetCalibrationProjectSnapshotID
		{
			get;
			private set;
		}

		public ICalibratorAttributeFieldData CalibratorAttributeFieldData
		{
			get
			{
				// Kept once found; a null result is looked up again on the next access.
				if (m_calibratorAttributeFieldData == null)
					m_calibratorAttributeFieldData = TargetAttributeFieldData.CalibratorAttributeFieldDataFor( TargetElementTypeID );

				return m_calibratorAttributeFieldData;
			}
		}
	}
}
