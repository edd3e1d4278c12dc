/*
 * Describes a message shown to the user about an element in a scenario, with level, help id,
 * message key and parameters, plus units and numeric formatter keys for its values.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Support.User
{
    public interface IUserNotification : ILabeled
    {
        int MessageId { get; }
        int ElementId { get; }
        int ElementType { get; }
        string HelpId { get; }
        Syrofen.Support.User.NotificationLevel Level { get; }
        string MessageKey { get; }
        object[] Parameters { get; }
        int ScenarioId { get; }
        string SourceKey { get; }
        Unit[] WorkingUnits { get; }
        string[] NumericFormatterKeys { get; }

        bool HasSubUserNotifications { get; set; }
        bool ExcludeFromDuplicateProcessing { get; set; }


    }

    /// <summary>
    /// Adds the index of the time step this calculation notification belongs to.
    /// </summary>
    public interface ICalculationUserNotification : IUserNotification
    {
        int TimeStepIndex { get; }
    }

}
