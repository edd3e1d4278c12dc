/*
 * Implements a polyline that joins two link ends. Assigning either end detaches this link from the
 * old end, attaches it to the new one, and asks directed end nodes to recompute their angle;
 * setting points triggers the same angle update. Storage writes the polyline data followed by the
 * two end IDs. On load, Read hands those IDs to the LinkNodeResolver carried in the stream's Tag,
 * and the resolver assigns the ends later. RemoveReferences and RestoreReferences form a pair: the
 * first caches the ends and detaches them, and the second reattaches them.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing
{
   using Syrofen.GraphicsLibrary.Support;

   #region class LinkDrawingObject
   /// <summary>
   /// concrete implementation of ILinkDrawingObject polyline
   /// all normal polyline functions are mapped to this
   /// </summary>
   public class LinkDrawingObject : PolylineDrawingObject , ILinkDrawingObject, IDomainCompositeDrawingObject
    {
      /// <summary>
      /// Written in place of a missing end's ID, and skipped by the resolver when links are
      /// reconnected on load.
      /// </summary>
      internal static readonly int NO_NODE_ID = -1;

      /// <summary>
      /// Constructs a LinkDrawingObject instance , with the parameters of 
      /// id, nodes connect to it 
      /// all other members of this instance are default
      /// </summary>
      /// <param name="id"> a given value to identify this LinkDrawingObject</ param >
      /// <param name=" layerDefinition "  > a given LayerDefinition instance contain the properties of 
      /// all drawing objects of this layer </ param >
      /// <param name=" startNode "  > the first node that this link connect to </ param >
      /// <param name=" stopNode "  > the second node that this link connect to </ param >
      #region Constructors
      public LinkDrawingObject(int id , LayerDefinition layerDefinition)
         : this(id, layerDefinition, null, null)
      {
      }

      public LinkDrawingObject(int id , LayerDefinition layerDefinition , INodeDrawingObject startNode , INodeDrawingObject stopNode) 
         :base(id, layerDefinition)
      {
         // Assigning through the properties, not the fields, registers this link with each
         // non-null node.
         this.StartNode = startNode;
         this.StopNode = stopNode;
         SuppressHandles = false;
      }

      /// <summary>
      /// Leaves both ends empty and handles enabled; ends can be attached later through the
      /// properties.
      /// </summary>
      internal LinkDrawingObject(LayerDefinition layerDefinition)
         :base(layerDefinition)
      {
         StartNode = null;
         StopNode = null;
         SuppressHandles = false;
      }
      #endregion

      /// <summary>
      /// the first node that this link connect to
      /// </summary>
      #region public Properties
      public ILinkEndDrawingObject StartNode
      {
         get { return m_startNode; }
         set
         {
            // The old end drops this link first, and UpdateDirectedNodes runs while the field
            // still points at it, so a directed old node recomputes its angle without this link.
            // Reassigning the same node removes it and then adds it again, leaving it attached
            // once.
            if (m_startNode != null)
            { 
               m_startNode.RemoveAttachedLink(this);
               UpdateDirectedNodes();
            }

            m_startNode = value;

            if (m_startNode != null)
            {
               m_startNode.AddAttachedLink(this);
               UpdateDirectedNodes();
            } 
         }
      }

      /// <summary>
      /// the seconed node that this link connect to
      /// </summary>
      public ILinkEndDrawingObject StopNode
      {
         get { return m_stopNode; }
         set
         {
            // Same detach, assign and attach sequence as StartNode, applied to the stop end.
            if (m_stopNode != null)
            { 
               m_stopNode.RemoveAttachedLink(this);
               UpdateDirectedNodes();
            }

            m_stopNode = value;

            if (m_stopNode != null)
            { 
               m_stopNode.AddAttachedLink(this);
               UpdateDirectedNodes();
            }
         }
      }

      /// <summary>
      /// Reverses the flow arrow.
      /// </summary>
      public void ReverseFlowArrow()
      {
         // Find the flow-arrow and change the flow direction.
         for (int cnt = 0; cnt < DrawingObjects.Count; ++cnt)
         {
            // Only the first flow-arrow child is flipped, by negating its LandaVioion. If there is
            // no flow arrow, nothing changes.
            if (DrawingObjects[cnt] is IFlowArrowDrawingObject)
            {
               ((IFlowArrowDrawingObject)DrawingObjects[cnt]).LandaVioion *= -1;
               break;
            }
         }
      }

      #endregion

      /// <summary>
      /// Returns the handles of the link, none when handles are suppressed
      /// </summary>
      public override IDrawingObjectHandle[] GetHandles()
      {
         // With no index group this returns null. It returns an empty array instead when handles
         // are suppressed or when the current group lacks any bit of IndexGroup.All.
         if (CurrentIndexGroup == IndexGroup.None)
            return null;

         if ((SuppressHandles) || ((CurrentIndexGroup & IndexGroup.All) != IndexGroup.All))
            return new IDrawingObjectHandle[]{};
      
         return base.GetHandles();
      }

      public override bool GetHandleIndexInfo(out int startingIndex, out int length)
      {
         // Uses the same condition as GetHandles, reporting no range as start -1, length 0 and
         // false.
         if ((SuppressHandles) || ((CurrentIndexGroup & IndexGroup.All) != IndexGroup.All))
         {
            startingIndex = -1;
            length = 0;
            return false;
         }

         return base.GetHandleIndexInfo(out startingIndex , out length);
      }


      public override bool Equals(object obj)
      {
         // Non-link objects are unequal; links are compared through the == operator defined below.
         if (!(obj is LinkDrawingObject))
            return false;

         return this == (LinkDrawingObject)obj;
      }

      public override int GetHashCode()
      {
         // The hash comes from the base class, in line with equality being decided by the polyline
         // comparison.
         return base.GetHashCode();
      }

      public override object Clone()
      {
         // The constructor receives null ends, and the fields are then set directly. The clone
         // therefore shares both ends but is not added to their attached-link lists, and no
         // directed-node update runs.
         LinkDrawingObject ldoClone = new LinkDrawingObject(this.ID , m_layerDefinition , null , null);

         ldoClone.m_startNode = this.StartNode;
         ldoClone.m_stopNode = this.StopNode;

         return ldoClone;
      }

      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);

         // The fields are copied directly, bypassing the setters, so the nodes' attached-link
         // lists and angles are left as they were.
         LinkDrawingObject linkDrawingObject = drawingObject as LinkDrawingObject;

         if (linkDrawingObject != null)
         {
            // Connect the points implicitly.
            m_startNode = linkDrawingObject.m_startNode;
            m_stopNode = linkDrawingObject.m_stopNode;
            m_suppressHandles = linkDrawingObject.m_suppressHandles;
         }
      }

      public override void RemoveReferences()
      {
         base.RemoveReferences();

         // The ends are cached before the setters clear them, because clearing detaches this link
         // from both nodes. Without a prior RemoveReferences, RestoreReferences would find null
         // caches and clear the ends.
         m_cachedStartNode = StartNode;
         m_cachedStopNode = StopNode;
         StartNode = null;
         StopNode = null;
      }

      public override void RestoreReferences()
      {
         base.RestoreReferences();

         // Reattaches through the setters, so each cached node registers this link again and
         // directed nodes update their angle.
         StartNode = m_cachedStartNode;
         StopNode = m_cachedStopNode;
      }

      public override GeometryPoint[] Points
      {
         get
         {
            return base.Points;
         }
         set
         {
            // The base points change first, so directed end nodes compute their angle from the new
            // geometry.
            base.Points = value;

            UpdateDirectedNodes();
         }
      }


      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.LinkDrawingObject; }
      }

      #region IHmEqualityComparable member
      public static bool operator ==(LinkDrawingObject lhs, LinkDrawingObject rhs)
      {
         // The static object Equals avoids recursing into this operator: two nulls are equal, and
         // exactly one null is unequal.
         if (Equals(lhs, null) || Equals(rhs, null))
         {
            if (Equals(lhs, null) && Equals(rhs, null))
               return true;

            return false;
         }

         // Casting the right side selects the PolylineDrawingObject operator rather than this one.
         return lhs == ((PolylineDrawingObject)rhs);

      }

      public static bool operator !=(LinkDrawingObject lhs, LinkDrawingObject rhs)
      {
         // Delegates directly to the polyline operator, without the null handling that == performs
         // here.
         return lhs != ((PolylineDrawingObject)rhs);
      }
      #endregion
      #region IStorageAtom Members

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);

         IStorageBinaryReadStream ireadstream = astream as IStorageBinaryReadStream;
         // The stream's Tag must hold a LinkNodeResolver. Nodes are resolved from their IDs after
         // loading, so only the IDs are recorded here.
         LinkNodeResolver inoderesolver = (LinkNodeResolver)ireadstream.Tag;
         // Start is read before stop, matching the order Write uses.
         int iStartNodeId = ireadstream.ReadInt();
         int iStopNodeId = ireadstream.ReadInt();
         inoderesolver.AddLink(this, iStartNodeId,  iStopNodeId);
      }

      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         IStorageBinaryWriteStream iwritestream = astream as IStorageBinaryWriteStream;
         // A missing end is written as NO_NODE_ID (-1), so every link always writes two integers
         // after the base data.
         if (m_startNode == null)
            iwritestream.Write(LinkDrawingObject.NO_NODE_ID);
         else
            iwritestream.Write(m_startNode.ID);

         if (m_stopNode == null)
            iwritestream.Write(LinkDrawingObject.NO_NODE_ID);
         else
            iwritestream.Write(m_stopNode.ID);
      }

      #endregion

      #region internal Properties and Methods
      internal bool SuppressHandles
      {
         get { return m_suppressHandles; }
         set { m_suppressHandles = value; }
      }

      /// <summary>
      /// Only ends that implement IDirectedNodeDrawingObject are updated; null ends and other end
      /// types are ignored.
      /// </summary>
      protected virtual void UpdateDirectedNodes()
      {
         IDirectedNodeDrawingObject directedStartNode = StartNode as IDirectedNodeDrawingObject;
         if (directedStartNode != null)
         {
            directedStartNode.UpdateAngle();
         }

         IDirectedNodeDrawingObject directedStopNode = StopNode as IDirectedNodeDrawingObject;
         if (directedStopNode != null)
         {
            directedStopNode.UpdateAngle();
         }
      }
      #endregion

      #region member variables
      private ILinkEndDrawingObject m_startNode;
      private ILinkEndDrawingObject m_stopNode;
      private bool m_suppressHandles;

      /// <summary>
      /// These hold the ends between RemoveReferences and RestoreReferences.
      /// </summary>
      private ILinkEndDrawingObject m_cachedStartNode;
      private ILinkEndDrawingObject m_cachedStopNode;
      #endregion
   }
   #endregion
}
