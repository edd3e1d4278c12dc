using System;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SCADA.Domain.Application.Simulator;

namespace Syrofen.SCADA.Domain.Application.Import
{
	/// <summary>
	/// Sends values straight to the pressure engine's initial settings editor, picking the setter
	/// by the target field's name.
	/// </summary>
	public class PressureEngineInitialSettingsTarget : ISCADAImportTarget
	{
		public PressureEngineInitialSettingsTarget( IPressureEngineInitialSettingsEditor initialSettingsEditor )
		{
			InitialSettingsEditor = initialSettingsEditor;
		}

		public void SetTargetValue( TargetElementInfo targetElementInfo, double value )
		{
			// Field names must match GetTargetUnit below; an unknown name throws in both.
			switch (targetElementInfo.TargetField.Name)
			{
				case "InitialSettings_TankInitialElevation": 
					InitialSettingsEditor.SetTankInitialRENDATIA( targetElementInfo.TargetElementID, value );
					break;
				case "InitialSettings_TankInitialLevel": 
					InitialSettingsEditor.SetTankInitialLevel( targetElementInfo.TargetElementID, value );
					break;
				case "InitialSettings_FlowSetting":
					InitialSettingsEditor.SetFCVInitialSetting( targetElementInfo.TargetElementID, value );
					break;
				case "InitialSettings_HeadlossCoefficient":
					InitialSettingsEditor.SetTCVInitialHeadlossSetting( targetElementInfo.TargetElementID, value );
					break;
				case "InitialSettings_RelativeSpeedFactor":
					InitialSettingsEditor.SetPumpInitialSpeed( targetElementInfo.TargetElementID, value );
					break;
				case "InitialSettings_RelativeClosure":
					InitialSettingsEditor.SetTCVInitialRelativeClosure( targetElementInfo.TargetElementID, value );
					break;
				case "ValveRENDATIAType_ValveRENDATIASetting":
					InitialSettingsEditor.SetPressureValveInitialRENDATIASetting( targetElementInfo.TargetElementID, value );
					break;
				case "ValvePressureType_ValvePressureSetting":
					InitialSettingsEditor.SetPressureValveInitialPressureSetting( targetElementInfo.TargetElementID, value );
					break;
				case "ValveSetting":
					// Status fields arrive as enum values stored as doubles and are mapped to the
					// simulator's own enums.
					InitialSettingsEditor.SetValveInitialStatus( targetElementInfo.TargetElementID, PressureValveSettingToValveStatus( value ) );
					break;
				case "PipeStatus":
					InitialSettingsEditor.SetPipeInitialStatus( targetElementInfo.TargetElementID, PressurePipeStatusToPipeStatus( value ) ); 
					break;
				case "PumpStatus":
					InitialSettingsEditor.SetPumpInitialStatus( targetElementInfo.TargetElementID, PressurePumpStatusToPumpStatus( value ) );
					break;
				default:
					throw new System.Exception( "Unhandled or unknown field name in PressureEngineInitialSettingsTarget::SetTargetValue (" + targetElementInfo.TargetField.Name + ")" );
			}
		}

		public bool OverridesUnit
		{
			// True, so callers convert values into the units GetTargetUnit returns for each field
			// instead of the field's storage unit.
			get { return true; }
		}

		public UnitConversionManager.UnitIndex GetTargetUnit( string targetFieldName )
		{
			switch (targetFieldName)
			{
				case "InitialSettings_TankInitialElevation":
				case "InitialSettings_TankInitialLevel":
					// Tank RENDATIA and level both use elevation units; an RENDATIA valve setting does too.
					return UnitConversionManager.UnitIndex.Elevation;
				case "InitialSettings_FlowSetting":
					return UnitConversionManager.UnitIndex.Flow;
				case "InitialSettings_HeadlossCoefficient":
				case "InitialSettings_RelativeSpeedFactor":
					return UnitConversionManager.UnitIndex.Dimensionless;
				case "InitialSettings_RelativeClosure":
					return UnitConversionManager.UnitIndex.Percent;
				case "ValvePressureType_ValvePressureSetting":
					return UnitConversionManager.UnitIndex.Pressure;
				case "ValveRENDATIAType_ValveRENDATIASetting":
					return UnitConversionManager.UnitIndex.Elevation;
				case "ValveSetting":
				case "PipeStatus":
				case "PumpStatus":
					return UnitConversionManager.UnitIndex.Dimensionless;
				default:
					throw new System.Exception( "Unhandled or unknown field name in PressureEngineInitialSettingsTarget::GetTargetUnit (" + targetFieldName + ")" );
			}
		}

		private Simulator.ValveStatus PressureValveSettingToValveStatus( double valveSetting )
		{
			// Rounded to the nearest integer before matching; values outside the known members
			// throw.
			switch (Convert.ToInt32(valveSetting))
			{
				case (int)ValveSettingEnum.ValveActiveType:
					return Simulator.ValveStatus.PartiallyOpenOrActive;
				case (int)ValveSettingEnum.ValveInactiveType:
					return Simulator.ValveStatus.FullyOpen;
				case (int)ValveSettingEnum.ValveClosedType:
					return Simulator.ValveStatus.FullyClosed;
				default:
					throw new System.Exception( "Unknown valveSetting in PressureEngineInitialSettingsTarget::PressureValveSettingToValveStatus" );
			}
		}

		private Simulator.PipeStatus PressurePipeStatusToPipeStatus( double pipeStatus )
		{
			switch (Convert.ToInt32(pipeStatus))
			{
				case (int)PipeStatusEnum.OpenType:
					return Simulator.PipeStatus.Open;
				case (int)PipeStatusEnum.ClosedType:
					return Simulator.PipeStatus.Closed;
				default:
					throw new System.Exception( "Unknown pipeStatus in PressureEngineInitialSettingsTarget::PressurePipeStatusToPipeStatus" );
			}
		}

		private Simulator.PumpStatus PressurePumpStatusToPumpStatus( double pumpStatus )
		{
			switch (Convert.ToInt32(pumpStatus))
			{
				case (int)PumpStatusEnum.PumpOnType:
					return Simulator.PumpStatus.On;
				case (int)PumpStatusEnum.PumpOffType:
					return Simulator.PumpStatus.Off;
				default:
					throw new System.Exception( "Unknown pumpStatus in PressureEngineInitialSettingsTarget::PressurePumpStatusToPumpStatus" );
			}
		}

		private IPressureEngineInitialSettingsEditor InitialSettingsEditor
		{
			get; set;
		}
	}
}
