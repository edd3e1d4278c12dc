/*
 * Supplies choice lists per scenario and field: the available choices, the translation of a value,
 * its index, and a validity check; it is also disposable.
 */
using System;
using System.Collections;

namespace Syrofen.Framework.Support
{
    public interface IChoiceListFactory : IDisposable
    {
        IList AvailableChoices(int scenarioID, string field, params object[] args);
        Object TranslateChoice(int scenarioID, string field, Object value);
        Int32 GetChoiceIndex(int scenarioID, string field, object value);
        Boolean IsChoiceValid(int scenarioID, string field, object value);
    }
}
