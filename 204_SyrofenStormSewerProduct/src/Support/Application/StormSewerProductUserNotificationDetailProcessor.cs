/*
 * Supplies storm sewer user notifications for message keys this class handles before deferring to
 * the base processor. RetrieveUserNotifications sends time-step summary keys to a filter over
 * stored result notifications and three DWF keys to warnings built from element queries. It sends
 * the below-zero pressure key to the engine's sub-notifications, and any other key to the base.
 * Each path fills the inherited UserNotifications list and reports whether it is non-empty.
 */
using System;
using System.Linq;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Calculations.Zendadex.Domain;

namespace Syrofen.StormSewerProduct.Support.Application
{
    public class StormSewerProductUserNotificationDetailProcessor : UserNotificationDetailProcessor
	{
	    private IDomainApplicationModel m_applicationModel;

        public StormSewerProductUserNotificationDetailProcessor(IDomainApplicationModel applicationModel)
	    {
	        m_applicationModel = applicationModel;
	    }

        protected override bool RetrieveUserNotifications(HmIDCollection acollectionIds, int aintScenarioId, int aintTimeStepIndex, string messageKey, INumericalEngine aengine)
        {
            // The summary check ignores case and runs before the switch, so a key containing that
            // text never reaches the cases below.
            if (messageKey.ToLower().Contains("timestepsummary"))
            {
                return RetrieveFilteredMessages(acollectionIds, aintScenarioId, aintTimeStepIndex, messageKey, aengine);
            }
            
            switch (messageKey)
            {
                case "STMDWFNotSupported":
                    // Manhole and catch basin share one message key, so one call handles both
                    // types.
                    return GenerateDWFMessages(aintScenarioId, messageKey, DomainElementType.ManholeElementManager, DomainElementType.CatchBasinElementManager);
                case "STMPressureJucDWFNotSupported":
                    return GenerateDWFMessages(aintScenarioId, messageKey, DomainElementType.PressureJunctionElementManager);
                case "STMWetWellDWFNotSupported":
                    return GenerateDWFMessages(aintScenarioId, messageKey, DomainElementType.WetWellElementManager);
                case "STMPressureEnginePressuresBelowZero":
                    return GeneratePressuresBelowZeroMessages(aintScenarioId, aengine, messageKey);
            }

            return base.RetrieveUserNotifications(acollectionIds, aintScenarioId, aintTimeStepIndex, messageKey, aengine);
        }

        private string GetActiveSubEngine(GenericCompositeResultDataConnection compositeResultDataConnection, int scenarioID)
        {
            // Returns the engine type name of the sub-connection that is active for the given
            // scenario.
            return compositeResultDataConnection.GetActiveResultDataConnection(scenarioID).NumericalEngine.NumericalEngineTypeName;
        }

        private bool RetrieveFilteredMessages(HmIDCollection acollectionIds, int aintScenarioId, int aintTimeStepIndex, string messageKey, INumericalEngine aengine)
        {
            // Returns false without touching UserNotifications when the scenario's results are not
            // active.
            if (!aengine.ResultDataConnection.IsActive(aintScenarioId))
            {
                return false;
            }
            
            // Gathers the notifications of every listed element at the given time step. It keeps
            // those whose key equals the summary key with TimeStepSummary removed; for example,
            // key FooTimeStepSummary keeps notifications keyed Foo. The result replaces the
            // current list.
            IUserNotification[] notifications = acollectionIds.ToArray().SelectMany(id => aengine.ResultDataConnection.GetUserNotifications(aintScenarioId, id, aintTimeStepIndex)).Where(notif => notif.MessageKey.Equals(messageKey.Replace("TimeStepSummary", string.Empty))).ToArray();
            SetUserNotifications(notifications);

            return notifications.Length > 0;
        }

        private bool GenerateDWFMessages(int aintScenarioId, string messageKey, params DomainElementType[] elementTypes)
        {
            // The list is not reset here, so warnings are appended to any already held, and the
            // returned flag counts those too.
            IDomainProject project = ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            foreach (DomainElementType elementType in elementTypes)
            {
                int type = (int)elementType;
                IField sanitaryLoadsField = project.DomainDataSet.FieldManager.DomainElementField("SanitaryLoadsCount", (int)AlternativeType.SanitaryLoadingAlternative, type);
                IDomainElementManager elementManager = project.DomainDataSet.DomainElementManager(type);
                FilterContextCollection filters = new FilterContextCollection();
                // Elements of each type are selected by a SanitaryLoadsCount of zero or more in
                // the sanitary loading alternative. Each selected ID gets its own Warning
                // notification carrying this message key and scenario.
                filters.Add(sanitaryLoadsField, ComparisonOperator.GreaterThanOrEqualTo, 0);
                // The using block disposes the delayed ID collection once every ID has been read.
                using (IHmIDDelayedCollection idCollection = elementManager.SelectElementIDs(new SortContextCollection(), filters))
                {
                    foreach (int id in idCollection)
                    {
                        IUserNotification notification = new CalculationUserNotification(type, NotificationLevel.Warning, messageKey, "HydraulicResults", id, String.Empty, aintScenarioId, new object[0], new Unit[0], new string[0], -1);
                        UserNotifications.Add(notification);
                    }
                }
            }

            return UserNotifications.Count > 0;
        }

        private bool GeneratePressuresBelowZeroMessages(int aintScenarioId, INumericalEngine aengine, string messageKey)
        {
            // Starts from an empty list, so notifications held earlier are discarded before this
            // key is processed.
            SetUserNotifications(new System.Collections.ArrayList());
                     
            if (!aengine.ResultDataConnection.IsActive(aintScenarioId))
            {
                // Results are opened here if they were not already active. They are closed only
                // when the active sub-connection is an Zendadex one; on the other path they stay
                // open.
                aengine.ResultDataConnection.Open(aintScenarioId);
            }

            GenericCompositeResultDataConnection compositeResultDataConnection = aengine.ResultDataConnection as GenericCompositeResultDataConnection;
            
            ZendadexResultDataConnection zendadexResultDataConnection = compositeResultDataConnection.GetActiveResultDataConnection(aintScenarioId) as ZendadexResultDataConnection;
            if (zendadexResultDataConnection != null)
            {
                // The message key must name a MessageKeys member, since Enum.Parse throws
                // ArgumentException otherwise. Its numeric value selects the sub-notifications.
                int messageKeyCode = (int)Enum.Parse(typeof(MessageKeys), messageKey);
                IUserNotification[] notifications = zendadexResultDataConnection.GetSubUserNotifications(aintScenarioId, messageKeyCode);
                for (int i=0; i < notifications.Length; i++)
                {
                    // Progress is reported from the 1-based position and the total, so with three
                    // notifications the calls pass 1, 2 and 3 out of 3.
                    ProgressValue = MathLibrary.ComputePercentage(i+1, notifications.Length);

                    IUserNotification notification = notifications[i];
                    // Only calculation notifications tied to an element, meaning ElementId above
                    // zero, are kept.
                    if (notification.ElementId > 0 && notification is ICalculationUserNotification)
                    {
                        UserNotifications.Add(notification);
                    }
                }                

                aengine.ResultDataConnection.Close(aintScenarioId);
            }

            return UserNotifications.Count > 0;
        }

        private IDomainApplicationModel ApplicationModel 
        { 
            get{ return m_applicationModel;} 
        }
	}
}
