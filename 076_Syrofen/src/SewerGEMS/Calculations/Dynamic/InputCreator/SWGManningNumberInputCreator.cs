/*
 * Chooses and writes each link's friction data for the dynamic input file. Conduits and channels
 * go to base-class writers, while pressure pipes are handled here. When onlyWriteType is true, a
 * pressure pipe returns a calculation-type code picked from the pressure friction method and from
 * whether its minor loss exceeds 1e-5. Otherwise it writes its roughness, plus the minor loss when
 * above that limit, and returns 0. The Darcy-Weisbach and Kutter roughness fields are fetched once
 * and cached.
 */
using System;
using System.IO;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.Dynamic;
using Syrofen.Garvivik.Validation;
using Syrofen.SewerGEMS.Calculations.Validation;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGManningNumberInputCreator : ManningNumberInputCreatorBase
	{
		const double SmallValue = 1e-5;

		public SWGManningNumberInputCreator(FileCreatorBase fileCreator, Syrofen.Calculations.Dynamic.InputCreator.InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, Syrofen.Calculations.Dynamic.IHFLDNetworkParser networkParser, License license)
			:base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
		{
		}

		#region Private Methods
		#region Link Manning Type or Data
		/// <summary>
		/// Any link type other than conduit, channel or pressure pipe throws, so callers must pass
		/// only those three.
		/// </summary>
		protected override int WriteLinkManningTypeOrData(int upStreamNodeId, int linkId, int downStreamNodeId, bool onlyWriteType)
		{
			switch (InputData.GetDomainElementType(linkId))
			{
				case DomainElementType.ConduitElementManager://Gravity Main is a type of Conduit
					return WriteConduitManningTypeOrData(linkId, onlyWriteType);

				case DomainElementType.ChannelElementManager:
					return WriteChannelManningTypeOrData(upStreamNodeId, linkId, downStreamNodeId, onlyWriteType);

				case DomainElementType.PressurePipeElementManager:
					return WritePressurePipeManningTypeOrData(linkId, onlyWriteType);

				default:
					throw new Exception("The link type is not a Conduit, Channel or Pressure pipe type");
			}
		}

		protected int WritePressurePipeManningTypeOrData(int linkId, bool onlyWriteType)
		{
			// The minor loss is the user's composite value when the local minor loss option is
			// set, and otherwise the calculated coefficient.
			bool specifyLocalMinorLoss = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_SpecifyLocalMinorLoss(linkId);
			double minorLossTotal;
			
			if (specifyLocalMinorLoss)
				minorLossTotal = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_CompositeMinorLoss(linkId);
			else
			{
				minorLossTotal = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_CalculatedMinorLossCoefficient(linkId);
			}

			// In type mode nothing is written. The minor loss is validated when detailed
			// validation is on, and the loss-coefficient variant is chosen only above SmallValue.
			// For example, Hazen-Williams with a loss of 0.5 returns HazenWilliamsWithLossCoeff,
			// and with 0.000001 it returns HazenWilliams. An unknown method falls back to Manning.
			if (onlyWriteType)
			{
				if (FileCreator.ValidateDetailedData)
					PressurePipeValidation.ValidateMinorLoss(ScenarioId, linkId, minorLossTotal, (FileCreator.UserNotificationList), FileCreator.NumericFormatterMap, true);

				switch ((PressurePipeFrictionMethodEnum)FileCreator.CalculationSettingInputCreator.PressureFrictionMethod)
				{
					case PressurePipeFrictionMethodEnum.ManningsType: // Manning
						if (minorLossTotal > SmallValue)
							return (int)CalculationType.ManningWithLossCoeff;
						else
							return (int)CalculationType.Manning;
					case PressurePipeFrictionMethodEnum.HazenWilliamsType: // Hazen-Williams
						if (minorLossTotal > SmallValue)
							return (int)CalculationType.HazenWilliamsWithLossCoeff;
						else
							return (int)CalculationType.HazenWilliams;
					case PressurePipeFrictionMethodEnum.DarcyWeisbachType: // Colebrook-white
						if (minorLossTotal > SmallValue)
							return (int)CalculationType.DarcyWeisbachVelocityWithLossCoeff;
						else
							return (int)CalculationType.DarcyWeisbachVelocity;
					case PressurePipeFrictionMethodEnum.KuttersType: // Kutters
						if (minorLossTotal > SmallValue)
							return (int)CalculationType.KuttersFlowWithLossCoeff;
						else
							return (int)CalculationType.KuttersFlow;
					default:
						return (int)CalculationType.Manning;
				}
			}

			double roughnessValue;

			// In data mode the roughness comes from the field matching the friction method and is
			// validated when detailed validation is on. An unknown method writes nothing and
			// returns 0.
			switch ((PressurePipeFrictionMethodEnum)FileCreator.CalculationSettingInputCreator.PressureFrictionMethod)
			{
				case PressurePipeFrictionMethodEnum.ManningsType: // Manning
					roughnessValue = (double)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).
						DomainElementField("Physical_ManningsN", "Physical").GetValue(linkId);

					if (FileCreator.ValidateDetailedData)
						LinkValidation.ValidateManningN(ScenarioId, linkId, roughnessValue, (FileCreator.UserNotificationList), true);

					break;
				case PressurePipeFrictionMethodEnum.HazenWilliamsType: // Hazen-Williams
					roughnessValue = (double)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).
						DomainElementField("Physical_HazenWilliamsC", "Physical").GetValue(linkId);

					if (FileCreator.ValidateDetailedData)
						PressurePipeValidation.ValidateHazenWilliamsRoughnessCoefficient(ScenarioId, linkId, roughnessValue, (FileCreator.UserNotificationList), FileCreator.NumericFormatterMap, true);

					break;
				case PressurePipeFrictionMethodEnum.DarcyWeisbachType: // Colebrook-white
					// Read through a field whose working unit is set to feet, so the roughness
					// height is written in feet.
					roughnessValue = (double)DarcyWeisbachRoughnessHeightField.GetValue(linkId);
					
					if (FileCreator.ValidateDetailedData)
						PressurePipeValidation.ValidateDarcyWeisbachRoughnessHeight(ScenarioId, linkId, roughnessValue, (FileCreator.UserNotificationList), FileCreator.NumericFormatterMap, true);
					
					break;
				case PressurePipeFrictionMethodEnum.KuttersType: // Kutters
					roughnessValue = (double)KuttersRoughnessField.GetValue(linkId);

					if (FileCreator.ValidateDetailedData)
						PressurePipeValidation.ValidateKuttersRoughness(ScenarioId, linkId, roughnessValue, (FileCreator.UserNotificationList), FileCreator.NumericFormatterMap, true);

					break;
				default:
					return 0;
			}
			
			// Both modes use the same 1e-5 test, so the line written here matches the type code
			// chosen in type mode. Above SmallValue, roughness and minor loss share one line, and
			// otherwise only the roughness is written.
			if (minorLossTotal > SmallValue)
			{
				WriteDouble(" {0, 7:G}", roughnessValue);
				WriteDoubleLine(" {0, 7:G}", minorLossTotal);
			}
			else
				WriteDoubleLine(" {0, 7:g}", roughnessValue);

			// Data mode returns 0, and only type mode returns a calculation-type code.
			return 0;
		}
		#endregion
		#endregion

		#region Private Fields

		/// <summary>
		/// Cached on first use by the DarcyWeisbachRoughnessHeightField property.
		/// </summary>
		IField darcyWeisbachRoughnessHeightField;

		IField kuttersRoughnessField;
		#endregion

		#region Private Properties

		/// <summary>
		/// The working unit is set to feet only when the field is first fetched, and later reads
		/// keep that setting.
		/// </summary>
		IField DarcyWeisbachRoughnessHeightField
		{
			get
			{
				if (darcyWeisbachRoughnessHeightField == null)
				{
					darcyWeisbachRoughnessHeightField =
						((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_DarcyWeisbachE", "Physical");
					((IUnitizedField)darcyWeisbachRoughnessHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				}
				return darcyWeisbachRoughnessHeightField;
			}
		}

		/// <summary>
		/// Fetched once and cached, and no working unit is set on it.
		/// </summary>
		IField KuttersRoughnessField
		{
			get
			{
				if (kuttersRoughnessField == null)
				{
					kuttersRoughnessField =
						((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_KuttersN", "Physical");
				}
				return kuttersRoughnessField;
			}
		}
		#endregion
	}
}
