using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   #region LinkNodeResolver
   /// <summary>
   /// After all node and link data have been loaded, 
   /// this class is responsible for resolving links to reference nodes correctly
   /// </summary>
   public class LinkNodeResolver
   {
	   #region Public Methods

      /// <summary>
      /// adds an link and its Node id to its resolver for future resolution
      /// </summary>
      /// <param name="aldo"> link</ param >
      /// <param name=" aiStartNodeId "  > start node id </ param >
      /// <param name=" aiStopNodeId "  > end node id </ param >
      public void AddLink(LinkDrawingObject aldo, int aiStartNodeId, int aiStopNodeId)
      {
         // Only the ids are kept here; the link stays unattached until Resolve runs.
         m_arraylistLinkStartStop.Add(new LinkStartStop(aldo, aiStartNodeId, aiStopNodeId));
      }

      /// <summary>
      /// adds the node to its resolver for later connecting with links
      /// </summary>
      /// <param name="endElement"> the node to be resolved </ param >
      public void AddEndElement(ILinkEndDrawingObject endElement)
      {
         // Each node must be added once; the ID is the lookup key Resolve uses.
         m_hashtableNode.Add(endElement.ID, endElement);
      }

      /// <summary>
      /// resolves the relationship between links and nodes
      /// </summary>
      public void Resolve()
      {
         for(int ii = 0 ; ii < m_arraylistLinkStartStop.Count ; ii++)
         {
            LinkStartStop linkstartstop = (LinkStartStop)m_arraylistLinkStartStop[ii];

            // Ends stored as NO_NODE_ID are left unattached.
            if (linkstartstop.Start != LinkDrawingObject.NO_NODE_ID)
            {
               // Assigning through the property registers the link in the node's attached-link
               // list.
               linkstartstop.Link.StartNode = (ILinkEndDrawingObject)m_hashtableNode[linkstartstop.Start];
            }

            if (linkstartstop.Stop != LinkDrawingObject.NO_NODE_ID)
            {
               linkstartstop.Link.StopNode = (ILinkEndDrawingObject)m_hashtableNode[linkstartstop.Stop];
            }
         }
      }
	   #endregion

	   #region Private Members

      private ArrayList m_arraylistLinkStartStop = new ArrayList();
      private IHmIDToObjectDictionary m_hashtableNode = new HmIDToObjectHashtable();
	   #endregion
   }
   #endregion

   #region class LinkStartStop
   /// <summary>
   /// a wrap class to store all start and stop nodes id for a given link
   /// before the Link and the Nodes are resolved with each other
   /// </summary>
   internal class LinkStartStop
   {
      private LinkDrawingObject m_linkdrawingobject;
      private int m_intIdStartNode;
      private int m_intIdStopNode;

      /// <param name="aldo">this LinkDrawingObject</param>
      /// <param name="aiStartNodeId">the start nodes id for this LinkDrawingObject</param>
      /// <param name="aiStopNodeId">the stop nodes id for this LinkDrawingObject</param>
      public LinkStartStop(LinkDrawingObject aldo, int aiStartNodeId, int aiStopNodeId)
      {
         m_linkdrawingobject = aldo;
         m_intIdStartNode = aiStartNodeId;
         m_intIdStopNode = aiStopNodeId;
      }

      /// <summary>
      /// Gets the LinkDrawingObject.
      /// </summary>
      /// <value>Get The LinkDrawingObject.</value>
      public LinkDrawingObject Link
      {
         get { return m_linkdrawingobject; }
      }

      /// <summary>
      /// Gets the start nodes id for this LinkDrawingObject.
      /// </summary>
      /// <value>Get The start nodes id for this LinkDrawingObject.</value>
      public int Start
      {
         get { return m_intIdStartNode; }
      }

      /// <summary>
      /// Gets the stop nodes id for this LinkDrawingObject.
      /// </summary>
      /// <value>Get The stop nodes id for this LinkDrawingObject.</value>
      public int Stop
      {
         get { return m_intIdStopNode; }
      }
   }
   #endregion
}
