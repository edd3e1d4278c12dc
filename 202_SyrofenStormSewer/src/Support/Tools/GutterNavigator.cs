/*
 * Keeps one gutter's topology as the current position and moves to a neighbouring gutter by
 * replacing it with the topology the factory returns for a chosen incoming or outgoing ID. Every
 * move reloads from the factory. The Can properties tell callers whether the current gutter has
 * any neighbour to move to.
 */
using Syrofen.StormSewer.Support.Tools.GutterNavigation;

namespace Syrofen.StormSewer.Support.Tools
{
    public class GutterNavigator
    {
        #region Non-public Members
        private IGutterTopologyFactory _TopologyFactory;
        #endregion

        #region Public Methods
        public GutterNavigator(IGutterTopologyFactory topologyFactory, int initialGutterID)
        {
            _TopologyFactory = topologyFactory;

            SetGutterTopology(initialGutterID);
        }

        public void MoveUpstream(int index)
        {
            // The index selects one of the incoming IDs. Check CanMoveUpstream first: with no
            // current gutter this dereferences null, and an index past the end fails the lookup.
            SetGutterTopology(CurrentGutter.IncomingGutterIDs[index]);
        }

        public void MoveDownstream(int index)
        {
            SetGutterTopology(CurrentGutter.OutgoingGutterIDs[index]);
        }

        public void SetGutterTopology(int gutterID)
        {
            CurrentGutter = _TopologyFactory.GetTopologyForID(gutterID);
        }

        public bool CanMoveUpstream
        {
            get
            {
                if (CurrentGutter == null)
                    return false;

                return CurrentGutter.IncomingGutterIDs.Count > 0;
            }
        }

        public bool CanMoveDownstream
        {
            get
            {
                if (CurrentGutter == null)
                    return false;

                return CurrentGutter.OutgoingGutterIDs.Count > 0;
            }
        }
        #endregion

        #region Public Properties
        public IGutterTopology CurrentGutter { get; private set; }
        #endregion
    }
}
