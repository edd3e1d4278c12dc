/*
 * Holds a gutter ID with its upstream and downstream gutter IDs, copied into new lists at
 * construction so later changes to the passed collections do not reach it; the getters return
 * those lists themselves, so edits through them do.
 */
using System.Collections.Generic;

namespace Syrofen.StormSewer.Support.Tools.GutterNavigation
{
    public class GutterTopology : IGutterTopology
    {
        private List<int> _IncomingGutterIDs;
        private List<int> _OutgoingGutterIDs;

        public GutterTopology(int gutterID, ICollection<int> incomingGutters, ICollection<int> outGoingGutters)
        {
            GutterID = gutterID;
            _IncomingGutterIDs = new List<int>(incomingGutters);
            _OutgoingGutterIDs = new List<int>(outGoingGutters);
        }

        public int GutterID { get; private set; }

        public IList<int> IncomingGutterIDs
        {
            get { return _IncomingGutterIDs; }
        }

        public IList<int> OutgoingGutterIDs
        {
            get { return _OutgoingGutterIDs; }
        }
    }
}
