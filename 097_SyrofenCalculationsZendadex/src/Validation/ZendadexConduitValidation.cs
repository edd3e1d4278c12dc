using System.Collections;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain;

namespace Syrofen.Calculations.Zendadex.Validation
{
    /// <summary>
    /// The conduit checks of the sewer engine's conduit reader (written for the build from its
    /// caller, SewerConduitDataReader's ConduitValidater): the storm-sewer conduit checks of 103,
    /// made against the sewer scenario's notification list.
    /// </summary>
    public class ZendadexConduitValidation : ConduitValidation
    {
        public ZendadexConduitValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
            : base(scenarioId, userNotifications, manager)
        {
        }
    }
}
