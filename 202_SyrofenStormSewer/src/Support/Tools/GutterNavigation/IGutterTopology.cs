#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;

#endregion

namespace Syrofen.StormSewer.Support.Tools.GutterNavigation
{
    /// <summary>
    /// Gives one gutter's id together with lists of incoming and outgoing gutter ids. A factory
    /// returns such a topology for any gutter id, so a caller can move from gutter to gutter by
    /// feeding listed ids back into GetTopologyForID.
    /// </summary>
    public interface IGutterTopology
    {
       int GutterID { get; }

       IList<int> IncomingGutterIDs { get; }

       IList<int> OutgoingGutterIDs { get; }
    }

    public interface IGutterTopologyFactory
    {
       IGutterTopology GetTopologyForID(int gutterID);
    }
}
