/*
 * Concrete file creator for the dynamic engine input. Each section creator is built on first
 * access and then cached. All of them share this creator with the input data, network and support
 * input, scenario id, stream writer and network parser that the base holds at that moment. The
 * pump and invert validators are built fresh on every access. The unit sanitary load and pattern
 * load checks do nothing here. Network builder and input data factories tie the base's build steps
 * to this module's types.
 */
using System.Collections;

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Garvivik.Validation;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class FileCreator : FileCreatorBase
	{
		public FileCreator(string inputFileName, bool validateData, IUserNotificationManager amanagerUserNotifications, 
			IList userNotificationList, IDictionary anumericFormatterMap, object aobjectOwnerWindow, Syrofen.LicensingFacade.License license) : base(inputFileName, validateData, amanagerUserNotifications, 
			userNotificationList, anumericFormatterMap, aobjectOwnerWindow, license)
		{
		}
		
		public override CrossSectionInputCreatorBase CrossSectionInputCreator
		{
			get
			{
				// The creator receives the current stream writer and parser by value. These must
				// be set before first access, because the cached instance keeps whatever it was
				// given.
				if ( crossSectionInputCreator == null )
				{
					crossSectionInputCreator = new CrossSectionInputCreator(this , inputdata, networkinput, 
						supportinput, scenarioId, sw, netParser, License);
				}
				return crossSectionInputCreator;
			}
		}

		public override NodeInputCreatorBase NodeInputCreator
		{
			get
			{
				if ( nodeInputCreator == null )
				{
					nodeInputCreator = new NodeInputCreator(this , inputdata, networkinput, 
						supportinput, scenarioId, sw, netParser, License );
				}
				return nodeInputCreator;
			}
		}

		public override HydrographInputCreator HydrographInputCreator
		{
            get
            {
                if ( hydrographInputCreator == null )
                {
                    hydrographInputCreator = new HydrographInputCreator(this, inputdata, networkinput,
                        supportinput, scenarioId, sw, netParser, License);
                }
                return hydrographInputCreator;
            }
		}

		protected override NetworkBuilder GetNetworkBuilder( DomainNetworkElementInput networkinput, 
			InputData inputdata, IUserNotificationManager managerUserNotifications,IDictionary numericFormatterMap, object ownerWindow )
		{
			return new NetworkBuilder( networkinput, inputdata, managerUserNotifications, 
				numericFormatterMap, ownerWindow);
		}

		protected override InputData GetInputData()
		{
			// Built from this creator's scenario id, inputs, notification list and numeric
			// formatters.
			return new InputData( scenarioId, this.NetworkInput, this.SupportInput, this.UserNotificationList, 
				this.NumericFormatterMap );
		}

		public override ManningNumberInputCreatorBase ManningNumberInputCreator
		{
			get
			{
				if( manningNumberInputCreator == null )
				{
					manningNumberInputCreator = new ManningNumberInputCreator(this, inputdata, networkinput, supportinput, 
						scenarioId, sw, netParser, License);
				}
				return manningNumberInputCreator;
			}
		}

        protected override PumpValidation PumpValidationObject
        {
            // A new validator is created on each read, so it is not cached between calls.
            get { return new PumpValidation(this.NetworkInput, this.SupportInput, this.InputData, this.UserNotifications, this.NumericFormatterMap, this.License); }
        }

        /// <summary>
        /// Overridden as a no-op, so this creator performs no unit sanitary load validation.
        /// </summary>
        protected override void ValidateUnitSanitaryLoad()
        {
        }

        /// <summary>
        /// Overridden as a no-op, so this creator performs no pattern load validation.
        /// </summary>
        protected override void ValidatePatternLoad()
        {
        }

        protected override UpstreamGroundDownstreamLinkInvertValidationBase  UpstreamGroundDownstreamInvertValidator
        {
            get { return new UpstreamGroundDownstreamLinkInvertValidation(this.NetworkInput, this.SupportInput, this.InputData, this.UserNotifications, this.NumericFormatterMap, License); }
        }

		public override CalculationSettingInputCreator CalculationSettingInputCreator
		{
			get
			{
				if ( calculationSettingInputCreator == null )
				{
					calculationSettingInputCreator = new CalculationSettingInputCreator(this, inputdata, networkinput, supportinput, 
						scenarioId, sw, netParser, License);
				}
				return calculationSettingInputCreator;
			}
		}
	}
}
