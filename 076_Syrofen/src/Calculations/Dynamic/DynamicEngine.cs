/*
 * Plugs concrete FileCreator and DataValidation types into the dynamic engine by overriding two
 * factory methods of DynamicEngineBase. Each override passes its arguments on unchanged and in the
 * same order, and the class keeps no state of its own.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Garvivik.Validation;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic
{
	public class DynamicEngine : DynamicEngineBase
    {
        public DynamicEngine()
        {
        }
        /// <summary>
        /// Builds a new FileCreator on every call; nothing is cached, so no two calls share an
        /// object.
        /// </summary>
        protected override FileCreatorBase GetFileCreator(string inputFileName, bool validateData, IUserNotificationManager amanagerUserNotifications, IList userNotificationList, IDictionary anumericFormatterMap, object aobjectOwnerWindow, License license)
        {
            return new FileCreator(inputFileName, validateData, amanagerUserNotifications, userNotificationList, anumericFormatterMap, aobjectOwnerWindow, license);
        }

        /// <summary>
        /// Builds a fresh DataValidation on every call, from the given inputs, runner, options and
        /// notification settings.
        /// </summary>
        protected override DataValidationBase GetValidationObject(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, Hashtable idParserDirectionSameAsUITable, IUserNotificationManager userNotificationManager, IDictionary numericFormatterMap, object aobjectOwnerWindow, License license)
        {
            return new DataValidation(domainInput, supportInput, hhRunner, calcOptions, idParserDirectionSameAsUITable, userNotificationManager, numericFormatterMap, aobjectOwnerWindow, license);
        }
    }
}
