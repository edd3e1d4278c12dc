/*
 * Adapts the shared data validation to this product, relying on the base class to run the checks
 * and call the hooks overridden here. The constructors pass every argument straight to the base.
 * GetInputData builds the input the checks read. Each Get…Validation factory builds one element's
 * validator from the base's current state, and three check hooks are left empty. The two static
 * helpers turn a formatter key or an element type into a string for messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using HW = Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// Validation for the Garvivik product: each structure check object is built here from the base
    /// class's shared inputs, and checks this product does not need are overridden to do nothing.
    /// </summary>
    public class DataValidation : DataValidationBase
    {
        /// <summary>The help ids that the manhole and catch-basin physical checks give their messages.</summary>
        public enum ValidationMessageKey { Manhole_InvalidDimension = 1, Manhole_InvalidElevations }

        public DataValidation(DomainNetworkElementInput networkinput,
                              SupportElementElementInput supportinput,
                              IHydrologyHydraulicsRunner hhRunner,
                              ICalculationOptions calcOptions,
                              IUserNotificationManager amanagerUserNotifications,
                              IDictionary anumericFormatterMap,
                              object aobjectOwnerWindow, License license)
            : base(networkinput, supportinput, hhRunner, calcOptions, 
                   amanagerUserNotifications, anumericFormatterMap, aobjectOwnerWindow, license)
        {
        }

        /// <summary>
        /// This overload also passes a hashtable to the base; GetConduitValidation later passes the
        /// base field of the same name to the conduit check.
        /// </summary>
        public DataValidation(DomainNetworkElementInput networkinput,
                              SupportElementElementInput supportinput,
                              IHydrologyHydraulicsRunner hhRunner,
                              ICalculationOptions calcOptions,
                              Hashtable linkIdParserUISameDirectionTable,
                              IUserNotificationManager amanagerUserNotifications,
                              IDictionary anumericFormatterMap,
                              object aobjectOwnerWindow, License license)
            : base(networkinput, supportinput, hhRunner, calcOptions, linkIdParserUISameDirectionTable,
                   amanagerUserNotifications, anumericFormatterMap, aobjectOwnerWindow, license)
        {
        }

        protected override InputData GetInputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, 
            IList userNotificationList, IDictionary numericFormatterMap)
        { 
            // The input is built from the arguments, not from the base's properties, so a caller
            // can validate any scenario id.
            InputData inputData = new InputData(scenarioId, networkinput, supportinput,
                                                userNotificationList, numericFormatterMap);
            // The flag is set false on every InputData built here, so any code reading
            // IsRunningCalculation on it sees a pass that is not a calculation run.
            inputData.IsRunningCalculation = false; 
            return inputData;
        }

        /// <summary>
        /// The base calls these three hooks during validation. Because they are empty, those checks
        /// add no messages to UserNotifications for this product.
        /// </summary>
        protected override void ValidateSewGEMSElements()
        {
        }
        protected override void ValidateUnitSanitaryLoad()
        {
        }
        protected override void ValidatePatternData()
        {
        }
        protected override ManholeValidation GetManholeValidation()
        {
            // Each factory reads InputData and the other base properties at the moment it is
            // called. If called before the base has stored its input data, the validator gets
            // whatever that property holds then.
            return new ManholeValidation(NetworkInput, SupportInput, InputData, 
                UserNotifications, NumericFormatterMap, License);
        }

        protected override CatchbasinValidation GetCatchbasinValidation()
        {
            return new CatchbasinValidation(NetworkInput, SupportInput, InputData, 
                UserNotifications, NumericFormatterMap, License);
        }
        protected override WetWellValidation GetWetWellValidation()
        {
            return new WetWellValidation(NetworkInput, SupportInput, InputData, 
                UserNotifications, NumericFormatterMap, License);
        }
        protected override PondValidation GetPondValidation()
        {
            // Unlike the manhole, catch-basin and wet-well checks, the pond check also gets
            // DrainageMasterCalculator.
            return new PondValidation(NetworkInput, SupportInput, DrainageMasterCalculator, InputData, 
                UserNotifications, NumericFormatterMap, License);
        }
        protected override CrossSectionNodeValidation GetCrossSectionNodeValidation()
        {
            return new CrossSectionNodeValidation(NetworkInput, SupportInput, 
                InputData, UserNotifications, NumericFormatterMap, License);
        }
        protected override ConduitValidation GetConduitValidation()
        {
            // The conduit check gets the most context: the calculation options, the calculator and
            // the base's hashtable.
            return new ConduitValidation(NetworkInput, SupportInput, calcOptions, InputData,
                                         DrainageMasterCalculator, linkIdParserUISameDirectionTable,
                                         UserNotifications, NumericFormatterMap, License);
        }
        protected override CalculationOptionValidation GetCalculationOptionValidation()
        {
            // The options check is built from the base's scenarioId field and calcOptions, with a
            // trailing false; it does not receive the License.
            return new CalculationOptionValidation(scenarioId, calcOptions, UserNotifications, NumericFormatterMap, false);
        }
        protected override global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder NewNetworkBuilder(DomainNetworkElementInput networkInput, InputData inputData)
        {
            // Only the network and input data are given; the builder's remaining three arguments
            // are null.
            return new global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder(networkInput, inputData, null, null, null);
        }
        protected override int NumberOfPressurePipes
        {
            // Always reports zero pressure pipes to the base, whatever the network holds.
            get { return 0; }
        }
        /// <summary>
        /// Looks up a formatter string by key and returns null in both failure cases, so callers
        /// must handle null.
        /// </summary>
        public static string FormatterNamed(string astringName, IDictionary numericFormatterMap)
        {
            // A missing map returns null without writing a trace.
            if (numericFormatterMap == null)
                return null;

            if (numericFormatterMap.Contains(astringName))
                return (string)numericFormatterMap[astringName];

            // A missing key writes an error trace and returns null. For example, looking up "Flow"
            // in a map without that key gives null plus one trace line.
            TraceLibrary.WriteLine(HmTraceLevel.Error, "FormatterNamed function in DataValidation : " + astringName + " not found in numericFormatterMap.");
            return null;

        }
        /// <summary>
        /// Maps an element type to its localized display name through TextManager.Current; no
        /// lookup is done for types without a case here.
        /// </summary>
        public static string GetNodeLinkName(DomainElementType nodeType)
        {
            switch (nodeType)
            {
                case DomainElementType.ManholeElementManager:
                    return TextManager.Current["Manhole"];
                case DomainElementType.CatchBasinElementManager:
                    return TextManager.Current["Catchbasin"];
                case DomainElementType.PondNode:
                    return TextManager.Current["Pond"];
                case DomainElementType.WetWellElementManager:
                    return TextManager.Current["WetWell"];
                case DomainElementType.Crosssection:
                    return TextManager.Current["CrosssectionNode"];
                case DomainElementType.PushHeadWall:
                    return TextManager.Current["Headwall"];
                case DomainElementType.OutfallElementManager:
                    return TextManager.Current["Outfall"];
                case DomainElementType.ChannelElementManager:
                    return TextManager.Current["Channel"];
                case DomainElementType.ConduitElementManager:
                    return TextManager.Current["Conduit"];
                case DomainElementType.PondOutletStructureElementManager:
                    return TextManager.Current["PondOutletStructure"];
                // Pump and pressure pipe fall through to the default case, so they give an empty
                // string just like any other type without a case.
                case DomainElementType.PumpElementManager:
                case DomainElementType.PressurePipeElementManager:
                default:
                    return string.Empty;
            }
        }
    }
}
