/*
 * Holds the export-side project state on top of the shared InRoads project maps: a label set, a
 * results flag and a user-defined-lengths flag, all set and read by callers. Node lookups are
 * widened so that transitions, property connections and cross sections count as nodes. Element
 * retrieval also covers pumps and headwalls. These extra maps are consulted before the base class
 * falls back to its own chain.
 */
namespace Syrofen.StormSewer.Support.InRoads.Export
{
	public class InRoadsExporterProject : InRoadsProjectBase
    {
        /// <summary>
        /// Created once in the constructor, and LabelSet hands out that same instance, so callers
        /// fill it in place rather than replacing it.
        /// </summary>
        private Syrofen.Support.Support.Hashset m_LabelSet;

        private bool m_HasUserDefinedLengths;

        private bool m_HasResults;

        /// <summary>
        /// m_HasResults is not assigned here and so starts false by default, matching the explicit
        /// false given to m_HasUserDefinedLengths.
        /// </summary>
        public InRoadsExporterProject(Syrofen.Domain.IDomainDataSet pDomainDataSet) : base(pDomainDataSet)
        {
            this.m_LabelSet = new Syrofen.Support.Support.Hashset();
            this.m_HasUserDefinedLengths = false;
        }

        public Syrofen.Support.Support.Hashset LabelSet
        {
            get
            {
                return this.m_LabelSet;
            }
        }

        public bool HasResults
        {
            get
            {
                return this.m_HasResults;
            }
            set
            {
                this.m_HasResults = value;
            }
        }

        /// <summary>
        /// Order decides which element wins when one label sits in several maps: transitions first,
        /// then property connections, cross sections, pumps and headwalls. Only after these does
        /// the base lookup run, with its null and empty checks and its own chain, which looks at
        /// pumps again.
        /// </summary>
        public override Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement GetNodeForLabel(string label)
        {
            if (base.TransitionMap.ContainsKey(label))
            {
                return this.TransitionMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (base.PropertyConnectionMap.ContainsKey(label))
            {
                return this.PropertyConnectionMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (base.CrossSectionMap.ContainsKey(label))
            {
                return this.CrossSectionMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (base.PumpMap.ContainsKey(label))
            {
                return this.PumpMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (base.HeadwallMap.ContainsKey(label))
            {
                return this.HeadwallMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            return base.GetNodeForLabel(label);
        }

        /// <summary>
        /// Transitions, property connections and cross sections are checked before the base maps;
        /// headwalls are not among the maps consulted here.
        /// </summary>
        public override bool NodeExists(string label)
        {
            if (base.TransitionMap.ContainsKey(label))
            {
                return true;
            }
            if (base.PropertyConnectionMap.ContainsKey(label))
            {
                return true;
            }
            if (base.CrossSectionMap.ContainsKey(label))
            {
                return true;
            }
            return base.NodeExists(label);
        }

        public bool HasUserDefinedLengths
        {
            get
            {
                return this.m_HasUserDefinedLengths;
            }
            set
            {
                this.m_HasUserDefinedLengths = value;
            }
        }
    }
}
