/*
 * Carries two symbology definitions, the one being changed from and the one being changed to. Both
 * are fixed by the constructor and exposed through read-only getters. Neither value is checked for
 * null.
 */
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Application
{
    public class ActiveSymbologyDefinitionChangedEventArgs
    {
        SymbologyDefinition m_fromSymbologyDefinition;
        SymbologyDefinition m_toSymbologyDefinition;

        public ActiveSymbologyDefinitionChangedEventArgs(SymbologyDefinition fromSymbologyDefinition,
            SymbologyDefinition toSymbologyDefinition)
        {
            m_fromSymbologyDefinition = fromSymbologyDefinition;
            m_toSymbologyDefinition = toSymbologyDefinition;
        }

        public SymbologyDefinition FromSymbologyDefinition
        {
            get { return m_fromSymbologyDefinition; }
        }

        public SymbologyDefinition ToSymbologyDefinition
        {
            get { return m_toSymbologyDefinition; }
        }
    }
}
