/*
 * Carries event data about a change to an element symbology: the symbology itself, the tree node
 * model of its parent, and the kind of change. All three are set once in the constructor and
 * exposed through read-only getters, so handlers cannot alter them.
 */
using System;

using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Application
{
    public class ElementSymbologyEventArgs : EventArgs
    {
        private ElementSymbology m_ElementSymbology;
        private ElementSymbologyTreeNodeModel m_ParentNodeModel;
        private ElementSymbologyChangeType m_ChangeType;

        /// <summary>
        /// Arguments are stored as given with no null check, so a handler may receive null for any
        /// of the three.
        /// </summary>
        public ElementSymbologyEventArgs(ElementSymbology aelement, ElementSymbologyTreeNodeModel aparent, ElementSymbologyChangeType achangeType)
        {
            m_ElementSymbology = aelement;
            m_ParentNodeModel = aparent;
            m_ChangeType = achangeType;
        }

        public ElementSymbology ElementSymbology
        {
            get
            {
                return m_ElementSymbology;
            }
        }

        public ElementSymbologyTreeNodeModel ParentTreeNodeModel
        {
            get
            {
                return m_ParentNodeModel;
            }
        }

        public ElementSymbologyChangeType ElementSymbolgyChangeType
        {
            get
            {
                return m_ChangeType;
            }
        }
    }
}
