/*
 * Serializable pair of outlet structure ids, one for design and one for routing, both 0 until set.
 */
using System;

namespace Syrofen.StormSewer.Support.PondMaker
{
    /// <summary>
    /// Serializable lets instances pass through .NET serialization with both private fields
    /// included.
    /// </summary>
    [Serializable]
    public class PondMakerWorksheetElement
    {
        public PondMakerWorksheetElement() { }

        private int m_designOutletStructureId;
        public int DesignOutletStructureId
        {
            set { m_designOutletStructureId = value; }
            get { return m_designOutletStructureId; }
        }

        private int m_routingOutletStructureId;
        public int RoutingOutletStructureId
        {
            set { m_routingOutletStructureId = value; }
            get { return m_routingOutletStructureId; }
        }
    }
}
