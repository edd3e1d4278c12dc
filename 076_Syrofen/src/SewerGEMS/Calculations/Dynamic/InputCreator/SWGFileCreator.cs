/*
 * Builds the SewerGEMS dynamic input file by plugging SewerGEMS subclasses into the shared
 * file-creation base class. The input creators are built lazily on first access and cached in base
 * fields. Each one receives the file creator, input data, network and support input, scenario id,
 * output stream, parser and license as they stand at that moment, so those fields must be set
 * before first use. Validators are built new on each access. GetInputData returns SWGInputData,
 * which the cross-section creator's pressure pipe code relies on by casting.
 */
namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
    using System;
    using Syrofen.Calculations.Dynamic.InputCreator;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.LicensingFacade;
    using Syrofen.SewerGEMS.Calculations.Validation;
    using Syrofen.Garvivik.Validation;

    public class SWGFileCreator : FileCreatorBase
    {
        public SWGFileCreator(String inputFileName, Boolean validateData, IUserNotificationManager amanagerUserNotifications, System.Collections.IList userNotificationList, System.Collections.IDictionary anumericFormatterMap, Object aobjectOwnerWindow, License license)
            : base(inputFileName, validateData, amanagerUserNotifications, userNotificationList, anumericFormatterMap, aobjectOwnerWindow, license)
        {
        }

        /// <summary>
        /// Caches a SWGCrossSectionInputCreator so that all branch writes share one instance and
        /// one stream.
        /// </summary>
        public override CrossSectionInputCreatorBase CrossSectionInputCreator
        {
            get
            {
                if (crossSectionInputCreator == null)
                    crossSectionInputCreator = new SWGCrossSectionInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);

                return crossSectionInputCreator;
            }
        }

        public override NodeInputCreatorBase NodeInputCreator
        {
            get
            {
                if (nodeInputCreator == null)
                    nodeInputCreator = new SWGNodeInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);

                return nodeInputCreator;
            }
        }

        public override Syrofen.Calculations.Dynamic.InputCreator.HydrographInputCreator HydrographInputCreator
        {
            get
            {
                if (hydrographInputCreator == null)
                    hydrographInputCreator = new SWGHydrographInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);

                return hydrographInputCreator;
            }
        }

        public override ManningNumberInputCreatorBase ManningNumberInputCreator
        {
            get
            {
                if (manningNumberInputCreator == null)
                    manningNumberInputCreator = new SWGManningNumberInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);

                return manningNumberInputCreator;
            }
        }

        /// <summary>
        /// Supplies the SewerGEMS network builder in place of the base one.
        /// </summary>
        protected override NetworkBuilder GetNetworkBuilder(DomainNetworkElementInput networkinput, InputData inputdata, IUserNotificationManager managerUserNotifications, System.Collections.IDictionary numericFormatterMap, object ownerWindow)
        {
            return new SWGNetworkBuilder(networkinput, inputdata, managerUserNotifications, numericFormatterMap, ownerWindow);
        }

        protected override InputData GetInputData()
        {
            return new SWGInputData(scenarioId, NetworkInput, SupportInput, UserNotificationList, NumericFormatterMap, ValidateDetailedData);
        }

        /// <summary>
        /// A new pump validator is built on each get, so repeated reads do not share state.
        /// </summary>
        protected override PumpValidation PumpValidationObject
        {
            get 
            {
                return new SWGPumpValidation(NetworkInput, SupportInput, InputData, UserNotifications, NumericFormatterMap, License);
            }
        }

        /// <summary>
        /// Unit sanitary load and pattern checks run during calculation and add their findings to
        /// UserNotificationList.
        /// </summary>
        protected override void ValidateUnitSanitaryLoad()
        {
            UnitSanitaryLoadValidation validation = new UnitSanitaryLoadValidation(NetworkInput, SupportInput,InputData, UserNotifications, NumericFormatterMap, License);
            validation.ValidateInCalculation(UserNotificationList);
        }

        protected override void ValidatePatternLoad()
        {
            PatternValidation validation = new PatternValidation(NetworkInput, SupportInput, InputData, UserNotifications, NumericFormatterMap, License);
            validation.ValidateInCalculation(UserNotificationList);
        }

        /// <summary>
        /// Returns the SewerGEMS check of upstream ground against downstream link invert, built new
        /// on each get.
        /// </summary>
        protected override UpstreamGroundDownstreamLinkInvertValidationBase UpstreamGroundDownstreamInvertValidator
        {
            get
            {
                return new SWGUpstreamGroundDownstreamLinkInvertValidation(NetworkInput, SupportInput, InputData, UserNotifications, NumericFormatterMap, License);
            }
        }

        public override Syrofen.Calculations.Dynamic.InputCreator.CalculationSettingInputCreator CalculationSettingInputCreator
        {
            get
            {
                if (calculationSettingInputCreator == null)
                    calculationSettingInputCreator = new SWGCalculationSettingInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);

                return calculationSettingInputCreator;
            }
        }
    }
}
