/*
 * Holds the inputs that hydraulic validators share: the network element input, support input,
 * input data and license given to the constructor, plus the active scenario id read once during
 * construction. Derived validators reach them through the protected read-only properties and
 * override Validate, which does nothing at this level. The static CreateUserNotification adds a
 * notification to a caller's list and stops a running calculation on an error.
 */
using System;
using System.Collections;

using Syrofen.Calculations.Dynamic.InputCreator;

using Syrofen.Domain.ModelingObjects.Dynamic;

using Syrofen.Framework.Manager;

using Syrofen.LicensingFacade;

using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// Contains all the common validation function.
    /// </summary>
    public class HydraulicValidationBase : Syrofen.Framework.Support.ValidaterBase
    {
        protected DomainNetworkElementInput networkinput;
        protected SupportElementElementInput supportinput;
        protected InputData inputData;
        protected int scenarioId;
        private License m_license;

        public HydraulicValidationBase(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
            : base(userNotificationMan, numericFormatterMap)
        {
            m_license = license;
            this.networkinput = networkinput;
            this.supportinput = supportinput;
            this.inputData = inputData;
            // The scenario id is captured once here, so a validator built before the active
            // scenario changes keeps the old id; networkinput is dereferenced, so it must not be
            // null.
            scenarioId = networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID;
        }

        protected DomainNetworkElementInput NetworkInput
        {
            get
            {
                return networkinput;
            }
        }

        protected License License
        {
          get
          {
            return m_license;
          }
        }
        
        protected SupportElementElementInput SupportInput
        {
            get
            {
                return supportinput;
            }
        }

        protected InputData InputData
        {
            get
            {
                return inputData;
            }
        }

        protected int ScenarioId
        {
            get
            {
                return scenarioId;
            }
        }

        /// <summary>
        /// Empty base body: calling Validate on this class reports nothing, and each derived
        /// validator supplies its own checks.
        /// </summary>
        public override void Validate()
        {

        }

        /// <summary>
        /// The notification is added to the list before any throw, so the caller's list still holds
        /// the error when the exception propagates; warnings and any error outside a calculation
        /// only add to the list.
        /// </summary>
        public static void CreateUserNotification(int scenarioId, int elementId, Syrofen.Support.User.NotificationLevel level, Syrofen.Support.User.MessageKeys messageId, IList userNotificationList, bool inCalculation)
        {
          IUserNotification userNotification = new CalculationUserNotification(0, level, messageId.ToString(), "HydraulicsValidationSource", elementId, String.Empty, scenarioId, new object[0]);
          userNotificationList.Add(userNotification);
          if (level == Syrofen.Support.User.NotificationLevel.Error && inCalculation)
          {
            throw new ValidationException(TextManager.Current[userNotification.MessageKey, new string[0]]);
          }
        }
    }
}
