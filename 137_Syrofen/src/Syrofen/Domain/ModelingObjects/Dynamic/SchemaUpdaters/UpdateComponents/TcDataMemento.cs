/*
 * Holds a set of values keyed by field label. Storing an existing label again throws, because
 * Dictionary.Add rejects duplicates, and reading a label that was never stored throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class TcDataMemento
    {
        private IDictionary<string, object> _valMap = new Dictionary<string, object>();

        public void SetValue(string fieldLabel, object val)
        {
            _valMap.Add(fieldLabel, val);
        }

        public object GetValue(string fieldLabel)
        {
            return _valMap[fieldLabel];
        }
    }
}
