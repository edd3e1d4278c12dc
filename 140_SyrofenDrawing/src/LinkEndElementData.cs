/*
 * Keeps the list of links attached to one link end and answers queries over it: all links, links
 * split into incoming and outgoing by end ID, and links that touch a given end object together
 * with the point index at which they touch. Adding and removing ignore null.
 */
namespace Syrofen.Drawing
{ 
   using System;
   using System.Linq;
   using System.Collections.Generic;

   public class LinkEndElementData
   {
      List<ILinkDrawingObject> m_attachedLinks;

      #region constructors
      public LinkEndElementData()
      {
         m_attachedLinks = new List<ILinkDrawingObject>();
      }
      #endregion

      #region Data Access Members

      public void AddAttachedLink(ILinkDrawingObject linkDrawingObject)
      {
         // Duplicates are not checked, so adding a link twice lists it twice, and Remove then
         // takes out only the first occurrence.
         if (linkDrawingObject != null)
         {
            m_attachedLinks.Add(linkDrawingObject);
         }
      }

      public void RemoveAttachedLink(ILinkDrawingObject linkDrawingObject)
      {
         if (linkDrawingObject != null)
         {
            m_attachedLinks.Remove(linkDrawingObject);
         }
      }

      public ILinkDrawingObject[] GetAttachedLinks()
      {
         // Returns a copy, so changes to the array do not affect the stored list.
         return m_attachedLinks.ToArray();
      }

      public void GetAttachedLinks(int id, out ILinkDrawingObject[] incomingLinks, out ILinkDrawingObject[] outgoingLinks)
      {
         List<ILinkDrawingObject> incoming = new List<ILinkDrawingObject>(m_attachedLinks.Count);
         List<ILinkDrawingObject> outgoing = new List<ILinkDrawingObject>(m_attachedLinks.Count);

         for (int ii = 0; ii < m_attachedLinks.Count; ++ii)
         {
            ILinkDrawingObject linkDrawingObject = m_attachedLinks[ii];

            // The match is by ID, and both ends of every attached link must be non-null. A link
            // whose start and stop share the ID appears in both the incoming and the outgoing
            // results.
            if (linkDrawingObject.StopNode.ID == id)
               incoming.Add(linkDrawingObject);

            if (linkDrawingObject.StartNode.ID == id)
               outgoing.Add(linkDrawingObject);
         }

         incomingLinks = incoming.ToArray();
         outgoingLinks = outgoing.ToArray();
      }

      public ILinkDrawingObject[] GetLinksConnectedTo(ILinkEndDrawingObject endElement, out int[] linkIndices)
      {
         List<ILinkDrawingObject> links = new List<ILinkDrawingObject>();
         List<int> indices = new List<int>();

         for (int ii = 0; ii < m_attachedLinks.Count; ++ii)
         {
            ILinkDrawingObject linkDrawingObject = m_attachedLinks[ii];

            // The match is by reference identity, and the start end is tested first, so a link
            // with both ends on this element is listed once with index 0. For a stop match the
            // index is the last point; with 4 points it is 3.
            if (ReferenceEquals(linkDrawingObject.StartNode, endElement))
            {
               links.Add(linkDrawingObject);
               indices.Add(0);
            }
            else if (ReferenceEquals(linkDrawingObject.StopNode, endElement))
            {
               links.Add(linkDrawingObject);
               indices.Add(linkDrawingObject.Points.Length - 1);
            }
         }

         linkIndices = indices.ToArray();
         return links.ToArray();
      }
      #endregion

      #region Properties
      public int AttachedLinkCount
      {
         get { return m_attachedLinks.Count; }
      }
      #endregion
   }
}
