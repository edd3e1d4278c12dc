/*
 * Overrides two steps of the base calculation setting creator for pressure-pipe friction. When
 * PressureFrictionMethod is 2, it reads the kinematic viscosity in square metres per second,
 * validates it into the user notification list, and writes its reciprocal as a whole number. For
 * any other method it writes a padded zero. WriteKinematicViscosity uses the value stored by
 * GetPressurePipeFrictionMethod.
 */
using System.IO;
using Syrofen.Garvivik.Validation;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGCalculationSettingInputCreator : CalculationSettingInputCreator
	{
		public SWGCalculationSettingInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
			: base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
		{
		}

		protected override void GetPressurePipeFrictionMethod(int calcOptionsId, CalculationOptionValidation calcValidate)
		{
			if (PressureFrictionMethod == 2)
			{
				// The working unit is set before GetValue so the stored viscosity is in square
				// metres per second.
				IField kField = FileCreator.CalcOptions.CalculationOptionsField("DarcyWeisbachType_KinematicViscosity");
				((IUnitizedField)kField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMetersPerSecond;
				kinematicViscosity = (double)kField.GetValue(calcOptionsId);				
				calcValidate.ValidateKinematicViscosity( kinematicViscosity, FileCreator.UserNotificationList );
			}

		}
		/// <summary>
		/// The reciprocal is cast to int, which drops the fraction, and is right-aligned in nine
		/// characters. A viscosity of 1.0e-6 m²/s is written as "  1000000".
		/// </summary>
		protected override void WriteKinematicViscosity()
		{
			if (PressureFrictionMethod == 2)
				SW.WriteLine(" {0, 9:G}", (int)(1.0 / kinematicViscosity));
			else
				SW.WriteLine("        0");
		}
	}
}
