using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Ordered, append-only list of control definitions, enumerated in the order they were added.
    /// </summary>
    public class ControlDefinitionsSet : IControlDefinitionsSet
    {
        List<IControlDefinition> _Defs = new List<IControlDefinition>();

        public ControlDefinitionsSet(params IControlDefinition[] defs)
        {
            Add(defs);
        }

        public IEnumerator<IControlDefinition> GetEnumerator()
        {
            return _Defs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(params IControlDefinition[] controlDefinitions)
        {
            // AddRange throws on a null array; an empty call adds nothing.
            _Defs.AddRange(controlDefinitions);
        }
    }
}
